/*
 * Sets up the shared state and helpers for a file-based backup kept in two SQL Server Compact
 * database files inside the connector's folder. It builds their paths and connection strings,
 * loads SQL text from embedded resources into a per-instance cache, and reads and writes key/value
 * rows in a meta table. The engine and connection fields are never assigned here, so
 * databaseConnection must be opened before ReadMeta, WriteMeta or GetObjectUIDs run. Close shuts
 * whichever of the two connections is non-null.
 */
using ZalvaRo;
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;
using System.Reflection;

namespace NGBackup.ConnectorFile
{
    public class NGBackupBaseFile
    {
        /// <summary>
        /// These file names are joined onto backupConnector.Path by DatabasePath and
        /// DatabasePathShop.
        /// </summary>
        protected const string DatabaseFilename = "data.v2.sdf";
        protected const string DatabaseFilenameShop = "shop.v2.sdf";
        protected const string ExtensionSQL = ".sql";

        protected const string PrefixCreateTable = "create_table_";
        protected const string PrefixCreateIndex = "create_index_";

        protected const string TableObject = "object";
        protected const string TableProperty = "property";
        protected const string TableGrant = "grant";
        protected const string TableMeta = "meta";

        protected const string TableOrder = "order";
        protected const string TableCoupon = "coupon";

        protected const string TableCouponDeleted = "coupon_deleted";
        protected const string TableOrderDeleted = "order_deleted";

        protected const string TableCustomer = "customer";
        protected const string TableCustomerDeleted = "customer_deleted";

        protected const string TableStock = "stock";
        protected const string TableDownload = "download";

        protected const string TableBill = "bill";

        /// <summary>
        /// Some of these names also serve as SQL parameter names. ColumnId and ColumnValue are used
        /// in the meta commands, and ColumnTableName is used in TableExists. The object, revision
        /// and change UID names are read back as columns in GetObjectUIDs.
        /// </summary>
        protected const string ColumnChangeUID = "change_uid";
        protected const string ColumnChangeType = "change_Type";
        protected const string ColumnObjectUID = "object_uid";
        protected const string ColumnRevisionUID = "revision_uid";
        protected const string ColumnParentUID = "parent_uid";
        protected const string ColumnClass = "class";
        protected const string ColumnOwner = "owner";
        protected const string ColumnOwnerGroup = "owner_group";
        protected const string ColumnChangeOwner = "change_owner";
        protected const string ColumnChangeDate = "change_date";
        protected const string ColumnCreationDate = "creation_date";
        protected const string ColumnDomain = "domain";
        protected const string ColumnLang = "lang";
        protected const string ColumnName = "name";
        protected const string ColumnIndex = "index";
        protected const string ColumnUnique = "unique";
        protected const string ColumnType = "type";
        protected const string ColumnValueInt = "value_int";
        protected const string ColumnValueFloat = "value_float";
        protected const string ColumnValueString = "value_string";
        protected const string ColumnValueText = "value_text";
        protected const string ColumnValueFullText = "value_fulltext";
        protected const string ColumnAction = "action";
        protected const string ColumnAccess = "access";
        protected const string ColumnValue = "value";
        protected const string ColumnId = "id";
        protected const string ColumnData = "data";

        protected const string ColumnTableName = "table_name";

        protected const string MetaSiteId = "site_id";

        protected string siteId;

        protected SqlCeEngine databaseEngine;
        protected SqlCeEngine databaseEngineShop;
        protected SqlCeConnection databaseConnection;
        protected SqlCeConnection databaseConnectionShop;
        /// <summary>
        /// This supplies the folder for both database paths, so it must be set before any path or
        /// connection string property is read.
        /// </summary>
        protected NGBackupConnectorFile backupConnector;

        /// <summary>
        /// This is created lazily on the first GetResource call and keyed by script file name, so
        /// each script is read from the assembly once per instance.
        /// </summary>
        private Dictionary<string, string> sqlScripts = null;

        protected string ConnectionString
        {
            get
            {
                // LCID 1033 fixes the database locale. Max Database Size is given in megabytes,
                // and Exclusive mode stops other processes from opening the file while this
                // connection holds it.
                return String.Format("Data Source='{0}'; LCID=1033; Max Database Size=4090; Mode = Exclusive", DatabasePath);
            }
        }

        protected string ConnectionStringShop
        {
            get
            {
                return String.Format("Data Source='{0}'; LCID=1033; Max Database Size=4090; Mode = Exclusive", DatabasePathShop);
            }
        }

        protected string DatabasePath
        {
            get
            {
                // For example, a Path of C:\backup yields C:\backup\data.v2.sdf.
                return Path.Combine(backupConnector.Path, DatabaseFilename);
            }
        }

        protected string DatabasePathShop
        {
            get
            {
                return Path.Combine(backupConnector.Path, DatabaseFilenameShop);
            }
        }

        /// <summary>
        /// This returns the text of an embedded SQL script. For example, "select_meta.sql" is
        /// looked up as the manifest resource "NGBackup.ConnectorFile.SQL.select_meta.sql", read to
        /// the end, and cached. If no such resource exists the stream is null, so the StreamReader
        /// constructor throws.
        /// </summary>
        protected string GetResource(string filename)
        {
            if (sqlScripts == null)
            {
                sqlScripts = new Dictionary<string, string>();
            }
            if (!sqlScripts.ContainsKey(filename))
            {
                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("NGBackup.ConnectorFile.SQL." + filename))
                using (StreamReader reader = new StreamReader(stream))
                {
                    sqlScripts[filename] = reader.ReadToEnd();
                }
            }
            return sqlScripts[filename];
        }

        /// <summary>
        /// Each connection is closed only when it is set. Any exception thrown while closing is
        /// discarded, so Close does not throw.
        /// </summary>
        public void Close()
        {
            try
            {
                if (this.databaseConnection != null)
                    this.databaseConnection.Close();
                if (this.databaseConnectionShop != null)
                    this.databaseConnectionShop.Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs select_meta.sql on the main database with the key bound to the "id" parameter. If
        /// there is no row, ExecuteScalar gives null, and a NULL column gives DBNull; both return
        /// defaultValue. Otherwise the value is cast to string.
        /// </summary>
        protected string ReadMeta(string metaId, string defaultValue)
        {
            SqlCeCommand command = new SqlCeCommand(GetResource("select_meta.sql"), databaseConnection);
            command.Parameters.AddWithValue(ColumnId, metaId);
            var result = command.ExecuteScalar();
            if (result is DBNull || result == null)
            {
                return defaultValue;
            }
            return (string)result;
        }

        /// <summary>
        /// Works on whichever connection is passed in, main or shop, not on the fields. The
        /// script's scalar is read as an int count bound by "table_name", and any count above zero
        /// means the table exists.
        /// </summary>
        protected bool TableExists(string tableName, SqlCeConnection databaseConnectionShop)
        {
            var command = new SqlCeCommand(GetResource("check_if_table_exists.sql"), databaseConnectionShop);
            command.Parameters.AddWithValue(ColumnTableName, tableName);
            return (int)command.ExecuteScalar() > 0;
        }

        /// <summary>
        /// Acts as an upsert by probing with a null default. It inserts when no row comes back and
        /// updates otherwise. A row whose stored value is NULL also reads back as null, so it takes
        /// the insert path.
        /// </summary>
        protected void WriteMeta(string metaId, string metaValue)
        {
            if (ReadMeta(metaId, null) == null)
            {
                InsertMeta(metaId, metaValue);
            }
            else
            {
                UpdateMeta(metaId, metaValue);
            }
        }

        /// <summary>
        /// Runs update_meta.sql on the main database, binding "id" to the key and "value" to the
        /// new text.
        /// </summary>
        private void UpdateMeta(string metaId, string metaValue)
        {
            SqlCeCommand command = new SqlCeCommand(GetResource("update_meta.sql"), databaseConnection);
            command.Parameters.AddWithValue(ColumnId, metaId);
            command.Parameters.AddWithValue(ColumnValue, metaValue);
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Runs insert_meta.sql on the main database with the same "id" and "value" parameters as
        /// UpdateMeta.
        /// </summary>
        private void InsertMeta(string metaId, string metaValue)
        {
            SqlCeCommand command = new SqlCeCommand(GetResource("insert_meta.sql"), databaseConnection);
            command.Parameters.AddWithValue(ColumnId, metaId);
            command.Parameters.AddWithValue(ColumnValue, metaValue);
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Reads every row returned by select_object_uids.sql into an NGObjectUID and keys it by
        /// its ToString() form. When two rows produce the same string, the later row replaces the
        /// earlier one.
        /// </summary>
        public Dictionary<string, NGObjectUID> GetObjectUIDs()
        {
            var objects = new Dictionary<string, NGObjectUID>();
            SqlCeCommand command = new SqlCeCommand(GetResource("select_object_uids.sql"), databaseConnection);
            SqlCeDataReader reader = command.ExecuteReader();
            while (reader.Read())
            {
                NGObjectUID uid = new NGObjectUID { ObjectUID = (string)reader[ColumnObjectUID], RevisionUID = (string)reader[ColumnRevisionUID], ChangeUID = (string)reader[ColumnChangeUID] };
                objects[uid.ToString()] = uid;
            }
            reader.Close();
            return objects;
        }
    }
}
