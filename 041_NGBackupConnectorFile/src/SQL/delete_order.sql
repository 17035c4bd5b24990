DELETE FROM "order" WHERE object_uid = @object_uid
