-- Table database "Pvpdb" (BaseDB.ReadSqliteDB("Pvpdb")): PvP settings (first row) and tiers (i_Index % 10 = PvpDefine.e_LeagueType 0..6; s_TierName is a UI string key)
CREATE TABLE Pvpinfo (i_SearchingGoldBase INTEGER, i_SearchingGoldBeginner INTEGER, i_SearchingGoldApprentice INTEGER, i_SearchingGoldVeteran INTEGER, i_SearchingGoldChief INTEGER, i_SearchingGoldExpert INTEGER, i_SearchingGoldMaster INTEGER, i_SearchingGoldGrandMaster INTEGER, i_ComboRateLimit0 INTEGER, i_ComboRateLimit1 INTEGER, i_ComboRateLimit2 INTEGER, i_ComboRateLimit3 INTEGER, i_ComboRateLimit4 INTEGER, i_UpperGuardRateLimit INTEGER, i_LowGuardRateLimit INTEGER, i_CriRateLimit INTEGER, i_DCriRateLimit INTEGER, i_CounterRateLimit INTEGER, i_BattleTimeLimit INTEGER);
INSERT INTO Pvpinfo VALUES (100, 100, 200, 300, 400, 500, 600, 700, 90, 90, 90, 90, 90, 30, 30, 10, 5, 100, 60);
CREATE TABLE Tierinfo (i_Index INTEGER, s_TierIcon TEXT, s_TierName TEXT, i_TierRangeMin INTEGER, i_TierRangeMax INTEGER);
INSERT INTO Tierinfo VALUES (10, 'Icon_Tier_0', 'Tier_0', 0, 999);
INSERT INTO Tierinfo VALUES (11, 'Icon_Tier_1', 'Tier_1', 1000, 1999);
INSERT INTO Tierinfo VALUES (12, 'Icon_Tier_2', 'Tier_2', 2000, 2999);
INSERT INTO Tierinfo VALUES (13, 'Icon_Tier_3', 'Tier_3', 3000, 3999);
INSERT INTO Tierinfo VALUES (14, 'Icon_Tier_4', 'Tier_4', 4000, 4999);
INSERT INTO Tierinfo VALUES (15, 'Icon_Tier_5', 'Tier_5', 5000, 5999);
INSERT INTO Tierinfo VALUES (16, 'Icon_Tier_6', 'Tier_6', 6000, 999999);
