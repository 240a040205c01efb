-- Table database "CutScenedb" (BaseDB.ReadSqliteDB("CutScenedb")): one cutscene per timeleap area (at most 9 rows)
CREATE TABLE Cutsceneinfo (i_Index INTEGER, i_CutsceneTitle INTEGER, s_CutSceneFileName TEXT, i_CutsceneStageNo INTEGER, i_CutsceneOrder INTEGER, i_MapLoopCount INTEGER, b_CutsceneOutputTiming INTEGER);
INSERT INTO Cutsceneinfo VALUES (1, 10200, 'Cutscene_01', 1, 1, 0, 0);
INSERT INTO Cutsceneinfo VALUES (2, 10201, 'Cutscene_02', 11, 2, 0, 0);
INSERT INTO Cutsceneinfo VALUES (3, 10202, 'Cutscene_03', 21, 3, 0, 0);
INSERT INTO Cutsceneinfo VALUES (4, 10203, 'Cutscene_04', 1, 4, 1, 0);
INSERT INTO Cutsceneinfo VALUES (5, 10204, 'Cutscene_05', 11, 5, 1, 0);
INSERT INTO Cutsceneinfo VALUES (6, 10205, 'Cutscene_06', 21, 6, 1, 0);
INSERT INTO Cutsceneinfo VALUES (7, 10206, 'Cutscene_07', 1, 7, 2, 0);
INSERT INTO Cutsceneinfo VALUES (8, 10207, 'Cutscene_08', 11, 8, 2, 0);
INSERT INTO Cutsceneinfo VALUES (9, 10208, 'Cutscene_09', 21, 9, 2, 0);
