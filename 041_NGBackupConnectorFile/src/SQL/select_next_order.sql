SELECT data FROM "order" WHERE change_uid > @change_uid ORDER BY change_uid
