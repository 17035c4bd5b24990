SELECT object_uid FROM download WHERE object_uid = @object_uid
