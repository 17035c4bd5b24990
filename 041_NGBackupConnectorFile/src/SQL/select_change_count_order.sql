SELECT COUNT(*) FROM "order" WHERE change_uid > @change_uid
