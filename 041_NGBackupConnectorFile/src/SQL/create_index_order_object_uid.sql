CREATE INDEX order_object_uid ON "order" (object_uid)
