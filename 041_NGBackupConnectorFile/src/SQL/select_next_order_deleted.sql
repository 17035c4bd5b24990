SELECT object_uid, change_uid FROM order_deleted WHERE change_uid > @change_uid ORDER BY change_uid
