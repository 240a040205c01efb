-- Table database "SetOptiondb" (BaseDB.ReadSqliteDB("SetOptiondb")): buff options, set options (660000000 Sky, 661000000 Balanced, 662000000 Earth) and item 2nd options
CREATE TABLE BuffOptionInfo (i_Index INTEGER, i_BuffOption0 INTEGER, i_BuffOption1 INTEGER, i_BuffOption2 INTEGER, i_BuffOption3 INTEGER, i_BuffOption4 INTEGER, i_BuffOptionGrade0 INTEGER, i_BuffOptionGrade1 INTEGER, i_BuffOptionGrade2 INTEGER, i_BuffOptionGrade3 INTEGER, i_BuffOptionGrade4 INTEGER);
INSERT INTO BuffOptionInfo VALUES (1, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0);
CREATE TABLE SetOptioninfo (i_Index INTEGER, i_Text INTEGER, i_SetRequire INTEGER, i_OptionKind0 INTEGER, i_OptionKind1 INTEGER, i_OptionKind2 INTEGER, i_OptionKind3 INTEGER, i_OptionKind4 INTEGER, i_SetOptionValue0 INTEGER, i_SetOptionValue1 INTEGER, i_SetOptionValue2 INTEGER, i_SetOptionValue3 INTEGER, i_SetOptionValue4 INTEGER, i_Text0 INTEGER, i_Text1 INTEGER, i_Text2 INTEGER, i_Text3 INTEGER, i_Text4 INTEGER);
INSERT INTO SetOptioninfo VALUES (660000000, 70001, 3, 12, 0, 0, 0, 0, 500, 0, 0, 0, 0, 70101, 0, 0, 0, 0);
INSERT INTO SetOptioninfo VALUES (661000000, 70002, 3, 12, 0, 0, 0, 0, 500, 0, 0, 0, 0, 70102, 0, 0, 0, 0);
INSERT INTO SetOptioninfo VALUES (662000000, 70003, 3, 12, 0, 0, 0, 0, 500, 0, 0, 0, 0, 70103, 0, 0, 0, 0);
CREATE TABLE ItemOptioninfo (i_Index INTEGER, i_Grade0 INTEGER, i_Grade1 INTEGER, i_Grade2 INTEGER, i_Grade3 INTEGER, i_Grade4 INTEGER, i_2ndOption0 INTEGER, i_2ndOption1 INTEGER, i_2ndOption2 INTEGER, i_2ndOption3 INTEGER, i_2ndOption4 INTEGER, f_2ndOptionValue0 REAL, f_2ndOptionValue1 REAL, f_2ndOptionValue2 REAL, f_2ndOptionValue3 REAL, f_2ndOptionValue4 REAL);
INSERT INTO ItemOptioninfo VALUES (1, 1, 2, 3, 4, 5, 1, 7, 18, 0, 0, 0.05, 0.05, 0.02, 0.0, 0.0);
INSERT INTO ItemOptioninfo VALUES (2, 1, 2, 3, 4, 5, 2, 8, 0, 0, 0, 10.0, 50.0, 0.0, 0.0, 0.0);
INSERT INTO ItemOptioninfo VALUES (3, 1, 2, 3, 4, 5, 9, 15, 19, 0, 0, 0.05, 0.03, 0.01, 0.0, 0.0);
