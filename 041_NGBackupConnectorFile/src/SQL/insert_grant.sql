INSERT INTO "grant" (object_uid, revision_uid, "action", owner, access) VALUES (@object_uid, @revision_uid, @action, @owner, @access)
