SELECT object_uid FROM "order" WHERE object_uid = @object_uid
