-- Table database "CharacterExpdb" (BaseDB.ReadSqliteDB("CharacterExpdb")): level-up exp curve; row 1 is used; var4 and var6 are divisors
CREATE TABLE CharacterExpinfo (i_Index INTEGER, i_Charexptrial INTEGER, i_Charexpvar1 INTEGER, i_Charexpvar2 INTEGER, i_Charexpvar3 INTEGER, i_Charexpvar4 INTEGER, i_Charexpcondition INTEGER, i_Charexpvar5 INTEGER, i_Charexpvar6 INTEGER, f_Mobexpvar REAL);
INSERT INTO CharacterExpinfo VALUES (1, 2, 10, 0, 1, 10, 50, 1, 10, 1.0);
