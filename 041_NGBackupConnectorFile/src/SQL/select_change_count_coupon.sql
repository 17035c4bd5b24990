SELECT COUNT(*) FROM coupon WHERE change_uid > @change_uid
