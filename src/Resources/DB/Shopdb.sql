-- Table database "Shopdb" (BaseDB.ReadSqliteDB("Shopdb")): shop: i_Kind = ShopDefine.e_ShopKind (1 Equipment, 2 Misc, 3 Combo/special, 4 Money), i_Type = tab (only e_ShopTabType.Free = 1 is shown), i_UseType 0 all heroes or hero type
CREATE TABLE Shopinfo (i_Index INTEGER, i_ItemIndex INTEGER, i_Kind INTEGER, i_Type INTEGER, i_UseType INTEGER, b_BuyMultyTime INTEGER, i_AdvItem INTEGER, i_Price INTEGER);
INSERT INTO Shopinfo VALUES (1, 600200000, 1, 1, 1, 0, 0, 1000);
INSERT INTO Shopinfo VALUES (2, 610200000, 1, 1, 2, 0, 0, 1000);
INSERT INTO Shopinfo VALUES (3, 620010000, 1, 1, 0, 0, 0, 500);
INSERT INTO Shopinfo VALUES (4, 620100000, 1, 1, 0, 0, 0, 800);
INSERT INTO Shopinfo VALUES (5, 700100000, 2, 1, 0, 1, 0, 100);
INSERT INTO Shopinfo VALUES (6, 700200000, 2, 1, 0, 1, 1, 100);
INSERT INTO Shopinfo VALUES (7, 700300000, 2, 1, 0, 1, 0, 50);
INSERT INTO Shopinfo VALUES (8, 710000100, 3, 1, 1, 0, 0, 100);
INSERT INTO Shopinfo VALUES (9, 710000200, 3, 1, 1, 0, 0, 100);
INSERT INTO Shopinfo VALUES (10, 710000300, 3, 1, 2, 0, 0, 100);
INSERT INTO Shopinfo VALUES (11, 710000400, 3, 1, 2, 0, 0, 100);
INSERT INTO Shopinfo VALUES (12, 720000100, 4, 1, 0, 0, 0, 10);
INSERT INTO Shopinfo VALUES (13, 720000200, 4, 1, 0, 0, 0, 45);
INSERT INTO Shopinfo VALUES (14, 730000100, 2, 1, 0, 0, 0, 1100);
INSERT INTO Shopinfo VALUES (15, 730000200, 2, 1, 0, 0, 0, 5500);
INSERT INTO Shopinfo VALUES (16, 730000300, 2, 1, 0, 0, 0, 3300);
INSERT INTO Shopinfo VALUES (17, 730000400, 2, 1, 0, 0, 0, 11000);
