-- Table database "BanWorddb" (BaseDB.ReadSqliteDB("BanWorddb")): chat ban words
CREATE TABLE ChatWordinfo (s_ChatBanWord TEXT);
INSERT INTO ChatWordinfo VALUES ('badword');
INSERT INTO ChatWordinfo VALUES ('욕설');
