DELETE FROM customer WHERE object_uid = @object_uid
