SELECT object_uid, change_uid FROM customer_deleted WHERE change_uid > @change_uid ORDER BY change_uid
