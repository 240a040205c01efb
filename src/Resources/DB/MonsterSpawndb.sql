-- Table database "MonsterSpawndb" (BaseDB.ReadSqliteDB("MonsterSpawndb")): spawn rules per map (Mapinfo.i_SpawnIndex; +1000 hardcore); all intervals non-zero; cycles 1 keep ids at 12L000000
CREATE TABLE MonsterSpawninfo (i_Index INTEGER, i_SceneBossSpawnLv INTEGER, i_BossSpawnLv INTEGER, i_MidBossSpawnLv INTEGER, i_CycleIntervalScene INTEGER, i_CycleIntervalBoss INTEGER, i_CycleIntervalMidBoss INTEGER, i_MonsterVariation INTEGER, i_StageInterval INTEGER, i_LvMonster INTEGER, i_AddLvMonster INTEGER, i_LvSceneBoss INTEGER, i_LvBoss INTEGER, i_LvMidBoss INTEGER, i_RewardGoldSceneBoss INTEGER, i_RewardGoldBoss INTEGER, i_RewardGoldMidBoss INTEGER);
INSERT INTO MonsterSpawninfo VALUES (1, 10, 5, 3, 1, 1, 1, 1, 2, 1, 0, 3, 2, 1, 500, 200, 100);
INSERT INTO MonsterSpawninfo VALUES (1001, 10, 5, 3, 1, 1, 1, 1, 2, 6, 0, 3, 2, 1, 500, 200, 100);
INSERT INTO MonsterSpawninfo VALUES (2, 10, 5, 3, 1, 1, 1, 1, 2, 1, 0, 3, 2, 1, 500, 200, 100);
INSERT INTO MonsterSpawninfo VALUES (1002, 10, 5, 3, 1, 1, 1, 1, 2, 6, 0, 3, 2, 1, 500, 200, 100);
INSERT INTO MonsterSpawninfo VALUES (3, 10, 5, 3, 1, 1, 1, 1, 2, 1, 0, 3, 2, 1, 500, 200, 100);
INSERT INTO MonsterSpawninfo VALUES (1003, 10, 5, 3, 1, 1, 1, 1, 2, 6, 0, 3, 2, 1, 500, 200, 100);
