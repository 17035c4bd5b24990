SELECT MAX(change_uid) FROM customer_deleted
