CREATE TABLE meta (id nvarchar(100) NOT NULL PRIMARY KEY, value nvarchar(250))
