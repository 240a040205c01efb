-- Table database "Achievementdb" (BaseDB.ReadSqliteDB("Achievementdb")): missions; i_Title/i_Desc are integer string keys; chains by i_PrevIndex/i_NextIndex
CREATE TABLE Achievementinfo (i_Index INTEGER, i_Title INTEGER, i_Desc INTEGER, i_MaxCount INTEGER, i_RewardType INTEGER, i_RewardValue INTEGER, i_PrevIndex INTEGER, i_NextIndex INTEGER, b_CountLink INTEGER);
INSERT INTO Achievementinfo VALUES (600101, 60010, 60510, 10, 1, 10, 0, 600102, 1);
INSERT INTO Achievementinfo VALUES (600102, 60011, 60511, 100, 1, 20, 600101, 600103, 1);
INSERT INTO Achievementinfo VALUES (600103, 60012, 60512, 1000, 1, 30, 600102, 0, 1);
INSERT INTO Achievementinfo VALUES (600201, 60020, 60520, 10, 1, 10, 0, 600202, 1);
INSERT INTO Achievementinfo VALUES (600202, 60021, 60521, 30, 1, 20, 600201, 600203, 1);
INSERT INTO Achievementinfo VALUES (600203, 60022, 60522, 100, 1, 30, 600202, 0, 1);
INSERT INTO Achievementinfo VALUES (600301, 60030, 60530, 1, 1, 10, 0, 600302, 1);
INSERT INTO Achievementinfo VALUES (600302, 60031, 60531, 10, 1, 20, 600301, 600303, 1);
INSERT INTO Achievementinfo VALUES (600303, 60032, 60532, 50, 1, 30, 600302, 0, 1);
