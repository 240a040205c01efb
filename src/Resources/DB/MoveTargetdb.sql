-- Table database "MoveTargetdb" (BaseDB.ReadSqliteDB("MoveTargetdb")): hit reactions per target status
CREATE TABLE MoveTargetinfo (i_Index INTEGER, s_SoundName0 TEXT, s_SoundName1 TEXT, s_SoundName2 TEXT, s_SoundName3 TEXT, s_SoundName4 TEXT, i_EffectIndex INTEGER, b_EffectPlayer INTEGER, s_AniGuardName TEXT, s_AniDamageTypeName0 TEXT, s_AniDamageTypeName1 TEXT, s_AniDamageTypeName2 TEXT, s_AniDeathName TEXT);
INSERT INTO MoveTargetinfo VALUES (1, 'Hit_01', 'Hit_02', 'Hit_01', 'Hit_02', 'Hit_01', 3, 0, 'Guard_Stand', 'Damage01', 'Damage02', 'Damage01', 'Death');
INSERT INTO MoveTargetinfo VALUES (2, 'Hit_01', 'Hit_02', 'Hit_01', 'Hit_02', 'Hit_01', 3, 0, 'Guard_Stand', 'Damage01', 'Damage02', 'KnockUp', 'Death');
INSERT INTO MoveTargetinfo VALUES (3, 'Hit_01', 'Hit_02', 'Hit_01', 'Hit_02', 'Hit_01', 3, 0, 'Guard_Stand', 'Damage01', 'Damage02', 'KnockDown', 'Death');
