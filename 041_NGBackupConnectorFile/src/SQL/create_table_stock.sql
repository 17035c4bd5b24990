CREATE TABLE stock (object_uid nvarchar(32) NOT NULL, change_uid nvarchar(32) NOT NULL, data ntext NOT NULL)
