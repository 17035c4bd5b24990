INSERT INTO order_deleted (object_uid, change_uid) VALUES (@object_uid, @change_uid)
