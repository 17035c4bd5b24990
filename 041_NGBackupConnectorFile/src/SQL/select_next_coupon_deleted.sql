SELECT object_uid, change_uid FROM coupon_deleted WHERE change_uid > @change_uid ORDER BY change_uid
