CREATE INDEX customer_deleted_object_uid ON customer_deleted (object_uid)
