SELECT COUNT(*) FROM bill WHERE id > @id
