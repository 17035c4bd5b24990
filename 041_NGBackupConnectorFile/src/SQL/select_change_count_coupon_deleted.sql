SELECT COUNT(*) FROM coupon_deleted WHERE change_uid > @change_uid
