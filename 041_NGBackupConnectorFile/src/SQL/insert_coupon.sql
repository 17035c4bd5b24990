INSERT INTO coupon (object_uid, change_uid, data) VALUES (@object_uid, @change_uid, @data)
