SELECT domain, lang, name, "index", "unique", type, value_int, value_float, value_string, value_text, value_fulltext FROM property WHERE object_uid = @object_uid AND revision_uid = @revision_uid
