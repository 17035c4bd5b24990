SELECT COUNT(*) FROM order_deleted WHERE change_uid > @change_uid
