-- Table database "dmgcaldb" (BaseDB.ReadSqliteDB("dmgcaldb")): damage calculation; i_index = character index /100*100
CREATE TABLE dmgcalinfo (i_index INTEGER, f_atkperlow REAL, f_atkperhigh REAL, f_atkrangelow REAL, f_atkrangemid REAL, f_atkrangehigh REAL, f_movedmgvar REAL, i_StunResistVar INTEGER);
INSERT INTO dmgcalinfo VALUES (110010100, 0.9, 1.1, 0.8, 1.0, 1.2, 1.0, 10);
INSERT INTO dmgcalinfo VALUES (110020100, 0.9, 1.1, 0.8, 1.0, 1.2, 1.0, 10);
INSERT INTO dmgcalinfo VALUES (120000000, 0.9, 1.1, 0.8, 1.0, 1.2, 1.0, 10);
INSERT INTO dmgcalinfo VALUES (121000000, 0.9, 1.1, 0.8, 1.0, 1.2, 1.0, 10);
INSERT INTO dmgcalinfo VALUES (122000000, 0.9, 1.1, 0.8, 1.0, 1.2, 1.0, 10);
INSERT INTO dmgcalinfo VALUES (123000000, 0.9, 1.1, 0.8, 1.0, 1.2, 1.0, 10);
