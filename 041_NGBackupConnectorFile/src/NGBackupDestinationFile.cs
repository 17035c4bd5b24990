/*
 * Writes backup data into two SQL Server Compact database files, one for generic objects with
 * their properties and grants and one for shop records, and copies attached files and bill streams
 * to disk under the connector's path. Open must run first: it creates either database file when
 * asked or when missing, opens both connections, and builds the tables for any database it just
 * created. After that, each Store method writes one record, and most shop Store methods upsert by
 * running the matching Exists query and then either the update or the insert script. Every SQL
 * statement is loaded by resource name through GetResource rather than written inline. Deleting a
 * shop record removes its live row and records the ObjectUID and ChangeUID in a companion deleted
 * table.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;

using ZalvaRo;


namespace NGBackup.ConnectorFile
{
    /// <remarks>
    /// The property valueFile will not be stored in the database; instead, the file path will
    /// be stored as valueString.
    /// </remarks>
    public class NGBackupDestinationFile : NGBackupBaseFile, IBackupDestination
    {
        #region Constructors and Destructors

        /// <summary>
        /// Keeps the connector so StoreFile and StoreBill can root their output directories at
        /// backupConnector.Path.
        /// </summary>
        public NGBackupDestinationFile(NGBackupConnectorFile backupConnector)
        {
            this.backupConnector = backupConnector;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Must be called before any other method, since every command uses databaseConnection or
        /// databaseConnectionShop, and both are assigned only here. The two flags act
        /// independently: alwaysCreateNew rebuilds only the main database and alwaysCreateNewShop
        /// only the shop one, so Open(false, true) keeps existing object data but starts a new shop
        /// database.
        /// </summary>
        public void Open(bool alwaysCreateNew, bool alwaysCreateNewShop)
        {
            // Read whether databaseconnection existed at startup;
            bool databaseExisted = File.Exists(DatabasePath);
            // Both existence checks must happen before any CreateDatabase call, because creating
            // the file makes File.Exists true and a fresh database would then never get its
            // tables.
            bool databaseExistedShop = File.Exists(DatabasePathShop);

            // Create but do not connect to databaseengine
            databaseEngine = new SqlCeEngine(ConnectionString);
            // The engines are needed only to create the database files, which happens before any
            // connection is opened.
            databaseEngineShop = new SqlCeEngine(ConnectionStringShop);

            // Create databse if flag set or database did not exist at startup
            if (alwaysCreateNew || !databaseExisted) CreateDatabase();
            if (alwaysCreateNewShop || !databaseExistedShop) CreateDatabaseShop();

            // Connect with databse
            databaseConnection = new SqlCeConnection(ConnectionString);
            // Tables can only be created after this open, because CreateTables sends its
            // statements through databaseConnection.
            databaseConnection.Open();

            // Create tables (assume that if you create a new database, you also want to create tables).
            if (alwaysCreateNew || !databaseExisted) CreateTables();
            
            databaseConnectionShop = new SqlCeConnection(ConnectionStringShop);
            databaseConnectionShop.Open();
            
            // Same rule on the shop connection; an existing shop file is opened as is and no
            // tables are created in it.
            if (alwaysCreateNewShop || !databaseExistedShop) CreateTablesShop();
        }

        private void CreateDatabaseShop()
        {
            // Deleting any existing file first means a forced rebuild discards the old shop data
            // before the engine writes a new database at DatabasePathShop.
            if (File.Exists(DatabasePathShop)) File.Delete(DatabasePathShop);

            databaseEngineShop.CreateDatabase();
        }

        private void CreateDatabase()
        {
            // Same delete-then-create step for the main database, so alwaysCreateNew discards all
            // previously stored objects, properties and grants.
            if (File.Exists(DatabasePath)) File.Delete(DatabasePath);

            databaseEngine.CreateDatabase();
        }

        /// <summary>
        /// Only the main connection is used, and unlike the shop tables no indexes are created
        /// here.
        /// </summary>
        private void CreateTables()
        {
            CreateTable(TableObject, databaseConnection);
            CreateTable(TableProperty, databaseConnection);
            CreateTable(TableGrant, databaseConnection);
            CreateTable(TableMeta, databaseConnection);
        }

        /// <summary>
        /// Each index is created right after its table, because the index script needs the table to
        /// exist. Order and customer tables and their deleted counterparts get an index on
        /// ColumnObjectUID, the column their Exists lookups pass as a parameter; stock, download,
        /// bill and coupon tables get none.
        /// </summary>
        private void CreateTablesShop()
        {
            CreateTable(TableOrder, databaseConnectionShop);
            CreateIndex(TableOrder, ColumnObjectUID, databaseConnectionShop);
            CreateTable(TableOrderDeleted, databaseConnectionShop);
            CreateIndex(TableOrderDeleted, ColumnObjectUID, databaseConnectionShop);

            CreateTable(TableCustomer, databaseConnectionShop);
            CreateIndex(TableCustomer, ColumnObjectUID, databaseConnectionShop);
            CreateTable(TableCustomerDeleted, databaseConnectionShop);
            CreateIndex(TableCustomerDeleted, ColumnObjectUID, databaseConnectionShop);
            
            CreateTable(TableStock, databaseConnectionShop);
            CreateTable(TableDownload, databaseConnectionShop);
            CreateTable(TableBill, databaseConnectionShop);
            CreateTable(TableCoupon, databaseConnectionShop);
            CreateTable(TableCouponDeleted, databaseConnectionShop);
        }


        /// <summary>
        /// The resource name is built by concatenation, so a table constant T resolves to
        /// PrefixCreateTable + T + ExtensionSQL; the command runs at once and its result is
        /// discarded.
        /// </summary>
        private void CreateTable(string table, SqlCeConnection connection)
        {
            // Read query from Resource file.
            new SqlCeCommand(GetResource(PrefixCreateTable + table + ExtensionSQL), connection).ExecuteNonQuery();
        }

        /// <summary>
        /// Index scripts add an underscore between table and column, so CreateIndex(TableOrder,
        /// ColumnObjectUID, ...) looks up PrefixCreateIndex + TableOrder + "_" + ColumnObjectUID +
        /// ExtensionSQL.
        /// </summary>
        private void CreateIndex(string table, string index, SqlCeConnection connection)
        {
            // Read query from Resource file.
            new SqlCeCommand(GetResource(PrefixCreateIndex + table + "_" + index + ExtensionSQL), connection).ExecuteNonQuery();
        }


        /// <summary>
        /// Writes one row for one property of an object, keyed by the object's ObjectUID and
        /// RevisionUID so DeleteObject can remove it again with the same pair. filePathMappings is
        /// consulted only for file properties and is passed on to StoreFile.
        /// </summary>
        private void StoreProperty(NGObject objectToStore, NGProperty propertyToStore, Dictionary<NGFileData, string> filePathMappings)
        {
            // Read query from Resource file.
            var command = new SqlCeCommand(GetResource("insert_property.sql"), databaseConnection);

            command.Parameters.AddWithValue(ColumnObjectUID, objectToStore.ObjectUID);
            command.Parameters.AddWithValue(ColumnRevisionUID, objectToStore.RevisionUID);

            command.Parameters.AddWithValue(ColumnDomain, propertyToStore.Domain);
            command.Parameters.AddWithValue(ColumnLang, propertyToStore.Lang);
            command.Parameters.AddWithValue(ColumnName, propertyToStore.Name);
            command.Parameters.AddWithValue(ColumnIndex, propertyToStore.Index);
            command.Parameters.AddWithValue(ColumnUnique, NG.BoolToInt(propertyToStore.Unique));
            command.Parameters.AddWithValue(ColumnType, (int)propertyToStore.Type);

            // All five value columns start as DBNull and each switch case fills exactly one of
            // them. A row therefore carries a value only in the column that matches its Type, and
            // a Type not listed in the switch leaves all five null.
            command.Parameters.Add(ColumnValueInt, System.Data.SqlDbType.Int);
            command.Parameters[ColumnValueInt].Value = DBNull.Value;

            command.Parameters.Add(ColumnValueFloat, System.Data.SqlDbType.Float);
            command.Parameters[ColumnValueFloat].Value = DBNull.Value;

            // The string column is declared with size 250 and is shared by string, file path, date
            // and UID values, while text and full-text values go to the NText columns.
            command.Parameters.Add(ColumnValueString, System.Data.SqlDbType.NVarChar, 250);
            command.Parameters[ColumnValueString].Value = DBNull.Value;

            command.Parameters.Add(ColumnValueText, System.Data.SqlDbType.NText);
            command.Parameters[ColumnValueText].Value = DBNull.Value;

            command.Parameters.Add(ColumnValueFullText, System.Data.SqlDbType.NText);
            command.Parameters[ColumnValueFullText].Value = DBNull.Value;

            switch (propertyToStore.Type)
            {
                // Booleans share the integer column through NG.BoolToInt, so a reader must use the
                // stored Type to tell a bool from an int.
                case NGProperty.PropertyTypes.TypeBool:
                    command.Parameters[ColumnValueInt].Value = NG.BoolToInt(propertyToStore.ValueBool);
                    break;
                case NGProperty.PropertyTypes.TypeInt:
                    command.Parameters[ColumnValueInt].Value = propertyToStore.ValueInt;
                    break;
                case NGProperty.PropertyTypes.TypeFloat:
                    command.Parameters[ColumnValueFloat].Value = propertyToStore.ValueFloat;
                    break;
                case NGProperty.PropertyTypes.TypeString:
                    command.Parameters[ColumnValueString].Value = propertyToStore.ValueString;
                    break;
                case NGProperty.PropertyTypes.TypeFile :
                    // Assume that other applications are able to find the file under the filePath, FileName combination.
                    // Store the file location as ValueString, not the file data.
                    command.Parameters[ColumnValueString].Value = propertyToStore.ValueFile;
                    // The copy runs inside the switch, before ExecuteNonQuery, so if StoreFile
                    // throws, no property row is written for this file.
                    StoreFile(propertyToStore.FileData, filePathMappings, objectToStore.ObjectUID);
                    break;
                case NGProperty.PropertyTypes.TypeDateTime:
                    // Dates are stored as text in the string column, formatted by
                    // NG.DateTimeToString with true as its second argument, the same call
                    // StoreObject uses for change and creation dates.
                    command.Parameters[ColumnValueString].Value = NG.DateTimeToString(propertyToStore.ValueDateTime, true);
                    break;
                case NGProperty.PropertyTypes.TypeUID:
                    command.Parameters[ColumnValueString].Value = propertyToStore.ValueUID;
                    break;
                case NGProperty.PropertyTypes.TypeText:
                    command.Parameters[ColumnValueText].Value = propertyToStore.ValueText;
                    break;
                case NGProperty.PropertyTypes.TypeFullText:
                    command.Parameters[ColumnValueFullText].Value = propertyToStore.ValueFullText;
                    break;
            }

            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Copies the source file recorded for fileData into a per-object directory under the
        /// connector path. Nothing happens when fileData has no mapping or maps to an empty string,
        /// so such files are left out of the backup without error.
        /// </summary>
        private void StoreFile(NGFileData fileData, Dictionary<NGFileData, string> filePathMappings, string objectUID)
        {
            if (filePathMappings.ContainsKey(fileData))
            {
                string fileFrom = filePathMappings[fileData];
                
                if (fileFrom != "")
                {
                    // The directory is built with Windows separators from backupConnector.Path and
                    // NG.PathForUIDWindows(objectUID), then converted by
                    // NG.WindowsPathToLocalPath. All files of one object therefore share a
                    // directory and are told apart only by fileData.Filename.
                    string revOpDirToStore = NG.WindowsPathToLocalPath(NG.CombinePathsWindows(backupConnector.Path, NG.PathForUIDWindows(objectUID)));
                    string fileToStore = Path.Combine(revOpDirToStore, fileData.Filename);

                    // Copy file to backup location.
                    if (!Directory.Exists(revOpDirToStore)) Directory.CreateDirectory(revOpDirToStore);

                    // File.Copy without its overwrite flag throws when the target exists, so an
                    // earlier copy is removed first and a later file with the same name for the
                    // same object replaces it.
                    if (File.Exists(fileToStore))
                        File.Delete(fileToStore);

                    File.Copy(fileFrom, fileToStore);
                }
            }
        }

        #endregion

        #region IBackupDestination Implementation

        /// <summary>
        /// siteId caches the value, and null means not yet read. The first get loads it through
        /// ReadMeta with an empty-string default, and later gets return the cache. The setter
        /// writes only when the value differs from the cache, so assigning the same value twice
        /// causes a single write.
        /// </summary>
        public string SiteID
        {
            get
            {
                if (siteId == null)
                    siteId = ReadMeta(MetaSiteId, "");

                return siteId;
            }

            set
            {
                if (value != siteId)
                {
                    WriteMeta(MetaSiteId, value);
                    siteId = value;
                }
            }
        }

        public void CleanUp()
        {    
        }

        /// <summary>
        /// Upserts by ObjectUID: OrderExists chooses between update_order.sql and insert_order.sql,
        /// so a second store with the same ObjectUID goes to the update script.
        /// </summary>
        public void StoreShopOrder(NGShopOrder order)
        {
            if (OrderExists(order.ObjectUID))
                UpdateShopOrder(order);
            else InsertShopOrder(order);
        }

        /// <summary>
        /// The whole order is stored as its ToString() text in the data column, next to its
        /// ObjectUID and ChangeUID; these three are the only parameters passed.
        /// </summary>
        public void InsertShopOrder(NGShopOrder order)
        {
            var command = new SqlCeCommand(GetResource("insert_order.sql"), databaseConnectionShop);
            command.Parameters.AddWithValue(ColumnObjectUID, order.ObjectUID);
            command.Parameters.AddWithValue(ColumnChangeUID, order.ChangeUID);
            command.Parameters.AddWithValue(ColumnData, order.ToString());
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Takes the same three parameters as InsertShopOrder, and the ObjectUID parameter
        /// identifies the row to change.
        /// </summary>
        public void UpdateShopOrder(NGShopOrder order)
        {
            var command = new SqlCeCommand(GetResource("update_order.sql"), databaseConnectionShop);
            command.Parameters.AddWithValue(ColumnObjectUID, order.ObjectUID);
            command.Parameters.AddWithValue(ColumnChangeUID, order.ChangeUID);
            command.Parameters.AddWithValue(ColumnData, order.ToString());
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// ExecuteScalar returns null when the query yields no row, so any returned value, even
        /// DBNull, counts as existing.
        /// </summary>
        public bool OrderExists(string objectUID)
        {
            var command = new SqlCeCommand(GetResource("select_order.sql"), databaseConnectionShop);
            command.Parameters.AddWithValue(ColumnObjectUID, objectUID);
            return (command.ExecuteScalar() != null);
        }
        /// <summary>
        /// The default string is returned only when the scalar is DBNull. If the query returns no
        /// row at all, ExecuteScalar gives null and the cast returns null instead of the default.
        /// </summary>
        public string GetLastChangedUIDShopOrder()
        {
            object result = new SqlCeCommand(GetResource("select_last_change_order.sql"), databaseConnectionShop).ExecuteScalar();

            if (result == DBNull.Value) return "w0000000000000000000000000000000";

            return (string)result;
        }
        
        public string GetLastChangedUIDShopCustomer()
        {
            object result = new SqlCeCommand(GetResource("select_last_change_customer.sql"), databaseConnectionShop).ExecuteScalar();

            if (result == DBNull.Value) return "w0000000000000000000000000000000";

            return (string)result;
        }

        /// <summary>
        /// Customer upsert, following the same Exists-then-update-or-insert pattern as
        /// StoreShopOrder.
        /// </summary>
        public void StoreShopCustomer(NGShopCustomer customer)
        {
            if (ShopCustomerExists(customer.ObjectUID))
                UpdateShopCustomer(customer);
            else InsertShopCustomer(customer);
        }
        
        public void InsertShopCustomer(NGShopCustomer customer)
        {
            var command = new SqlCeCommand(GetResource("insert_customer.sql"), databaseConnectionShop);
            command.Parameters.AddWithValue(ColumnObjectUID, customer.ObjectUID);
            command.Parameters.AddWithValue(ColumnChangeUID, customer.ChangeUID);
            command.Parameters.AddWithValue(ColumnData, customer.ToString());
            command.ExecuteNonQuery();
        }

        public void UpdateShopCustomer(NGShopCustomer customer)
        {
            var command = new SqlCeCommand(GetResource("update_customer.sql"), databaseConnectionShop);
            command.Parameters.AddWithValue(ColumnObjectUID, customer.ObjectUID);
            command.Parameters.AddWithValue(ColumnChangeUID, customer.ChangeUID);
            command.Parameters.AddWithValue(ColumnData, customer.ToString());
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Same existence rule as OrderExists: any non-null scalar, including DBNull, means the
        /// customer row exists.
        /// </summary>
        public bool ShopCustomerExists(string objectUID)
        {
            var command = new SqlCeCommand(GetResource("select_customer.sql"), databaseConnectionShop);
            command.Parameters.AddWithValue(ColumnObjectUID, objectUID);
            return (command.ExecuteScalar() != null);
        }

        /// <summary>
        /// Deleted-customer rows hold only ObjectUID and ChangeUID, with no data text.
        /// </summary>
        public void InsertShopCustomerDeleted(NGObjectUIDandChangeUID customerDeleted)
        {
            var command = new SqlCeCommand(GetResource("insert_customer_deleted.sql"), databaseConnectionShop);

            command.Parameters.AddWithValue(ColumnObjectUID, customerDeleted.ObjectUID);
            command.Parameters.AddWithValue(ColumnChangeUID, customerDeleted.ChangeUID);

            command.ExecuteNonQuery();
        }

        public void UpdateShopCustomerDeleted(NGObjectUIDandChangeUID customerDeleted)
        {
            // Read query from Resource file.
            var command = new SqlCeCommand(GetResource("update_customer_deleted.sql"), databaseConnectionShop);

            command.Parameters.AddWithValue(ColumnObjectUID, customerDeleted.ObjectUID);
            command.Parameters.AddWithValue(ColumnChangeUID, customerDeleted.ChangeUID);

            command.ExecuteNonQuery();
        }

        public bool ShopCustomerDeletedExists(string objectUID)
        {
            var command = new SqlCeCommand(GetResource("select_customer_deleted.sql"), databaseConnectionShop);
            command.Parameters.AddWithValue(ColumnObjectUID, objectUID);
            return (command.ExecuteScalar() != null);
        }

        public void InsertShopOrderDeleted(NGObjectUIDandChangeUID orderDeleted)
        {
            var command = new SqlCeCommand(GetResource("insert_order_deleted.sql"), databaseConnectionShop);

            command.Parameters.AddWithValue(ColumnObjectUID, orderDeleted.ObjectUID);
            command.Parameters.AddWithValue(ColumnChangeUID, orderDeleted.ChangeUID);

            command.ExecuteNonQuery();
        }

        public void UpdateShopOrderDeleted(NGObjectUIDandChangeUID orderDeleted)
        {
            var command = new SqlCeCommand(GetResource("update_order_deleted.sql"), databaseConnectionShop);

            command.Parameters.AddWithValue(ColumnObjectUID, orderDeleted.ObjectUID);
            command.Parameters.AddWithValue(ColumnChangeUID, orderDeleted.ChangeUID);

            command.ExecuteNonQuery();
        }

        public bool ShopOrderDeletedExists(string objectUID)
        {
            var command = new SqlCeCommand(GetResource("select_order_deleted.sql"), databaseConnectionShop);
            command.Parameters.AddWithValue(ColumnObjectUID, objectUID);
            return (command.ExecuteScalar() != null);
        }
        
        /// <summary>
        /// Moves an order into the deleted state. The live row is removed first, then ObjectUID and
        /// ChangeUID are upserted into the deleted table, so deleting the same order again updates
        /// its deleted row. ExecuteScalar only runs the delete, and its result is ignored.
        /// </summary>
        public void StoreShopOrderDeleted(NGObjectUIDandChangeUID source)
        {
            // First delete the order.
            var command = new SqlCeCommand(GetResource("delete_order.sql"), databaseConnectionShop);
            command.Parameters.AddWithValue(ColumnObjectUID, source.ObjectUID);
            command.ExecuteScalar();
            
            if (ShopOrderDeletedExists(source.ObjectUID))
                UpdateShopOrderDeleted(source);
            else InsertShopOrderDeleted(source);
        }
        
        /// <summary>
        /// Same two-step move as StoreShopOrderDeleted: remove the live customer row, then upsert
        /// the deleted entry.
        /// </summary>
        public void StoreShopCustomerDeleted(NGObjectUIDandChangeUID source)
        {
            // First delete the customer.
            var command = new SqlCeCommand(GetResource("delete_customer.sql"), databaseConnectionShop);
            command.Parameters.AddWithValue(ColumnObjectUID, source.ObjectUID);
            command.ExecuteScalar();
            
            if (ShopCustomerDeletedExists(source.ObjectUID))
                UpdateShopCustomerDeleted(source);
            else InsertShopCustomerDeleted(source);
        }

        /// <summary>
        /// Falls back to the same default string as the other change queries when the scalar is
        /// DBNull.
        /// </summary>
        public string GetLastChangedUIDShopOrderDeleted()
        {
            var result = new SqlCeCommand(GetResource("select_last_change_order_deleted.sql"), databaseConnectionShop).ExecuteScalar();

            if (result == DBNull.Value) return "w0000000000000000000000000000000";

            return (string)result;
        }

        public string GetLastChangedUIDShopCustomerDeleted()
        {
            var result = new SqlCeCommand(GetResource("select_last_change_customer_deleted.sql"), databaseConnectionShop).ExecuteScalar();

            if (result == DBNull.Value) return "w0000000000000000000000000000000";

            return (string)result;
        }

        /// <summary>
        /// Constant true; this destination always reports itself as a shop destination.
        /// </summary>
        public bool IsShop
        {
            get{ return true; }    
        }

        /// <summary>
        /// Stock upsert keyed by ObjectUID, using StockExists to choose the update or insert
        /// script.
        /// </summary>
        public void StoreShopStock(NGShopStock stock)
        {
            if (StockExists(stock.ObjectUID))
                UpdateShopStock(stock);
            else InsertShopStock(stock);
        }

        public void InsertShopStock(NGShopStock stock)
        {
            var command = new SqlCeCommand(GetResource("insert_stock.sql"), databaseConnectionShop);
            command.Parameters.AddWithValue(ColumnObjectUID, stock.ObjectUID);
            command.Parameters.AddWithValue(ColumnChangeUID, stock.ChangeUID);
            command.Parameters.AddWithValue(ColumnData, stock.ToString());
            command.ExecuteNonQuery();
        }
        public void UpdateShopStock(NGShopStock stock)
        {
            var command = new SqlCeCommand(GetResource("update_stock.sql"), databaseConnectionShop);
            command.Parameters.AddWithValue(ColumnObjectUID, stock.ObjectUID);
            command.Parameters.AddWithValue(ColumnChangeUID, stock.ChangeUID);
            command.Parameters.AddWithValue(ColumnData, stock.ToString());
            command.ExecuteNonQuery();
        }
        public bool StockExists(string objectUID)
        {
            var command = new SqlCeCommand(GetResource("select_stock.sql"), databaseConnectionShop);
            command.Parameters.AddWithValue(ColumnObjectUID, objectUID);
            return (command.ExecuteScalar() != null);
        }
        /// <summary>
        /// Same DBNull fallback as GetLastChangedUIDShopOrder, applied to the stock table.
        /// </summary>
        public string GetLastChangedUIDShopStock()
        {
            object result = new SqlCeCommand(GetResource("select_last_change_stock.sql"), databaseConnectionShop).ExecuteScalar();

            if (result == DBNull.Value) return "w0000000000000000000000000000000";

            return (string)result;
        }

        /// <summary>
        /// Download upsert keyed by ObjectUID, using DownloadExists to choose the script.
        /// </summary>
        public void StoreShopDownload(NGShopDownload download)
        {
            if (DownloadExists(download.ObjectUID))
                UpdateShopDownload(download);
            else InsertShopDownload(download);
        }

        public void InsertShopDownload(NGShopDownload download)
        {
            var command = new SqlCeCommand(GetResource("insert_download.sql"), databaseConnectionShop);
            command.Parameters.AddWithValue(ColumnObjectUID, download.ObjectUID);
            command.Parameters.AddWithValue(ColumnChangeUID, download.ChangeUID);
            command.Parameters.AddWithValue(ColumnData, download.ToString());
            command.ExecuteNonQuery();
        }
        
        public void UpdateShopDownload(NGShopDownload download)
        {
            var command = new SqlCeCommand(GetResource("update_download.sql"), databaseConnectionShop);
            command.Parameters.AddWithValue(ColumnObjectUID, download.ObjectUID);
            command.Parameters.AddWithValue(ColumnChangeUID, download.ChangeUID);
            command.Parameters.AddWithValue(ColumnData, download.ToString());
            command.ExecuteNonQuery();
        }

        public bool DownloadExists(string objectUID)
        {
            var command = new SqlCeCommand(GetResource("select_download.sql"), databaseConnectionShop);
            command.Parameters.AddWithValue(ColumnObjectUID, objectUID);
            return (command.ExecuteScalar() != null);
        }
        public string GetLastChangedUIDShopDownload()
        {
            object result = new SqlCeCommand(GetResource("select_last_change_download.sql"), databaseConnectionShop).ExecuteScalar();

            if (result == DBNull.Value) return "w0000000000000000000000000000000";

            return (string)result;
        }

        /// <summary>
        /// Unlike the other shop writes, a bill is always inserted with no existence check and is
        /// keyed by Bill.Id rather than ObjectUID. The row is inserted before any file is written,
        /// so a failing insert writes no file.
        /// </summary>
        public void StoreBill(NGShopBillWithStream billWithStream)
        {
            var command = new SqlCeCommand(GetResource("insert_bill.sql"), databaseConnectionShop);
            command.Parameters.AddWithValue(ColumnId, billWithStream.Bill.Id);
            command.Parameters.AddWithValue(ColumnData, billWithStream.Bill.ToString());
            command.ExecuteNonQuery();

            // A null stream stores only the database row.
            if (billWithStream.Stream != null)
            {
                const string pathPrefix = "bills";
                // The relative directory is "bills" plus the UID-derived path, then rooted at
                // backupConnector.Path, so bill files sit apart from the per-object directories
                // StoreFile uses.
                string billData = NG.CombinePathsWindows(pathPrefix, NG.PathForUIDWindows(billWithStream.Bill.ObjectUID));

                string directoryToWrite = NG.WindowsPathToLocalPath(NG.CombinePathsWindows(backupConnector.Path, billData));
                string fileToWrite = Path.Combine(directoryToWrite, billWithStream.Bill.Filename);

                if (!Directory.Exists(directoryToWrite)) Directory.CreateDirectory(directoryToWrite);

                if (File.Exists(fileToWrite)) File.Delete(fileToWrite);

                Stream toStream = File.Create(fileToWrite);
                // CopyTo reads from the stream's current position to its end, so a stream already
                // at its end produces an empty file. The source stream is closed and disposed
                // here, so the caller must not use it after StoreBill returns.
                billWithStream.Stream.CopyTo(toStream);
                billWithStream.Stream.Close();
                billWithStream.Stream.Dispose();

                toStream.Close();
                toStream.Dispose();

            }
        }
        /// <summary>
        /// Returns 0 when the scalar is DBNull. Otherwise the scalar must be a boxed int, because
        /// the unboxing cast throws on any other type or on null.
        /// </summary>
        public int GetLastBillId()
        {
            object result = new SqlCeCommand(GetResource("select_last_bill.sql"), databaseConnectionShop).ExecuteScalar();

            if (result == DBNull.Value) return 0;

            return (int)result;
        }

        /// <summary>
        /// Coupon upsert keyed by ObjectUID, using ShopCouponExists to choose the script.
        /// </summary>
        public void StoreShopCoupon(NGShopCoupon coupon)
        {
            if (ShopCouponExists(coupon.ObjectUID))
                UpdateShopCoupon(coupon);
            else InsertShopCoupon(coupon);
        }
        
        public void InsertShopCoupon(NGShopCoupon coupon)
        {
            var command = new SqlCeCommand(GetResource("insert_coupon.sql"), databaseConnectionShop);
            command.Parameters.AddWithValue(ColumnObjectUID, coupon.ObjectUID);
            command.Parameters.AddWithValue(ColumnChangeUID, coupon.ChangeUID);
            command.Parameters.AddWithValue(ColumnData, coupon.ToString());
            command.ExecuteNonQuery();
        }

        public void UpdateShopCoupon(NGShopCoupon coupon)
        {
            var command = new SqlCeCommand(GetResource("update_coupon.sql"), databaseConnectionShop);
            command.Parameters.AddWithValue(ColumnObjectUID, coupon.ObjectUID);
            command.Parameters.AddWithValue(ColumnChangeUID, coupon.ChangeUID);
            command.Parameters.AddWithValue(ColumnData, coupon.ToString());
            command.ExecuteNonQuery();
        }

        public bool ShopCouponExists(string objectUID)
        {
            var command = new SqlCeCommand(GetResource("select_coupon.sql"), databaseConnectionShop);
            command.Parameters.AddWithValue(ColumnObjectUID, objectUID);
            return (command.ExecuteScalar() != null);
        }
        /// <summary>
        /// Same move as the other deleted stores: remove the live coupon row, then upsert ObjectUID
        /// and ChangeUID into the deleted coupon table.
        /// </summary>
        public void StoreShopCouponDeleted(NGObjectUIDandChangeUID source)
        {
            // First delete the coupon.
            var command = new SqlCeCommand(GetResource("delete_coupon.sql"), databaseConnectionShop);
            command.Parameters.AddWithValue(ColumnObjectUID, source.ObjectUID);
            command.ExecuteScalar();

            if (ShopCouponDeletedExists(source.ObjectUID))
                UpdateShopCouponDeleted(source);
            else InsertShopCouponDeleted(source);
        }
        public bool ShopCouponDeletedExists(string objectUID)
        {
            var command = new SqlCeCommand(GetResource("select_coupon_deleted.sql"), databaseConnectionShop);
            command.Parameters.AddWithValue(ColumnObjectUID, objectUID);
            return (command.ExecuteScalar() != null);
        }
        public void InsertShopCouponDeleted(NGObjectUIDandChangeUID couponDeleted)
        {
            var command = new SqlCeCommand(GetResource("insert_coupon_deleted.sql"), databaseConnectionShop);

            command.Parameters.AddWithValue(ColumnObjectUID, couponDeleted.ObjectUID);
            command.Parameters.AddWithValue(ColumnChangeUID, couponDeleted.ChangeUID);

            command.ExecuteNonQuery();
        }

        public void UpdateShopCouponDeleted(NGObjectUIDandChangeUID couponDeleted)
        {
            // Read query from Resource file.
            var command = new SqlCeCommand(GetResource("update_coupon_deleted.sql"), databaseConnectionShop);

            command.Parameters.AddWithValue(ColumnObjectUID, couponDeleted.ObjectUID);
            command.Parameters.AddWithValue(ColumnChangeUID, couponDeleted.ChangeUID);

            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Same DBNull fallback as the other change queries, applied to coupons.
        /// </summary>
        public string GetLastChangedUIDShopCoupon()
        {
            object result = new SqlCeCommand(GetResource("select_last_change_coupon.sql"), databaseConnectionShop).ExecuteScalar();

            if (result == DBNull.Value) return "w0000000000000000000000000000000";

            return (string)result;
        }
        public string GetLastChangedUIDShopCouponDeleted()
        {
            var result = new SqlCeCommand(GetResource("select_last_change_coupon_deleted.sql"), databaseConnectionShop).ExecuteScalar();

            if (result == DBNull.Value) return "w0000000000000000000000000000000";

            return (string)result;
        }
        /// <summary>
        /// Replaces one revision of an object. The delete scripts for its ObjectUID and RevisionUID
        /// pair run first, and then the object row, one row per property and one row per grant
        /// entry are inserted. File properties copy their files during the property loop, using
        /// filePathMappings.
        /// </summary>
        public void StoreObject(NGObject objectToStore, Dictionary<NGFileData, string> filePathMappings)
        {
            // First delete the object, taking into account its revisionUID.
            DeleteObject(objectToStore.ObjectUID, objectToStore.RevisionUID);

            // Read query from Resource file.
            var command = new SqlCeCommand(GetResource("insert_object.sql"), databaseConnection);

            command.Parameters.AddWithValue(ColumnChangeUID, objectToStore.ChangeUID);

            command.Parameters.AddWithValue(ColumnObjectUID, objectToStore.ObjectUID);
            command.Parameters.AddWithValue(ColumnRevisionUID, objectToStore.RevisionUID);

            command.Parameters.AddWithValue(ColumnParentUID, objectToStore.ParentUID);
            command.Parameters.AddWithValue(ColumnClass, objectToStore.ObjectClass);
            command.Parameters.AddWithValue(ColumnOwner, objectToStore.Owner);
            command.Parameters.AddWithValue(ColumnOwnerGroup, objectToStore.OwnerGroup);

            // Change and creation dates are stored as text through NG.DateTimeToString with true,
            // matching how date properties are written.
            command.Parameters.AddWithValue(ColumnChangeDate, NG.DateTimeToString(objectToStore.ChangeDate, true));
            command.Parameters.AddWithValue(ColumnCreationDate, NG.DateTimeToString(objectToStore.CreationDate, true));

            command.ExecuteNonQuery();

            // Store all the properties
            foreach (var property in objectToStore.Properties)
            {
                StoreProperty(objectToStore, property, filePathMappings);
            }

            // Grants is walked as a two-level map: each outer key is a GrantAction, and its value
            // maps an owner name to a GrantAccess. Every inner pair becomes one grant row, so an
            // action with three owners writes three rows.
            foreach (var grantPair in objectToStore.Grants)
            {
                foreach (var usergroup in grantPair.Value)
                {
                    StoreGrant(objectToStore, grantPair.Key, usergroup.Key, usergroup.Value);
                }
            }
        }

        /// <summary>
        /// Action and access enums are stored as their integer values and tied to the same
        /// ObjectUID and RevisionUID pair that DeleteObject uses to remove them.
        /// </summary>
        private void StoreGrant(NGObject objectToStore, NGObject.GrantAction action, string owner, NGObject.GrantAccess access)
        {
            // Read query from Resource file.
            var command = new SqlCeCommand(GetResource("insert_grant.sql"), databaseConnection);

            command.Parameters.AddWithValue(ColumnObjectUID, objectToStore.ObjectUID);
            command.Parameters.AddWithValue(ColumnRevisionUID, objectToStore.RevisionUID);

            command.Parameters.AddWithValue(ColumnAction, (int)action);
            command.Parameters.AddWithValue(ColumnOwner, owner);
            command.Parameters.AddWithValue(ColumnAccess, (int)access);

            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Removes the object row, its properties and its grants for one ObjectUID and RevisionUID
        /// pair in three separate commands. If a later command throws, the earlier deletes have
        /// already run. Files copied by StoreFile stay on disk.
        /// </summary>
        public void DeleteObject(string objectUID, string revisionUID)
        {
            // Read query from Resource file.
            var command = new SqlCeCommand(GetResource("delete_object.sql"), databaseConnection);

            command.Parameters.AddWithValue(ColumnObjectUID, objectUID);
            command.Parameters.AddWithValue(ColumnRevisionUID, revisionUID);

            // Ignore returned value
            command.ExecuteScalar();

            // Delete associated properties
            var commandProperty = new SqlCeCommand(GetResource("delete_property.sql"), databaseConnection);
            commandProperty.Parameters.AddWithValue(ColumnObjectUID, objectUID);
            commandProperty.Parameters.AddWithValue(ColumnRevisionUID, revisionUID);
            commandProperty.ExecuteScalar();

            // Delete associated grants
            var commandGrant = new SqlCeCommand(GetResource("delete_grant.sql"), databaseConnection);
            commandGrant.Parameters.AddWithValue(ColumnObjectUID, objectUID);
            commandGrant.Parameters.AddWithValue(ColumnRevisionUID, revisionUID);
            commandGrant.ExecuteScalar();
        }

        #endregion
    }
}
