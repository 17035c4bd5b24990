SELECT data FROM customer WHERE change_uid > @change_uid ORDER BY change_uid
