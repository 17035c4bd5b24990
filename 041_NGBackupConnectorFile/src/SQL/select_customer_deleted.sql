SELECT object_uid FROM customer_deleted WHERE object_uid = @object_uid
