-- Table database "Combotreedb" (BaseDB.ReadSqliteDB("Combotreedb")): combo tree: i_Index = hero*100000 + concept*10000 + tab*100 + slot; i_TimeRequired in minutes
CREATE TABLE Combotreedb (i_Index INTEGER, i_UpperCombotreeIndex1 INTEGER, i_UpperCombotreeIndex2 INTEGER, i_UpperCombotreeIndex3 INTEGER, i_ComboboxIndex INTEGER, i_LevelRequired INTEGER, i_GoldRequired INTEGER, i_TimeRequired INTEGER, i_PointRequired INTEGER);
INSERT INTO Combotreedb VALUES (110100, 0, 0, 0, 210106001, 1, 100, 1, 0);
INSERT INTO Combotreedb VALUES (110101, 110100, 0, 0, 210106002, 3, 200, 2, 0);
INSERT INTO Combotreedb VALUES (110102, 110101, 0, 0, 210106003, 5, 300, 3, 0);
INSERT INTO Combotreedb VALUES (110103, 110102, 0, 0, 210106004, 7, 400, 4, 0);
INSERT INTO Combotreedb VALUES (110104, 110103, 0, 0, 210106005, 9, 500, 5, 0);
INSERT INTO Combotreedb VALUES (120100, 0, 0, 0, 210106006, 1, 200, 1, 0);
INSERT INTO Combotreedb VALUES (120101, 120100, 0, 0, 210106007, 3, 400, 2, 0);
INSERT INTO Combotreedb VALUES (120102, 120101, 0, 0, 210106008, 5, 600, 3, 0);
INSERT INTO Combotreedb VALUES (210100, 0, 0, 0, 210206001, 1, 100, 1, 0);
INSERT INTO Combotreedb VALUES (210101, 210100, 0, 0, 210206002, 3, 200, 2, 0);
INSERT INTO Combotreedb VALUES (210102, 210101, 0, 0, 210206003, 5, 300, 3, 0);
INSERT INTO Combotreedb VALUES (210103, 210102, 0, 0, 210206004, 7, 400, 4, 0);
INSERT INTO Combotreedb VALUES (210104, 210103, 0, 0, 210206005, 9, 500, 5, 0);
INSERT INTO Combotreedb VALUES (220100, 0, 0, 0, 210206006, 1, 200, 1, 0);
INSERT INTO Combotreedb VALUES (220101, 220100, 0, 0, 210206007, 3, 400, 2, 0);
INSERT INTO Combotreedb VALUES (220102, 220101, 0, 0, 210206008, 5, 600, 3, 0);
