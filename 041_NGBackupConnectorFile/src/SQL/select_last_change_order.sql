SELECT MAX(change_uid) FROM "order"
