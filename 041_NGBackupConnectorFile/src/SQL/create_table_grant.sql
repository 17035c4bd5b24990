CREATE TABLE "grant" (object_uid nvarchar(32) NOT NULL, revision_uid nvarchar(32) NOT NULL, "action" int NOT NULL, owner nvarchar(250) NOT NULL, access int NOT NULL)
