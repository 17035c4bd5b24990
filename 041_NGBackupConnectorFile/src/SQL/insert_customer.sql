INSERT INTO customer (object_uid, change_uid, data) VALUES (@object_uid, @change_uid, @data)
