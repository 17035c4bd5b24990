UPDATE stock SET change_uid = @change_uid, data = @data WHERE object_uid = @object_uid
