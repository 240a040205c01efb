-- Table database "Buffdb" (BaseDB.ReadSqliteDB("Buffdb")): timed buffs (i_BuffKind0..2 = DBDefine.e_BuffKind, 0 = unused slot) and passives (i_PassiveKind = DBDefine.e_PassiveKind)
CREATE TABLE Buffinfo (i_Index INTEGER, i_Time INTEGER, s_IconName TEXT, b_TimeLimit INTEGER, i_Text INTEGER, i_BuffKind0 INTEGER, i_BuffKind1 INTEGER, i_BuffKind2 INTEGER, f_BuffValue0 REAL, f_BuffValue1 REAL, f_BuffValue2 REAL);
INSERT INTO Buffinfo VALUES (900000101, 1800, 'Icon_Buff_Speed', 1, 50001, 11, 0, 0, 0.2, 0.0, 0.0);
INSERT INTO Buffinfo VALUES (900000201, 1800, 'Icon_Buff_Attack', 1, 50002, 12, 0, 0, 0.2, 0.0, 0.0);
INSERT INTO Buffinfo VALUES (900000301, 1800, 'Icon_Buff_Combo', 1, 50003, 7, 0, 0, 70.0, 0.0, 0.0);
INSERT INTO Buffinfo VALUES (900000401, 1800, 'Icon_Buff_Gold', 1, 50004, 4, 0, 0, 0.5, 0.0, 0.0);
INSERT INTO Buffinfo VALUES (900000501, 1800, 'Icon_Buff_Exp', 1, 50005, 3, 0, 0, 0.5, 0.0, 0.0);
CREATE TABLE PassiveBuffinfo (i_Index INTEGER, i_PassiveKind INTEGER, i_TextName INTEGER, i_TextStat INTEGER, s_IconName TEXT, i_MaxLevel INTEGER, f_StatBase REAL, f_StatIncreaseVar0 REAL, f_StatIncreaseVar1 REAL, f_StatIncreaseCondition REAL, f_CostBase REAL, f_CostIncreaseVar0 REAL, f_CostIncreaseVar1 REAL, f_CostIncreaseVar2 REAL, f_CostIncreaseTrial REAL, f_TimeBase REAL, f_TimeIncreaseVar0 REAL, f_TimeIncreaseVar1 REAL, f_TimeIncreaseVar2 REAL, f_TimeIncreaseTrial REAL, f_TimeMax REAL);
INSERT INTO PassiveBuffinfo VALUES (800001200, 12, 51012, 51112, 'Icon_Passive_12', 50, 0.0, 0.01, 0.05, 10.0, 100.0, 1.0, 10.0, 10.0, 1.0, 60.0, 1.0, 10.0, 10.0, 1.0, 3600.0);
INSERT INTO PassiveBuffinfo VALUES (800001500, 15, 51015, 51115, 'Icon_Passive_15', 50, 0.0, 0.01, 0.05, 10.0, 100.0, 1.0, 10.0, 10.0, 1.0, 60.0, 1.0, 10.0, 10.0, 1.0, 3600.0);
INSERT INTO PassiveBuffinfo VALUES (800001600, 16, 51016, 51116, 'Icon_Passive_16', 50, 0.0, 0.01, 0.05, 10.0, 100.0, 1.0, 10.0, 10.0, 1.0, 60.0, 1.0, 10.0, 10.0, 1.0, 3600.0);
INSERT INTO PassiveBuffinfo VALUES (800000400, 4, 51004, 51104, 'Icon_Passive_04', 50, 0.0, 0.01, 0.05, 10.0, 100.0, 1.0, 10.0, 10.0, 1.0, 60.0, 1.0, 10.0, 10.0, 1.0, 3600.0);
INSERT INTO PassiveBuffinfo VALUES (800001300, 13, 51013, 51113, 'Icon_Passive_13', 50, 0.0, 0.01, 0.05, 10.0, 100.0, 1.0, 10.0, 10.0, 1.0, 60.0, 1.0, 10.0, 10.0, 1.0, 3600.0);
INSERT INTO PassiveBuffinfo VALUES (800001100, 11, 51011, 51111, 'Icon_Passive_11', 50, 0.0, 0.01, 0.05, 10.0, 100.0, 1.0, 10.0, 10.0, 1.0, 60.0, 1.0, 10.0, 10.0, 1.0, 3600.0);
INSERT INTO PassiveBuffinfo VALUES (800001400, 14, 51014, 51114, 'Icon_Passive_14', 50, 0.0, 0.01, 0.05, 10.0, 100.0, 1.0, 10.0, 10.0, 1.0, 60.0, 1.0, 10.0, 10.0, 1.0, 3600.0);
