SELECT data FROM download WHERE change_uid > @change_uid ORDER BY change_uid
