SELECT COUNT(*) FROM customer WHERE change_uid > @change_uid
