UPDATE meta SET value = @value WHERE id = @id
