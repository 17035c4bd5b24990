CREATE TABLE customer_deleted (object_uid nvarchar(32) NOT NULL, change_uid nvarchar(32) NOT NULL)
