SELECT MAX(change_uid) FROM coupon
