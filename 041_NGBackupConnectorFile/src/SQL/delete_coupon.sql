DELETE FROM coupon WHERE object_uid = @object_uid
