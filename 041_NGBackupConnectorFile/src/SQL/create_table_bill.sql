CREATE TABLE bill (id int NOT NULL, data ntext NOT NULL)
