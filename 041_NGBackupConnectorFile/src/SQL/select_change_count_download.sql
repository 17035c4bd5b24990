SELECT COUNT(*) FROM download WHERE change_uid > @change_uid
