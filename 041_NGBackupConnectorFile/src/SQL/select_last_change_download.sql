SELECT MAX(change_uid) FROM download
