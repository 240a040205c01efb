-- Table database "Mapdb" (BaseDB.ReadSqliteDB("Mapdb")): maps in stage order; s_MapName is the Unity scene loaded (with "Battle" added); 10 floors each
CREATE TABLE Mapinfo (i_Index INTEGER, s_MapName TEXT, s_MapTitle TEXT, i_StageGroupMax0 INTEGER, i_StageGroupMax1 INTEGER, i_StageGroupMax2 INTEGER, i_StageGroupMax3 INTEGER, i_MoveChance INTEGER, i_SpawnIndex INTEGER, i_MaxStageLevel INTEGER, s_BgmNameSlow TEXT, s_BgmNameFast TEXT);
INSERT INTO Mapinfo VALUES (1, 'Stage01', 'Map_Title_1', 3, 7, 11, 13, 20, 1, 10, 'BGM_Stage01_Slow', 'BGM_Stage01_Fast');
INSERT INTO Mapinfo VALUES (2, 'Stage02', 'Map_Title_2', 3, 7, 11, 13, 20, 2, 10, 'BGM_Stage02_Slow', 'BGM_Stage02_Fast');
INSERT INTO Mapinfo VALUES (3, 'Stage03', 'Map_Title_3', 3, 7, 11, 13, 20, 3, 10, 'BGM_Stage03_Slow', 'BGM_Stage03_Fast');
