SELECT MAX(change_uid) FROM order_deleted
