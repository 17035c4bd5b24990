SELECT object_uid FROM coupon WHERE object_uid = @object_uid
