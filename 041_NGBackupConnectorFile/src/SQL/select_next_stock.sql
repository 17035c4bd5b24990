SELECT data FROM stock WHERE change_uid > @change_uid ORDER BY change_uid
