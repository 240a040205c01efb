-- Table database "Movelistdb" (BaseDB.ReadSqliteDB("Movelistdb")): moves; frame columns are at 30 per second
CREATE TABLE Moveinfo (i_Index INTEGER, s_MoveName TEXT, i_AttackShape INTEGER, i_AttackPosType INTEGER, i_TargetStatus INTEGER, f_AttackPossibleRangeMin REAL, f_AttackPossibleRangeMax REAL, f_AttackDistance REAL, i_AttackFrameCount INTEGER, i_EffectIndex INTEGER, i_UseEffectFrame INTEGER, s_UseSound TEXT, i_UseSoundFrame INTEGER, i_UseCameraNumberMin INTEGER, i_UseCameraNumberMax INTEGER, s_IconName TEXT);
INSERT INTO Moveinfo VALUES (4101001, 'Attack01', 0, 1, 1, 0.5, 2.0, 2.5, 9, 1, 9, 'Hit_01', 9, 0, 0, 'Icon_Move_01');
INSERT INTO Moveinfo VALUES (4101002, 'Attack02', 0, 3, 2, 0.5, 2.0, 2.5, 9, 2, 9, 'Hit_02', 9, 0, 0, 'Icon_Move_02');
INSERT INTO Moveinfo VALUES (4101003, 'Attack03', 0, 1, 3, 0.5, 2.0, 2.5, 9, 1, 9, 'Hit_01', 9, 0, 0, 'Icon_Move_03');
INSERT INTO Moveinfo VALUES (4101004, 'Kick01', 0, 3, 1, 0.5, 2.0, 2.5, 9, 2, 9, 'Hit_02', 9, 0, 0, 'Icon_Move_04');
INSERT INTO Moveinfo VALUES (4101005, 'Skill01', 0, 1, 2, 0.5, 2.0, 2.5, 9, 1, 9, 'Hit_01', 9, 0, 0, 'Icon_Move_05');
INSERT INTO Moveinfo VALUES (4102001, 'Attack01', 0, 1, 1, 0.5, 2.0, 2.5, 9, 1, 9, 'Hit_01', 9, 0, 0, 'Icon_Move_01');
INSERT INTO Moveinfo VALUES (4102002, 'Attack02', 0, 3, 2, 0.5, 2.0, 2.5, 9, 2, 9, 'Hit_02', 9, 0, 0, 'Icon_Move_02');
INSERT INTO Moveinfo VALUES (4102003, 'Attack03', 0, 1, 3, 0.5, 2.0, 2.5, 9, 1, 9, 'Hit_01', 9, 0, 0, 'Icon_Move_03');
INSERT INTO Moveinfo VALUES (4102004, 'Kick01', 0, 3, 1, 0.5, 2.0, 2.5, 9, 2, 9, 'Hit_02', 9, 0, 0, 'Icon_Move_04');
INSERT INTO Moveinfo VALUES (4102005, 'Skill01', 0, 1, 2, 0.5, 2.0, 2.5, 9, 1, 9, 'Hit_01', 9, 0, 0, 'Icon_Move_05');
INSERT INTO Moveinfo VALUES (4120001, 'Attack01', 0, 1, 1, 0.5, 2.0, 2.5, 9, 1, 9, 'Hit_01', 9, 0, 0, 'Icon_Move_01');
INSERT INTO Moveinfo VALUES (4120002, 'Attack02', 0, 3, 2, 0.5, 2.0, 2.5, 9, 2, 9, 'Hit_02', 9, 0, 0, 'Icon_Move_02');
INSERT INTO Moveinfo VALUES (4120003, 'Attack03', 0, 1, 3, 0.5, 2.0, 2.5, 9, 1, 9, 'Hit_01', 9, 0, 0, 'Icon_Move_03');
INSERT INTO Moveinfo VALUES (4120004, 'Kick01', 0, 3, 1, 0.5, 2.0, 2.5, 9, 2, 9, 'Hit_02', 9, 0, 0, 'Icon_Move_04');
INSERT INTO Moveinfo VALUES (4120005, 'Skill01', 0, 1, 2, 0.5, 2.0, 2.5, 9, 1, 9, 'Hit_01', 9, 0, 0, 'Icon_Move_05');
