INSERT INTO customer_deleted (object_uid, change_uid) VALUES (@object_uid, @change_uid)
