-- Table database "Effectdb" (BaseDB.ReadSqliteDB("Effectdb")): effects; i_EffectSocketType = ObjectDefine.e_SocketType
CREATE TABLE Effectinfo (i_Index INTEGER, s_EffectName TEXT, b_EffectAttach INTEGER, i_EffectSocketType INTEGER, b_DirectionalEffect INTEGER);
INSERT INTO Effectinfo VALUES (1, 'Eff_Hit_01', 0, 0, 1);
INSERT INTO Effectinfo VALUES (2, 'Eff_Hit_02', 0, 0, 1);
INSERT INTO Effectinfo VALUES (3, 'Eff_Damage_01', 0, 0, 0);
