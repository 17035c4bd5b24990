CREATE INDEX order_deleted_object_uid ON order_deleted (object_uid)
