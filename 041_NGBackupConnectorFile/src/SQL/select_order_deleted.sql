SELECT object_uid FROM order_deleted WHERE object_uid = @object_uid
