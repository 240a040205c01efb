-- Table database "Accountdb" (BaseDB.ReadSqliteDB("Accountdb")): account defaults: starting use rate of each combo slot
CREATE TABLE Accountinfo (f_DefaultComboSlotRate0 REAL, f_DefaultComboSlotRate1 REAL, f_DefaultComboSlotRate2 REAL, f_DefaultComboSlotRate3 REAL, f_DefaultComboSlotRate4 REAL);
INSERT INTO Accountinfo VALUES (50.0, 40.0, 30.0, 20.0, 10.0);
