SELECT MAX(change_uid) FROM stock
