SELECT COUNT(*) FROM stock WHERE change_uid > @change_uid
