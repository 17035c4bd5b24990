DELETE FROM "grant" WHERE object_uid = @object_uid AND revision_uid = @revision_uid
