UPDATE order_deleted SET change_uid = @change_uid WHERE object_uid = @object_uid
