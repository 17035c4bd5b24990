SELECT data FROM coupon WHERE change_uid > @change_uid ORDER BY change_uid
