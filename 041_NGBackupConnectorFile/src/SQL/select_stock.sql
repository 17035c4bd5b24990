SELECT object_uid FROM stock WHERE object_uid = @object_uid
