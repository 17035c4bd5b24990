SELECT data FROM bill WHERE id > @id ORDER BY id
