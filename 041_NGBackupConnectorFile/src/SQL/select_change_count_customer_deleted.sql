SELECT COUNT(*) FROM customer_deleted WHERE change_uid > @change_uid
