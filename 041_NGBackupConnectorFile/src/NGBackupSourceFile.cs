/*
 * Reads backup data out of SQL Server Compact databases: a main database with objects, their
 * properties and their grants, and a shop database, opened only when its file exists, with orders,
 * customers, stock, downloads, coupons, deletions and bills. Open must run before any query,
 * because every method uses the connections it creates. Each shop stream keeps its own cursor
 * property, which its count method and its next method both pass to their queries. Each next
 * method reads one row, parses it, moves that cursor to the row's value and returns the item, or
 * returns null when the query yields no row. Because the cursors are public and settable, a caller
 * can set them and continue from an earlier position.
 */
using ZalvaRo;
using System;
using System.Data.SqlServerCe;
using System.IO;
// The base class's constants, named in this file after the base class's earlier name.
using NGBackupBase = NGBackup.ConnectorFile.NGBackupBaseFile;

namespace NGBackup.ConnectorFile
{
    /// <summary>
    /// Serves as the backup source: the class hands out one object or shop record per call, and the
    /// caller drives the loop by checking counts and calling the next methods.
    /// </summary>
    public class NGBackupSourceFile : NGBackupBaseFile, IBackupSource
    {
        /// <summary>
        /// Chains to the parameterless constructor so the cursors get their starting values before
        /// the connector is stored.
        /// </summary>
        public NGBackupSourceFile(NGBackupConnectorFile backupConnector) : this()
        {
            this.backupConnector = backupConnector;
        }
        /// <summary>
        /// Sets the starting cursor for the order, customer, stock and download streams and for the
        /// order and customer deletion streams, so their first queries get a fixed value instead of
        /// null; this constructor does not set the coupon cursors or the connector.
        /// </summary>
        public NGBackupSourceFile()
        {
            this.PreviousChangeUIDShopCustomer = "w0000000000000000000000000000000";
            this.PreviousChangeUIDShopCustomerDeleted = "w0000000000000000000000000000000";
            this.PreviousChangeUIDShopOrder = "w0000000000000000000000000000000";
            this.PreviousChangeUIDShopOrderDeleted = "w0000000000000000000000000000000";
            this.PreviousChangeUIDShopStock = "w0000000000000000000000000000000";
            this.PreviousChangeUIDShopDownload = "w0000000000000000000000000000000";
        }
        /// <summary>
        /// Must run before any query method; the main connection is always opened, and the shop
        /// connection only if IsShop is true at this moment.
        /// </summary>
        public void Open()
        {
            databaseConnection = new SqlCeConnection(ConnectionString);
            databaseConnection.Open();

            // When the shop file is missing, databaseConnectionShop stays unset, so the shop count
            // and next methods must not be called in that case.
            if (IsShop)
            {
                databaseConnectionShop = new SqlCeConnection(ConnectionStringShop);
                databaseConnectionShop.Open();
            }
        }
        /// <summary>
        /// Builds the local path of a file property's content: the connector's path, then the
        /// property's path, then its stored file name, with the system's separator.
        /// </summary>
        public string GetFilePath(NGProperty change)
        {
            // Uses backupConnector, so it needs an instance made with the connector constructor,
            // and it expects FileData to have been filled, as BackupProperties does for file
            // properties.
            return NG.WindowsPathToLocalPath(NG.CombinePathsWindows(backupConnector.Path, change.FileData.PathWindows, change.ValueFile));
        }
        public string SiteID
        {
            get
            {
                // Reads the site id from the metadata once and caches it; if ReadMeta returns
                // null, the next access reads it again.
                if (siteId == null)
                {
                    siteId = ReadMeta(NGBackupBase.MetaSiteId, "");
                }
                return siteId;
            }
        }
        /// <summary>
        /// Cursor for the order stream: the value of the last order returned, which is passed to
        /// both the order count query and the next order query.
        /// </summary>
        public string PreviousChangeUIDShopOrder { get; set; }
        public Int32 GetChangeCountShopOrder()
        {
            // Runs on the shop connection with the current cursor as the only parameter, so the
            // count depends on how far GetNextShopOrder has advanced.
            SqlCeCommand command = new SqlCeCommand(GetResource("select_change_count_order.sql"), databaseConnectionShop);
            command.Parameters.AddWithValue(NGBackupBase.ColumnChangeUID, PreviousChangeUIDShopOrder);
            Object result = command.ExecuteScalar();
            // A DB null scalar is reported as zero changes; any other result is cast straight to
            // Int32, so the query must return that type.
            if (result == DBNull.Value)
            {
                return 0;
            }
            else
            {
                return (Int32)result;
            }
        }
        /// <summary>
        /// Returns one order per call and advances the cursor; calling it until it returns null
        /// reads the whole stream once.
        /// </summary>
        public NGShopOrder GetNextShopOrder()
        {
            SqlCeCommand command = new SqlCeCommand(GetResource("select_next_order.sql"), databaseConnectionShop);
            command.Parameters.AddWithValue(NGBackupBase.ColumnChangeUID, PreviousChangeUIDShopOrder);
            SqlCeDataReader reader = command.ExecuteReader();
            if (reader.Read())
            {
                NGShopOrder loadedShopOrder = new NGShopOrder();
                // The row's data column holds the serialized order, which ParseString turns into
                // the object's fields, including the ChangeUID used as the next cursor.
                loadedShopOrder.ParseString((String)reader[NGBackupBase.ColumnData]);
                // The reader is closed before returning, so the next command on the shop
                // connection starts without an open reader from this call.
                reader.Close();
                // For example, if the cursor holds its starting value and the returned order has
                // ChangeUID X, the next call queries with X rather than with the starting value.
                PreviousChangeUIDShopOrder = loadedShopOrder.ChangeUID;
                return loadedShopOrder;
            }
            else
            {
                reader.Close();
                return null;
            }
        }
        public string PreviousChangeUIDShopCustomer { get; set; }
        /// <summary>
        /// Same scheme as the order count, but for customers and their own cursor, so it is
        /// independent of the order stream's progress.
        /// </summary>
        public Int32 GetChangeCountShopCustomer()
        {
            SqlCeCommand command = new SqlCeCommand(GetResource("select_change_count_customer.sql"), databaseConnectionShop);
            command.Parameters.AddWithValue(NGBackupBase.ColumnChangeUID, PreviousChangeUIDShopCustomer);
            Object result = command.ExecuteScalar();
            if (result == DBNull.Value)
            {
                return 0;
            }
            else
            {
                return (Int32)result;
            }
        }
        /// <summary>
        /// Reads one customer and moves PreviousChangeUIDShopCustomer to its ChangeUID; returns
        /// null, leaving the cursor unchanged, when no row comes back.
        /// </summary>
        public NGShopCustomer GetNextShopCustomer()
        {
            SqlCeCommand command = new SqlCeCommand(GetResource("select_next_customer.sql"), databaseConnectionShop);
            command.Parameters.AddWithValue(NGBackupBase.ColumnChangeUID, PreviousChangeUIDShopCustomer);
            SqlCeDataReader reader = command.ExecuteReader();
            if (reader.Read())
            {
                NGShopCustomer loadedShopCustomer = new NGShopCustomer();
                loadedShopCustomer.ParseString((String)reader[NGBackupBase.ColumnData]);
                reader.Close();
                PreviousChangeUIDShopCustomer = loadedShopCustomer.ChangeUID;
                return loadedShopCustomer;
            }
            else
            {
                reader.Close();
                return null;
            }
        }
        /// <summary>
        /// The two deletion cursors are separate from the order and customer cursors, so deletions
        /// and changes are read as independent streams.
        /// </summary>
        public string PreviousChangeUIDShopOrderDeleted { get; set; }
        public string PreviousChangeUIDShopCustomerDeleted { get; set; }
        /// <summary>
        /// Counts order deletions after the deletion cursor; a DB null result again means zero.
        /// </summary>
        public Int32 GetChangeCountShopOrderDeleted()
        {
            SqlCeCommand command = new SqlCeCommand(GetResource("select_change_count_order_deleted.sql"), databaseConnectionShop);
            command.Parameters.AddWithValue(NGBackupBase.ColumnChangeUID, PreviousChangeUIDShopOrderDeleted);
            Object result = command.ExecuteScalar();
            if (result == DBNull.Value)
            {
                return 0;
            }
            else
            {
                return (Int32)result;
            }
        }
        public Int32 GetChangeCountShopCustomerDeleted()
        {
            SqlCeCommand command = new SqlCeCommand(GetResource("select_change_count_customer_deleted.sql"), databaseConnectionShop);
            command.Parameters.AddWithValue(NGBackupBase.ColumnChangeUID, PreviousChangeUIDShopCustomerDeleted);
            Object result = command.ExecuteScalar();
            if (result == DBNull.Value)
            {
                return 0;
            }
            else
            {
                return (Int32)result;
            }
        }
        /// <summary>
        /// Deletion rows are not parsed from a data column; the change id and the object id are
        /// read from their own columns into a small pair object.
        /// </summary>
        public NGObjectUIDandChangeUID GetNextShopOrderDeleted()
        {
            SqlCeCommand command = new SqlCeCommand(GetResource("select_next_order_deleted.sql"), databaseConnectionShop);
            command.Parameters.AddWithValue(NGBackupBase.ColumnChangeUID, PreviousChangeUIDShopOrderDeleted);
            SqlCeDataReader reader = command.ExecuteReader();
            if (reader.Read())
            {
                NGObjectUIDandChangeUID loadedExtern = new NGObjectUIDandChangeUID();
                loadedExtern.ChangeUID = (String)reader[NGBackupBase.ColumnChangeUID];
                loadedExtern.ObjectUID = (String)reader[NGBackupBase.ColumnObjectUID];
                reader.Close();
                // The cursor moves to the deleted row's change id, so the next call continues
                // after this deletion.
                PreviousChangeUIDShopOrderDeleted = loadedExtern.ChangeUID;
                return loadedExtern;
            }
            else
            {
                reader.Close();
                return null;
            }
        }
        /// <summary>
        /// Same as the order deletion reader, but for customers and with the customer deletion
        /// cursor.
        /// </summary>
        public NGObjectUIDandChangeUID GetNextShopCustomerDeleted()
        {
            SqlCeCommand command = new SqlCeCommand(GetResource("select_next_customer_deleted.sql"), databaseConnectionShop);
            command.Parameters.AddWithValue(NGBackupBase.ColumnChangeUID, PreviousChangeUIDShopCustomerDeleted);
            SqlCeDataReader reader = command.ExecuteReader();
            if (reader.Read())
            {
                NGObjectUIDandChangeUID loadedExtern = new NGObjectUIDandChangeUID();
                loadedExtern.ChangeUID = (String)reader[NGBackupBase.ColumnChangeUID];
                loadedExtern.ObjectUID = (String)reader[NGBackupBase.ColumnObjectUID];
                reader.Close();
                PreviousChangeUIDShopCustomerDeleted = loadedExtern.ChangeUID;
                return loadedExtern;
            }
            else
            {
                reader.Close();
                return null;
            }
        }
        /// <summary>
        /// Checked on every access, so it follows the file system at call time; Open reads it once
        /// to decide whether to open the shop connection.
        /// </summary>
        public Boolean IsShop { get { return File.Exists(DatabasePathShop); } }
        public string PreviousChangeUIDShopStock { get; set; }
        /// <summary>
        /// Counts stock changes after PreviousChangeUIDShopStock, using the same DB null to zero
        /// rule.
        /// </summary>
        public Int32 GetChangeCountShopStock()
        {
            SqlCeCommand command = new SqlCeCommand(GetResource("select_change_count_stock.sql"), databaseConnectionShop);
            command.Parameters.AddWithValue(NGBackupBase.ColumnChangeUID, PreviousChangeUIDShopStock);
            Object result = command.ExecuteScalar();
            if (result == DBNull.Value)
            {
                return 0;
            }
            else
            {
                return (Int32)result;
            }
        }
        /// <summary>
        /// Parses one stock record from the data column and moves the stock cursor to its
        /// ChangeUID.
        /// </summary>
        public NGShopStock GetNextShopStock()
        {
            SqlCeCommand command = new SqlCeCommand(GetResource("select_next_stock.sql"), databaseConnectionShop);
            command.Parameters.AddWithValue(NGBackupBase.ColumnChangeUID, PreviousChangeUIDShopStock);
            SqlCeDataReader reader = command.ExecuteReader();
            if (reader.Read())
            {
                NGShopStock loadedShopStock = new NGShopStock();
                loadedShopStock.ParseString((String)reader[NGBackupBase.ColumnData]);
                reader.Close();
                PreviousChangeUIDShopStock = loadedShopStock.ChangeUID;
                return loadedShopStock;
            }
            else
            {
                reader.Close();
                return null;
            }
        }
        public string PreviousChangeUIDShopDownload { get; set; }
        /// <summary>
        /// Counts download changes after PreviousChangeUIDShopDownload; zero on DB null.
        /// </summary>
        public Int32 GetChangeCountShopDownload()
        {
            SqlCeCommand command = new SqlCeCommand(GetResource("select_change_count_download.sql"), databaseConnectionShop);
            command.Parameters.AddWithValue(NGBackupBase.ColumnChangeUID, PreviousChangeUIDShopDownload);
            Object result = command.ExecuteScalar();
            if (result == DBNull.Value)
            {
                return 0;
            }
            else
            {
                return (Int32)result;
            }
        }
        /// <summary>
        /// Parses one download record and advances the download cursor in the same way as the other
        /// shop streams.
        /// </summary>
        public NGShopDownload GetNextShopDownload()
        {
            SqlCeCommand command = new SqlCeCommand(GetResource("select_next_download.sql"), databaseConnectionShop);
            command.Parameters.AddWithValue(NGBackupBase.ColumnChangeUID, PreviousChangeUIDShopDownload);
            SqlCeDataReader reader = command.ExecuteReader();
            if (reader.Read())
            {
                NGShopDownload loadedShopDownload = new NGShopDownload();
                loadedShopDownload.ParseString((String)reader[NGBackupBase.ColumnData]);
                reader.Close();
                PreviousChangeUIDShopDownload = loadedShopDownload.ChangeUID;
                return loadedShopDownload;
            }
            else
            {
                reader.Close();
                return null;
            }
        }
        /// <summary>
        /// Bills use a numeric id cursor rather than a change id; its default is 0 since the
        /// constructor does not set it.
        /// </summary>
        public Int32 PreviousBillId { get; set; }
        /// <summary>
        /// Any SqlCeException while counting bills yields zero, so a failed count stops the caller
        /// from asking for bills instead of throwing.
        /// </summary>
        public Int32 GetCountShopBill()
        {
            try
            {
                SqlCeCommand command = new SqlCeCommand(GetResource("select_count_bill.sql"), databaseConnectionShop);
                command.Parameters.AddWithValue(NGBackupBase.ColumnId, PreviousBillId);
                Object result = command.ExecuteScalar();
                if (result == DBNull.Value)
                {
                    return 0;
                }
                else
                {
                    return (Int32)result;
                }
            }
            catch (SqlCeException)
            {
                return 0;
            }
        }
        /// <summary>
        /// Unlike the bill count, this has no catch, so a database error here reaches the caller.
        /// </summary>
        public NGShopBillWithStream GetNextBill()
        {
            SqlCeCommand command = new SqlCeCommand(GetResource("select_next_bill.sql"), databaseConnectionShop);
            command.Parameters.AddWithValue(NGBackupBase.ColumnId, PreviousBillId);
            SqlCeDataReader reader = command.ExecuteReader();
            if (reader.Read())
            {
                NGShopBillWithStream resultBillWithStream = new NGShopBillWithStream();
                resultBillWithStream.Bill = new NGShopBill();
                // The bill's fields, including ObjectUID, Filename and Id, come from parsing the
                // data column, and the steps below depend on them.
                resultBillWithStream.Bill.ParseString((String)reader[NGBackupBase.ColumnData]);
                reader.Close();
                // Builds the bill file's path from the connector path, a "bills" folder, a folder
                // path made from the bill's ObjectUID, and the bill's file name, then converts it
                // to a local path.
                String path = NG.WindowsPathToLocalPath(NG.CombinePathsWindows(backupConnector.Path, NG.CombinePathsWindows("bills", NG.PathForUIDWindows(resultBillWithStream.Bill.ObjectUID)), resultBillWithStream.Bill.Filename));
                // The opened stream is handed to the caller inside the result, so the caller is
                // the one to close it.
                try
                {
                    resultBillWithStream.Stream = File.OpenRead(path);
                }
                catch (FileNotFoundException)
                {
                    // A missing file or folder gives a bill with a null stream instead of an
                    // error; other IO errors are not caught.
                    resultBillWithStream.Stream = null;
                }
                catch (DirectoryNotFoundException)
                {
                    resultBillWithStream.Stream = null;
                }
                // The cursor advances even when the file was missing, so that bill is not returned
                // again; e.g. after reading Id 17, the next call passes 17.
                PreviousBillId = resultBillWithStream.Bill.Id;
                return resultBillWithStream;
            }
            else
            {
                reader.Close();
                return null;
            }
        }
        /// <summary>
        /// The constructor sets no starting value for the coupon cursors, so they start out null
        /// unless a caller assigns them.
        /// </summary>
        public string PreviousChangeUIDShopCoupon { get; set; }
        public string PreviousChangeUIDShopCouponDeleted { get; set; }
        /// <summary>
        /// Counts coupon changes after the coupon cursor; a SqlCeException or a DB null result both
        /// yield zero.
        /// </summary>
        public Int32 GetChangeCountShopCoupon()
        {
            try
            {
                SqlCeCommand command = new SqlCeCommand(GetResource("select_change_count_coupon.sql"), databaseConnectionShop);
                command.Parameters.AddWithValue(NGBackupBase.ColumnChangeUID, PreviousChangeUIDShopCoupon);
                Object result = command.ExecuteScalar();
                if (result == DBNull.Value)
                {
                    return 0;
                }
                else
                {
                    return (Int32)result;
                }
            }
            catch (SqlCeException)
            {
                return 0;
            }
        }
        /// <summary>
        /// Counts coupon deletions after their own cursor, with the same zero result on a
        /// SqlCeException or DB null.
        /// </summary>
        public Int32 GetChangeCountShopCouponDeleted()
        {
            try
            {
                SqlCeCommand command = new SqlCeCommand(GetResource("select_change_count_coupon_deleted.sql"), databaseConnectionShop);
                command.Parameters.AddWithValue(NGBackupBase.ColumnChangeUID, PreviousChangeUIDShopCouponDeleted);
                Object result = command.ExecuteScalar();
                if (result == DBNull.Value)
                {
                    return 0;
                }
                else
                {
                    return (Int32)result;
                }
            }
            catch (SqlCeException)
            {
                return 0;
            }
        }
        /// <summary>
        /// Parses one coupon from the data column and moves the coupon cursor to its ChangeUID; no
        /// exception handling, unlike the coupon counts.
        /// </summary>
        public NGShopCoupon GetNextShopCoupon()
        {
            SqlCeCommand command = new SqlCeCommand(GetResource("select_next_coupon.sql"), databaseConnectionShop);
            command.Parameters.AddWithValue(NGBackupBase.ColumnChangeUID, PreviousChangeUIDShopCoupon);
            SqlCeDataReader reader = command.ExecuteReader();
            if (reader.Read())
            {
                NGShopCoupon loadedShopCoupon = new NGShopCoupon();
                loadedShopCoupon.ParseString((String)reader[NGBackupBase.ColumnData]);
                reader.Close();
                PreviousChangeUIDShopCoupon = loadedShopCoupon.ChangeUID;
                return loadedShopCoupon;
            }
            else
            {
                reader.Close();
                return null;
            }
        }
        /// <summary>
        /// Reads one coupon deletion as a change id and object id pair and moves the coupon
        /// deletion cursor to that change id.
        /// </summary>
        public NGObjectUIDandChangeUID GetNextShopCouponDeleted()
        {
            SqlCeCommand command = new SqlCeCommand(GetResource("select_next_coupon_deleted.sql"), databaseConnectionShop);
            command.Parameters.AddWithValue(NGBackupBase.ColumnChangeUID, PreviousChangeUIDShopCouponDeleted);
            SqlCeDataReader reader = command.ExecuteReader();
            if (reader.Read())
            {
                NGObjectUIDandChangeUID loadedExtern = new NGObjectUIDandChangeUID();
                loadedExtern.ChangeUID = (String)reader[NGBackupBase.ColumnChangeUID];
                loadedExtern.ObjectUID = (String)reader[NGBackupBase.ColumnObjectUID];
                reader.Close();
                PreviousChangeUIDShopCouponDeleted = loadedExtern.ChangeUID;
                return loadedExtern;
            }
            else
            {
                reader.Close();
                return null;
            }
        }
        /// <summary>
        /// Looks up one revision of an object on the main connection by object and revision id, and
        /// returns it filled with its properties and grants, or null if no row matches.
        /// </summary>
        public NGObject GetObject(string objectUID, string revisionUID)
        {
            SqlCeCommand command = new SqlCeCommand(GetResource("select_object.sql"), databaseConnection);
            command.Parameters.AddWithValue(NGBackupBase.ColumnObjectUID, objectUID);
            command.Parameters.AddWithValue(NGBackupBase.ColumnRevisionUID, revisionUID);
            SqlCeDataReader reader = command.ExecuteReader();
            if (reader.Read())
            {
                // The id, owner and group columns are trimmed, which drops padding from the stored
                // values; the class column is taken as stored, and both dates are parsed from
                // their string form.
                NGObject loadedObject = new NGObject()
                {
                    ObjectUID = ((String)reader[NGBackupBase.ColumnObjectUID]).Trim(),
                    RevisionUID = ((String)reader[NGBackupBase.ColumnRevisionUID]).Trim(),
                    ChangeUID = ((String)reader[NGBackupBase.ColumnChangeUID]).Trim(),
                    ParentUID = ((String)reader[NGBackupBase.ColumnParentUID]).Trim(),
                    ObjectClass = (String)reader[NGBackupBase.ColumnClass],
                    Owner = ((String)reader[NGBackupBase.ColumnOwner]).Trim(),
                    OwnerGroup = ((String)reader[NGBackupBase.ColumnOwnerGroup]).Trim(),
                    ChangeDate = NG.StringToDateTime(((String)reader[NGBackupBase.ColumnChangeDate]).ToString()),
                    CreationDate = NG.StringToDateTime(((String)reader[NGBackupBase.ColumnCreationDate]).ToString()),
                };
                // The object reader is closed before the property and grant queries run on the
                // same connection.
                reader.Close();
                // Properties are loaded before grants; both queries use the trimmed object and
                // revision ids, not the caller's arguments.
                BackupProperties(loadedObject);
                BackupGrants(loadedObject);
                return loadedObject;
            }
            else
            {
                reader.Close();
                return null;
            }
        }
        /// <summary>
        /// Adds one grant entry per row to the object's grant table, keyed first by action and then
        /// by owner.
        /// </summary>
        private void BackupGrants(NGObject loadedObject)
        {
            SqlCeCommand command = new SqlCeCommand(GetResource("select_grant.sql"), databaseConnection);
            command.Parameters.AddWithValue(NGBackupBase.ColumnObjectUID, loadedObject.ObjectUID);
            command.Parameters.AddWithValue(NGBackupBase.ColumnRevisionUID, loadedObject.RevisionUID);
            SqlCeDataReader reader = command.ExecuteReader();
            while (reader.Read())
            {
                // The action and access columns are cast to the grant enums; a later row with the
                // same action and owner replaces the earlier access value.
                loadedObject.Grants[(NGObject.GrantAction)reader[NGBackupBase.ColumnAction]][(String)reader[NGBackupBase.ColumnOwner]] = (NGObject.GrantAccess)reader[NGBackupBase.ColumnAccess];
            }
            reader.Close();
        }
        /// <summary>
        /// Builds one property per row for the object revision and appends them to its property
        /// list in the order the query returns them.
        /// </summary>
        private void BackupProperties(NGObject loadedObject)
        {
            SqlCeCommand command = new SqlCeCommand(GetResource("select_property.sql"), databaseConnection);
            command.Parameters.AddWithValue(NGBackupBase.ColumnObjectUID, loadedObject.ObjectUID);
            command.Parameters.AddWithValue(NGBackupBase.ColumnRevisionUID, loadedObject.RevisionUID);
            SqlCeDataReader reader = command.ExecuteReader();
            while (reader.Read())
            {
                // The fields shared by every property type are set first; the unique flag is
                // stored as an integer and turned into a bool.
                NGProperty property = new NGProperty()
                {
                    Type = (NGProperty.PropertyTypes)reader[NGBackupBase.ColumnType],
                    Name = (String)reader[NGBackupBase.ColumnName],
                    Lang = (String)reader[NGBackupBase.ColumnLang],
                    Domain = (String)reader[NGBackupBase.ColumnDomain],
                    Index = (String)reader[NGBackupBase.ColumnIndex],
                    Unique = NG.IntToBool((Int32)reader[NGBackupBase.ColumnUnique])
                };
                // The type picks which value column is read, e.g. a bool from the integer column
                // and a date from the string column; a type not listed here gets no value but is
                // still added.
                switch (property.Type)
                {
                    case NGProperty.PropertyTypes.TypeBool:
                        property.ValueBool = NG.IntToBool((Int32)reader[NGBackupBase.ColumnValueInt]);
                        break;
                    case NGProperty.PropertyTypes.TypeDateTime:
                        property.ValueDateTime = NG.StringToDateTime((String)reader[NGBackupBase.ColumnValueString]);
                        break;
                    // File properties store their name in the string column; their file path is
                    // derived from the object's UID, which GetFilePath later combines with the
                    // connector's path.
                    case NGProperty.PropertyTypes.TypeFile:
                        property.ValueFile = (String)reader[NGBackupBase.ColumnValueString];
                        property.FileData.Path = NG.PathForUIDUnix(loadedObject.ObjectUID);
                        property.FileData.Filename = property.ValueFile;
                        break;
                    case NGProperty.PropertyTypes.TypeFloat:
                        property.ValueFloat = (Double)reader[NGBackupBase.ColumnValueFloat];
                        break;
                    case NGProperty.PropertyTypes.TypeFullText:
                        property.ValueFullText = (String)reader[NGBackupBase.ColumnValueFullText];
                        break;
                    case NGProperty.PropertyTypes.TypeInt:
                        property.ValueInt = (Int32)reader[NGBackupBase.ColumnValueInt];
                        break;
                    case NGProperty.PropertyTypes.TypeString:
                        property.ValueString = (String)reader[NGBackupBase.ColumnValueString];
                        break;
                    case NGProperty.PropertyTypes.TypeText:
                        property.ValueText = (String)reader[NGBackupBase.ColumnValueText];
                        break;
                    case NGProperty.PropertyTypes.TypeUID:
                        property.ValueUID = (String)reader[NGBackupBase.ColumnValueString];
                        break;
                }
                // Each property is added whatever its type, so the list has one entry for each
                // returned row.
                loadedObject.Properties.Add(property);
            }
            reader.Close();
        }
    }
}
