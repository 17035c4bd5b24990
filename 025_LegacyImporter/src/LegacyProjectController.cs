/*
 * Reads a legacy site held in two Access databases in Folder into a LegacyProject object graph.
 * Load opens both OleDb connections, fills the home topic, the name/value system settings, the
 * topic tree with its pages, paragraphs and sidebars, the flat picture and download lists, and the
 * shop clients, then closes the connections. Every Load* method relies on the two connection
 * fields, so they only work between OpenConnection and CloseConnection. Each row is copied into an
 * object by UpdateObjectFromReader, with the DeNull helpers turning database nulls and unexpected
 * types into null or a default.
 */
using System;
using System.Linq;
using System.Data.OleDb;
using System.IO;

namespace LegacyImporter
{
    public class LegacyProjectController
    {
        /// <summary>
        /// Database file names, combined with Folder to form full paths.
        /// </summary>
        const string FileNameMain = "main.mdb";
        const string FileNameShop = "shop.mdb";

        const string ColumnUID = "uid";
        const string ColumnCaption = "caption";
        const string ColumnUIDIndex = "uid_index";
        const string ColumnUIDParent = "uid_parent";
        const string ColumnUIDPicture = "uid_picture";
        const string ColumnAbstract = "abstract";
        const string ColumnFilename = "filename";
        const string ColumnType = "type";
        const string ColumnSubType = "subtype";
        const string ColumnText = "text";
        const string ColumnName = "name";
        const string ColumnValue = "value";
        const string ColumnVisible = "visible";
        const string ColumnSidebar = "sidebar";
        const string ColumnServerscript = "serverscript";
        const string ColumnZoomMode = "zoom_mode";
        const string ColumnZoomUid = "zoom_uid";
        const string ColumnZoomUrl = "zoom_url";

        const string ColumnMetaDescription = "meta_description";
        const string ColumnMetaKeywords = "meta_keywords";
        const string ColumnAdvProperties = "adv_properties";

        const string ColumnFolder = "folder";

        const string ColumnPrice = "price";
        const string ColumnVat = "vat";
        const string ColumnProductId = "product_id";
        const string ColumnUnit = "unit";
        const string ColumnWeight = "weight";
        const string ColumnMinQuantity = "min_quantity";
        const string ColumnMaxQuantity = "max_quantity";
        const string ColumnSalePrice = "sale_price";
        const string ColumnSaleFrom = "sale_from";
        const string ColumnSaleTo = "sale_to";
        const string ColumnVariations = "variations";
        const string ColumnSpecials = "specials";

        const string ColumnClientId = "client_id";
        const string ColumnEmail = "email";
        const string ColumnPassword = "password";
        const string ColumnPasswordSha = "passwordsha";
        const string ColumnSalutation = "salutation";
        const string ColumnFirstname = "firstname";
        const string ColumnLastname = "lastname";
        const string ColumnCompany = "company";
        const string ColumnStreet = "street";
        const string ColumnStreetNumber = "streetnumber";
        const string ColumnZip = "zip";
        const string ColumnCity = "city";
        const string ColumnCountry = "country";
        const string ColumnPhone = "phone";
        const string ColumnCellphone = "cellphone";
        const string ColumnFax = "fax";
        const string ColumnBoxQuantity = "box_quantity";
        const string ColumnBoxUnit = "box_unit";
        const string ColumnBaseQuantity = "base_quantity";
        const string ColumnBaseUnit = "base_unit";
        const string ColumnBaseFactor = "base_factor";
        const string ColumnReliability = "reliability";
        const string ColumnNewsletter = "newsletter";
        const string ColumnCustom1 = "custom1";
        const string ColumnCustom2 = "custom2";
        const string ColumnCustom3 = "custom3";
        const string ColumnCustom4 = "custom4";
        const string ColumnCustom5 = "custom5";

        /// <summary>
        /// Uid of the row in the main table that LoadHome reads as the home topic.
        /// </summary>
        public const string UidHome = "00000000000000000";

        public string Folder { get; set; }

        public LegacyProject Project { get; set; }

        string PathMain
        {
            get
            {
                return Path.Combine(Folder, FileNameMain);
            }
        }

        string PathShop
        {
            get
            {
                return Path.Combine(Folder, FileNameShop);
            }
        }


        private string MainConnectionString
        {
            get
            {
                // Jet 4.0 exists only as a 32-bit provider, so a 64-bit process has to use the ACE
                // provider for the same file.
                if (Environment.Is64BitProcess)
                    return string.Format("Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0}", PathMain);
                else
                    return string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0}", PathMain);
            }
        }

        private string ShopConnectionString
        {
            get
            {
                if (Environment.Is64BitProcess)
                    return string.Format("Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0}", PathShop);
                else
                    return string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0}", PathShop);
            }
        }

        /// <summary>
        /// LoadHome must come before LoadTopics, which starts from the Uid that LoadHome copies
        /// into Project.Home.
        /// </summary>
        public void Load()
        {
            OpenConnection();
            Project = new LegacyProject();
            Project.Folder = Folder;
            LoadHome();
            LoadSystem();
            LoadTopics(Project.Home);
            LoadPictures();
            LoadDownloads();
            LoadClients();
            CloseConnection();
        }

        private void LoadClients()
        {
            // Clients come from the shop database, whereas all other content is read from the main
            // database.
            OleDbCommand cmd = new OleDbCommand("select * from s2d6_clients", shopConnection);
            using (var reader = cmd.ExecuteReader())
            {
                bool isSha = false;
                // Uses the passwordsha column when the table has one, matching its name exactly,
                // and the password column otherwise.
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    if (reader.GetName(i) == ColumnPasswordSha)
                    {
                        isSha = true;
                        break;
                    }
                }

                while (reader.Read())
                {
                    Project.Clients.Add(new LegacyClient()
                    {
                        ClientId = DeNullInt(reader[ColumnClientId], 0),
                        Email = DeNull(reader[ColumnEmail]),
                        Password = DeNull(reader[isSha ? ColumnPasswordSha : ColumnPassword]),
                        Salutation = DeNull(reader[ColumnSalutation]),
                        Firstname = DeNull(reader[ColumnFirstname]),
                        Lastname = DeNull(reader[ColumnLastname]),
                        Company = DeNull(reader[ColumnCompany]),
                        Street = DeNull(reader[ColumnStreet]),
                        StreetNumber = DeNull(reader[ColumnStreetNumber]),
                        Zip = DeNull(reader[ColumnZip]),
                        City = DeNull(reader[ColumnCity]),
                        Country = DeNull(reader[ColumnCountry]),
                        Phone = DeNull(reader[ColumnPhone]),
                        Cellphone = DeNull(reader[ColumnCellphone]),
                        Fax = DeNull(reader[ColumnFax]),
                        Reliability = DeNullInt(reader[ColumnReliability], 0),
                        Newsletter = DeNullBool(reader[ColumnNewsletter]),
                        Custom1 = DeNull(reader[ColumnCustom1]),
                        Custom2 = DeNull(reader[ColumnCustom2]),
                        Custom3 = DeNull(reader[ColumnCustom3]),
                        Custom4 = DeNull(reader[ColumnCustom4]),
                        Custom5 = DeNull(reader[ColumnCustom5])
                    });
                }
            }
        }

        /// <summary>
        /// Copies each name/value row of the system table into Project.System.
        /// </summary>
        private void LoadSystem()
        {
            var cmd = new OleDbCommand("select * from system", connection);
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    var name = DeNull(reader[ColumnName]);
                    var value = DeNull(reader[ColumnValue]);
                    // A row whose name is null or not text is skipped; a null value is stored as
                    // it is.
                    if (name != null)
                        Project.System[name] = value;
                }
            }
        }

        /// <summary>
        /// Shared by all loaders and opened once per Load; readers for child rows run while the
        /// parent's reader is still open.
        /// </summary>
        OleDbConnection connection;
        OleDbConnection shopConnection;

        private void OpenConnection()
        {
            connection = new OleDbConnection(MainConnectionString);
            connection.Open();
            shopConnection = new OleDbConnection(ShopConnectionString);
            shopConnection.Open();
        }

        private void CloseConnection()
        {
            connection.Close();
            shopConnection.Close();
        }

        private void LoadHome()
        {
            // OleDb binds '?' placeholders by position, so the parameter name only labels the
            // value.
            OleDbCommand cmd = new OleDbCommand("select * from main where uid = ?", connection);
            cmd.Parameters.Add(new OleDbParameter(ColumnUID, UidHome));

            using (var reader = cmd.ExecuteReader())
            {
                if (reader.Read())
                {
                    UpdateObjectFromReader(reader, Project.Home);
                    // The home topic always gets a sidebar, whereas other topics read it from the
                    // sidebar column.
                    Project.Home.HasSidebar = true;
                    LoadPages(Project.Home);
                    LoadSidebar(Project.Home);
                }
            }
        }

        /// <summary>
        /// Copies the columns shared by topics, pages, paragraphs and assets into the object.
        /// Columns that may be missing are checked first so databases without them still load.
        /// </summary>
        private void UpdateObjectFromReader(OleDbDataReader reader, LegacyObject legacyObject)
        {
            legacyObject.Caption = DeNull(reader[ColumnCaption]);
            legacyObject.Summary = DeNull(reader[ColumnAbstract]);
            legacyObject.Filename = DeNull(reader[ColumnFilename]);
            legacyObject.Uid = DeNull(reader[ColumnUID]);
            legacyObject.UidIndex = DeNull(reader[ColumnUIDIndex]);
            legacyObject.UidParent = DeNull(reader[ColumnUIDParent]);
            legacyObject.UidPicture = DeNull(reader[ColumnUIDPicture]);
            legacyObject.Text = DeNull(reader[ColumnText]);
            legacyObject.Visible = DeNullBool(reader[ColumnVisible]);
            legacyObject.ServerScript = DeNullBool(reader[ColumnServerscript]);

            if (ReaderHasColumn(reader, ColumnMetaKeywords))
                legacyObject.MetaKeywords = DeNull(reader[ColumnMetaKeywords]);

            if (ReaderHasColumn(reader, ColumnMetaDescription))
                legacyObject.MetaDescription = DeNull(reader[ColumnMetaDescription]);

            if (ReaderHasColumn(reader, ColumnFolder))
                legacyObject.Folder = DeNull(reader[ColumnFolder]);

            // A zoom_mode that is null or not a byte counts as 1; only 2 and 3 change ZoomMode,
            // and only mode 3 reads the link target uid and URL.
            switch (DeNullByte(reader[ColumnZoomMode], 1))
            {
                case 2:
                    legacyObject.ZoomMode = LegacyObject.ZoomModes.NoZoom;
                    break;
                case 3:
                    legacyObject.ZoomMode = LegacyObject.ZoomModes.Link;
                    legacyObject.ZoomUid = DeNull(reader[ColumnZoomUid]);
                    legacyObject.ZoomUrl = DeNull(reader[ColumnZoomUrl]);
                    break;
            }

            if (ReaderHasColumn(reader, ColumnAdvProperties))
            {
                SetAdvancedProperties(legacyObject, DeNull(reader[ColumnAdvProperties]));
            }
        }

        /// <summary>
        /// Column names are compared ignoring case, unlike the exact name match in LoadClients.
        /// </summary>
        private bool ReaderHasColumn(OleDbDataReader reader, string name)
        {
            for (int i = 0; i < reader.FieldCount; i++)
            {
                if (reader.GetName(i).Equals(name, StringComparison.InvariantCultureIgnoreCase))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Parses "key=value" lines into AdvancedProperties; a null script adds nothing.
        /// </summary>
        private void SetAdvancedProperties(LegacyObject legacyObject, string script)
        {
            if(script != null)
            {
                // Only CR LF separates lines, so text split by a bare LF stays one line; blank
                // lines are dropped.
                string[] lines = script.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string line in lines)
                {
                    // Splits at the first '=', so "a=b=c" stores key "a" with value "b=c"; lines
                    // with no '=' are ignored, and a repeated key keeps the last value.
                    int index = line.IndexOf('=');
                    if (index != -1)
                    {
                        string key = line.Substring(0, index);
                        string value = line.Substring(index + 1);
                        legacyObject.AdvancedProperties[key] = value;
                    }
                }
            }
        }

        /// <summary>
        /// Database nulls and any value that is not a string become null.
        /// </summary>
        private static string DeNull(object data)
        {
            return data as string;
        }

        /// <summary>
        /// Yes/no columns arrive as bool; null or any other type reads as false.
        /// </summary>
        private static bool DeNullBool(object data)
        {
            if (data is bool)
                return (bool)data;
            else
                return false;
        }

        private static byte DeNullByte(object data, byte defaultValue)
        {
            if (data is byte)
                return (byte)data;
            else
                return defaultValue;
        }

        private static int DeNullInt(object data, int defaultValue)
        {
            if (data is int)
                return (int)data;
            else
                return defaultValue;
        }

        private static DateTime DeNullDateTime(object data, DateTime defaultValue)
        {
            if (data is DateTime)
                return (DateTime)data;
            else
                return defaultValue;
        }


        /// <summary>
        /// Builds the topic tree depth-first in sort_order: each topic gets its pages and sidebar,
        /// is added to its parent, and then its own subtopics are loaded.
        /// </summary>
        private void LoadTopics(LegacyTopic parentTopic)
        {
            var cmd = CreateCommandGetChildren(parentTopic.Uid, LegacyObject.EntryTypes.Topic);
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    var topic = new LegacyTopic();
                    UpdateObjectFromReader(reader, topic);
                    try
                    {
                        // The data reader throws IndexOutOfRangeException when the sidebar column
                        // does not exist, which is read as no sidebar.
                        topic.HasSidebar = DeNullBool(reader[ColumnSidebar]);
                    }
                    catch (IndexOutOfRangeException)
                    {
                        topic.HasSidebar = false;
                    }

                    LoadPages(topic);
                    LoadSidebar(topic);
                    parentTopic.Topics.Add(topic);
                    LoadTopics(topic);
                }
            }
        }

        private void LoadSidebar(LegacyTopic parentTopic)
        {
            LoadParagraphs(parentTopic.Sidebar, parentTopic.Uid, LegacyObject.EntryTypes.Sidebar);
        }

        private OleDbCommand CreateCommandGetChildren(string parentUid, LegacyObject.EntryTypes type)
        {
            // The parameters must stay in the same order as the '?' placeholders: parent uid
            // first, then type.
            return new OleDbCommand("select * from main where uid_parent = ? and type = ? order by sort_order", connection)
            {
                Parameters = { new OleDbParameter(ColumnUIDParent, parentUid), new OleDbParameter(ColumnType, type) }
            };
        }

        private OleDbCommand CreateCommandGetAll(LegacyObject.EntryTypes type)
        {
            // Unlike child lookups this query has no order by, so assets come back in the order
            // the database returns them.
            return new OleDbCommand("select * from main where type = ?", connection)
            {
                Parameters = { new OleDbParameter(ColumnType, type) }
            };
        }

        private void LoadPages(LegacyTopic parentTopic)
        {
            var cmd = CreateCommandGetChildren(parentTopic.Uid, LegacyObject.EntryTypes.Page);
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    var page = new LegacyPage();
                    UpdateObjectFromReader(reader, page);
                    // The subtype must be a non-null byte here; the value 2 marks a product page,
                    // which reads the shop columns below.
                    if ((byte)reader[ColumnSubType] == 2)
                    {
                        page.PageType = LegacyPage.PageTypes.Product;
                        page.Price = DeNullInt(reader[ColumnPrice], 0);
                        page.Vat = DeNullInt(reader[ColumnVat], 0);
                        page.ProductID = DeNull(reader[ColumnProductId]);
                        page.Unit = DeNull(reader[ColumnUnit]);
                        page.Weight = DeNullInt(reader[ColumnWeight], 0);
                        page.MinQuantity = DeNullInt(reader[ColumnMinQuantity], 0);
                        page.MaxQuantity = DeNullInt(reader[ColumnMaxQuantity], 0);
                        page.SalePrice = DeNullInt(reader[ColumnSalePrice], 0);
                        page.SaleFrom = DeNullDateTime(reader[ColumnSaleFrom], DateTime.MinValue);
                        page.SaleTo = DeNullDateTime(reader[ColumnSaleTo], DateTime.MinValue);
                        page.Variations.Script = DeNull(reader[ColumnVariations]);
                        page.ProductSpecials.Script = DeNull(reader[ColumnSpecials]);
                        page.BoxQuantity = DeNullInt(reader[ColumnBoxQuantity], 0);
                        page.BoxUnit = DeNull(reader[ColumnBoxUnit]);
                        page.BaseQuantity = DeNullInt(reader[ColumnBaseQuantity], 0);
                        page.BaseUnit = DeNull(reader[ColumnBaseUnit]);
                        // A missing or non-integer base factor defaults to 1000, while the other
                        // numeric fields default to 0 and the sale dates to DateTime.MinValue.
                        page.BaseFactor = DeNullInt(reader[ColumnBaseFactor], 1000);
                    }
                    LoadParagraphs(page.Paragraphs, page.Uid, LegacyObject.EntryTypes.Paragraph);

                    parentTopic.Pages.Add(page);
                }
            }
        }

        private void LoadParagraphs(UidList<LegacyParagraph> paragraphs, string parentUid, LegacyObject.EntryTypes type)
        {
            var cmd = CreateCommandGetChildren(parentUid, type);
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    var paragraph = new LegacyParagraph();
                    UpdateObjectFromReader(reader, paragraph);
                    // The subtype byte is cast straight to the enum, so its numbers must match the
                    // ParagraphTypes values.
                    paragraph.ParagraphType = (LegacyParagraph.ParagraphTypes)(byte)reader[ColumnSubType];
                    paragraphs.Add(paragraph);
                }
            }
        }

        /// <summary>
        /// Loads every row of one entry type, regardless of parent, into a new T per row; used for
        /// pictures and downloads.
        /// </summary>
        private void LoadAssets<T>(UidList<T> assets, LegacyObject.EntryTypes entryType) where T : LegacyObject, new()
        {
            var cmd = CreateCommandGetAll(entryType);
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    var res = new T();
                    UpdateObjectFromReader(reader, res);
                    assets.Add(res);
                }
            }
        }

        private void LoadPictures()
        {
            LoadAssets<LegacyPicture>(Project.Pictures, LegacyObject.EntryTypes.Picture);
        }


        private void LoadDownloads()
        {
            LoadAssets<LegacyDownload>(Project.Downloads, LegacyObject.EntryTypes.Download);
        }
    }
}
