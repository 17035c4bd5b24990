SELECT change_uid, object_uid, revision_uid, parent_uid, class, owner, owner_group, change_date, creation_date FROM object WHERE object_uid = @object_uid AND revision_uid = @revision_uid
