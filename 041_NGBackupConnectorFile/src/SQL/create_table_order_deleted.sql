CREATE TABLE order_deleted (object_uid nvarchar(32) NOT NULL, change_uid nvarchar(32) NOT NULL)
