INSERT INTO bill (id, data) VALUES (@id, @data)
