SELECT object_uid, revision_uid, change_uid FROM object
