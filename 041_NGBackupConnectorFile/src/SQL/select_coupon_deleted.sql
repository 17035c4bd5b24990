SELECT object_uid FROM coupon_deleted WHERE object_uid = @object_uid
