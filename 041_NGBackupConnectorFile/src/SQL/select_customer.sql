SELECT object_uid FROM customer WHERE object_uid = @object_uid
