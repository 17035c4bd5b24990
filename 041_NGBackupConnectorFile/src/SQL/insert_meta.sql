INSERT INTO meta (id, value) VALUES (@id, @value)
