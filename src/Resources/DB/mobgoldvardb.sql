-- Table database "mobgoldvardb" (BaseDB.ReadSqliteDB("mobgoldvardb")): monster gold; row 520000100 is the timeleap reward row
CREATE TABLE mobglodinfo (i_index INTEGER, i_mobgoldmin INTEGER, i_mobgoldmax INTEGER, f_RewardGoldVar0 REAL, f_RewardGoldVar1 REAL, f_RewardGoldVar2 REAL, f_RewardGoldVar3 REAL, f_RewardPowderVar0 REAL, f_RewardPowderVar1 REAL);
INSERT INTO mobglodinfo VALUES (520000100, 10, 20, 1.0, 1.1, 1.2, 1.0, 0.1, 1.0);
