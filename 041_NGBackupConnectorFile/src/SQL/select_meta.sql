SELECT value FROM meta WHERE id = @id
