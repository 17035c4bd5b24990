CREATE INDEX customer_object_uid ON customer (object_uid)
