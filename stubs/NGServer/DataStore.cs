// Stand-in for the web server that ZalvaRoConnector's NGRest posts to, serving only the actions the
// backup and login use. Keeps everything in the data folder:
//   meta.xml                    meta values (readmeta / writemeta)
//   objects/<uid>[-<rev>].xml   backed-up objects as sent by backupstoreobject
//   store/...                   files, served under <server>/store/ (object files in the UID path,
//                               bills in store/bills/<UID path>/); ".part" while an upload runs
//   shop/<kind>/<uid>.xml       shop records (order, customer, stock, download, coupon)
//   shop/<kind>deleted/<uid>.xml  deletions (order, customer, coupon)
//   shop/bill/<id>.xml          bills
//   lastchangeuid.txt           highest change UID handed out or kept
//   installed                   marker written by install
//   license.xml                 the installation's licence (permissions element), put there by hand
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Text;
using System.Xml;

namespace NGServer
{
    public class DataStore
    {
        public const string UIDMin = "w0000000000000000000000000000000";

        public const string StateComplete = "complete";
        public const string StatePartial = "partial";
        public const string StateMissing = "missing";

        private const string PartExtension = ".part";
        private static readonly Random random = new Random();

        public string Root { get; private set; }

        private string ObjectsFolder { get { return Path.Combine(Root, "objects"); } }
        private string StoreFolder { get { return Path.Combine(Root, "store"); } }
        private string ShopFolder { get { return Path.Combine(Root, "shop"); } }
        private string BillFilesFolder { get { return Path.Combine(StoreFolder, "bills"); } }
        private string MetaFile { get { return Path.Combine(Root, "meta.xml"); } }
        private string LastChangeUIDFile { get { return Path.Combine(Root, "lastchangeuid.txt"); } }
        private string InstalledFile { get { return Path.Combine(Root, "installed"); } }
        private string LicenseFile { get { return Path.Combine(Root, "license.xml"); } }

        public DataStore(string root)
        {
            Root = Path.GetFullPath(root);
            Directory.CreateDirectory(Root);
        }

        #region install, licence

        public bool IsShop
        {
            get { return Directory.Exists(ShopFolder); }
        }

        /// <summary>
        /// Installs when forced or not yet installed; a forced install empties objects, files and
        /// meta. A forced shop install empties the shop records and bill files and sets up an empty
        /// shop; only it sets up the shop. Returns whether anything was (re)installed.
        /// </summary>
        public bool Install(bool forceInstall, bool forceShopInstall)
        {
            bool performed = false;
            if (forceInstall || !File.Exists(InstalledFile))
            {
                if (forceInstall)
                {
                    DeleteFolder(ObjectsFolder);
                    if (Directory.Exists(StoreFolder))
                    {
                        foreach (string entry in Directory.GetFileSystemEntries(StoreFolder))
                        {
                            if (Path.GetFullPath(entry) == Path.GetFullPath(BillFilesFolder)) continue;
                            if (Directory.Exists(entry)) Directory.Delete(entry, true); else File.Delete(entry);
                        }
                    }
                    if (File.Exists(MetaFile)) File.Delete(MetaFile);
                }
                File.WriteAllText(InstalledFile, DateTime.Now.ToString("o"));
                performed = true;
            }
            if (forceShopInstall)
            {
                DeleteFolder(ShopFolder);
                DeleteFolder(BillFilesFolder);
                Directory.CreateDirectory(ShopFolder);
                performed = true;
            }
            return performed;
        }

        /// <summary>
        /// The permissions element of the licence kept in license.xml, or null when the server
        /// holds none.
        /// </summary>
        public XmlElement LoadLicense(XmlDocument owner)
        {
            if (!File.Exists(LicenseFile)) return null;
            XmlDocument license = new XmlDocument();
            license.Load(LicenseFile);
            XmlElement permissions = license.DocumentElement.Name == "permissions"
                ? license.DocumentElement
                : license.DocumentElement.SelectSingleNode("//permissions") as XmlElement;
            return permissions == null ? null : (XmlElement)owner.ImportNode(permissions, true);
        }

        #endregion

        #region meta

        public string ReadMeta(string id, string defaultValue)
        {
            XmlElement entry = FindMeta(LoadMeta(), id);
            return entry == null ? defaultValue : entry.InnerText;
        }

        public void WriteMeta(string id, string value)
        {
            XmlDocument meta = LoadMeta();
            XmlElement entry = FindMeta(meta, id);
            if (entry == null)
            {
                entry = meta.CreateElement("entry");
                entry.SetAttribute("id", id);
                meta.DocumentElement.AppendChild(entry);
            }
            entry.InnerText = value;
            meta.Save(MetaFile);
        }

        private XmlDocument LoadMeta()
        {
            XmlDocument meta = new XmlDocument();
            if (File.Exists(MetaFile))
                meta.Load(MetaFile);
            else
                meta.AppendChild(meta.CreateElement("meta"));
            return meta;
        }

        private static XmlElement FindMeta(XmlDocument meta, string id)
        {
            foreach (XmlElement entry in meta.DocumentElement.ChildNodes.OfType<XmlElement>())
            {
                if (entry.GetAttribute("id") == id) return entry;
            }
            return null;
        }

        #endregion

        #region UIDs

        /// <summary>
        /// Change UIDs are "w" plus 31 hex digits; each new one is one above the highest handed out
        /// or kept, so walking by change UID sees every later change.
        /// </summary>
        public string NewChangeUID()
        {
            BigInteger last = BigInteger.Parse("0" + ReadLastChangeUID().Substring(1), NumberStyles.AllowHexSpecifier);
            string uid = "w" + (last + 1).ToString("x").TrimStart('0').PadLeft(31, '0');
            File.WriteAllText(LastChangeUIDFile, uid);
            return uid;
        }

        /// <summary>
        /// A change UID kept from the sender raises the counter, so later new ones sort above it.
        /// </summary>
        public void NoteChangeUID(string uid)
        {
            if (IsUID(uid) && string.CompareOrdinal(uid, ReadLastChangeUID()) > 0)
                File.WriteAllText(LastChangeUIDFile, uid);
        }

        private string ReadLastChangeUID()
        {
            if (File.Exists(LastChangeUIDFile))
            {
                string uid = File.ReadAllText(LastChangeUIDFile).Trim();
                if (IsUID(uid)) return uid;
            }
            return UIDMin;
        }

        private static bool IsUID(string uid)
        {
            if (uid == null || uid.Length != 32 || uid[0] != 'w') return false;
            for (int i = 1; i < uid.Length; i++)
            {
                if (!((uid[i] >= '0' && uid[i] <= '9') || (uid[i] >= 'a' && uid[i] <= 'f'))) return false;
            }
            return true;
        }

        /// <summary>
        /// A new object UID from the time and random hex digits, the way the client makes its own.
        /// </summary>
        public static string NewObjectUID()
        {
            StringBuilder uid = new StringBuilder("w");
            uid.Append(DateTime.UtcNow.Ticks.ToString("x16"));
            lock (random)
            {
                while (uid.Length < 32) uid.Append(random.Next(16).ToString("x"));
            }
            return uid.ToString();
        }

        /// <summary>
        /// Same layout as the client's NG.PathForUIDUnix: four two-digit folders, then the UID.
        /// </summary>
        public static string PathForUID(string uid)
        {
            uid = SafeName(uid);
            StringBuilder path = new StringBuilder("/");
            if (uid.Length >= 9)
            {
                for (int i = 1; i < 9; i += 2)
                    path.Append(uid.Substring(i, 2)).Append('/');
            }
            return path.Append(uid).ToString();
        }

        #endregion

        #region objects

        private static string ObjectKey(string objectUID, string revisionUID)
        {
            return string.IsNullOrEmpty(revisionUID) ? objectUID : objectUID + "-" + revisionUID;
        }

        private string ObjectFile(string objectUID, string revisionUID)
        {
            return RecordFile(ObjectsFolder, ObjectKey(objectUID, revisionUID));
        }

        /// <summary>
        /// Stores the object as sent, under its object and revision UID; its change UID is kept,
        /// or a new one is given when it came empty.
        /// </summary>
        public void StoreObject(XmlElement objectElement)
        {
            string objectUID = objectElement.GetAttribute("objectuid");
            if (objectUID == "") throw new RestFault("NGMissingPostException", RestFault.CodeMissingPost, "The object has no objectuid.");
            string changeUID = objectElement.GetAttribute("changeuid");
            if (changeUID == "")
                objectElement.SetAttribute("changeuid", NewChangeUID());
            else
                NoteChangeUID(changeUID);

            WriteRecord(ObjectsFolder, ObjectKey(objectUID, objectElement.GetAttribute("revisionuid")), objectElement);
        }

        /// <summary>
        /// The stored object, with path, size and state of each file property filled in from the
        /// files the server holds.
        /// </summary>
        public XmlElement GetObject(XmlDocument owner, string objectUID, string revisionUID)
        {
            string file = ObjectFile(objectUID, revisionUID);
            if (!File.Exists(file)) throw RestFault.NotFound(objectUID, revisionUID);
            XmlDocument document = new XmlDocument();
            document.Load(file);
            foreach (XmlElement properties in document.DocumentElement.ChildNodes.OfType<XmlElement>().Where(e => e.Name == "properties"))
            {
                foreach (XmlElement property in properties.ChildNodes.OfType<XmlElement>().Where(e => e.Name == "file"))
                {
                    long size;
                    string path;
                    property.SetAttribute("state", FileState(objectUID, property.InnerText, out size, out path));
                    property.SetAttribute("size", size.ToString(CultureInfo.InvariantCulture));
                    property.SetAttribute("path", path);
                }
            }
            return (XmlElement)owner.ImportNode(document.DocumentElement, true);
        }

        /// <summary>
        /// Removes one object revision; the object's files go with the last revision stored.
        /// </summary>
        public void DeleteObject(string objectUID, string revisionUID)
        {
            string file = ObjectFile(objectUID, revisionUID);
            if (!File.Exists(file)) throw RestFault.NotFound(objectUID, revisionUID);
            File.Delete(file);
            bool othersLeft = ListObjects().Any(o => o.GetAttribute("objectuid") == objectUID);
            if (!othersLeft) DeleteFolder(StoreFolder + PathForUID(objectUID));
        }

        /// <summary>
        /// Root elements of all stored objects, in file name order so paging is stable.
        /// </summary>
        public List<XmlElement> ListObjects()
        {
            return ReadRecords(ObjectsFolder);
        }

        #endregion

        #region files

        private string ObjectFilePath(string objectUID, string filename)
        {
            return Path.Combine(StoreFolder + PathForUID(objectUID), SafeFileName(filename));
        }

        public string FileState(string objectUID, string filename, out long size, out string path)
        {
            path = PathForUID(objectUID);
            return FileStateAt(ObjectFilePath(objectUID, filename), out size);
        }

        private static string FileStateAt(string file, out long size)
        {
            size = 0;
            if (File.Exists(file))
            {
                size = new FileInfo(file).Length;
                return StateComplete;
            }
            if (File.Exists(file + PartExtension))
            {
                size = new FileInfo(file + PartExtension).Length;
                return StatePartial;
            }
            return StateMissing;
        }

        public void PutObjectFile(string objectUID, string filename, string stage, byte[] data)
        {
            PutSegment(ObjectFilePath(objectUID, filename), stage, data);
        }

        /// <summary>
        /// One upload segment: start begins a new ".part", resume appends to it, end appends and
        /// renames it to the final name (a file sent in one segment comes with end alone).
        /// </summary>
        private static void PutSegment(string file, string stage, byte[] data)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            string part = file + PartExtension;
            if (stage != "resume" && stage != "end")
            {
                if (File.Exists(part)) File.Delete(part);
            }
            using (FileStream stream = new FileStream(part, FileMode.Append, FileAccess.Write))
            {
                stream.Write(data, 0, data.Length);
            }
            if (stage == "end")
            {
                if (File.Exists(file)) File.Delete(file);
                File.Move(part, file);
            }
            else if (File.Exists(file))
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// The local file for a path below /store/, or null if there is none or the path leaves the
        /// store folder.
        /// </summary>
        public string StoreFile(string relativePath)
        {
            string storeRoot = Path.GetFullPath(StoreFolder) + Path.DirectorySeparatorChar;
            string file = Path.GetFullPath(Path.Combine(StoreFolder, relativePath.TrimStart('/')));
            if (!file.StartsWith(storeRoot, StringComparison.Ordinal)) return null;
            return File.Exists(file) ? file : null;
        }

        #endregion

        #region shop records

        private string KindFolder(string kind)
        {
            return Path.Combine(ShopFolder, kind);
        }

        /// <summary>
        /// The records' UIDs are attributes, except where a record carries them as child elements.
        /// </summary>
        public static string Field(XmlElement element, string name)
        {
            if (element.HasAttribute(name)) return element.GetAttribute(name);
            XmlElement child = element.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.Name == name);
            return child == null ? "" : child.InnerText;
        }

        private static void SetField(XmlElement element, string name, string value)
        {
            XmlElement child = element.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.Name == name);
            if (child != null && !element.HasAttribute(name))
                child.InnerText = value;
            else
                element.SetAttribute(name, value);
        }

        /// <summary>
        /// Saves a record, giving it an object UID if it has none and a new change UID unless the
        /// sender asked to keep its own.
        /// </summary>
        public void SaveRecord(string kind, XmlElement record, bool keepChangeUID, out string objectUID, out string changeUID)
        {
            record.RemoveAttribute("keepchangeuid");
            objectUID = Field(record, "objectuid");
            if (objectUID == "") objectUID = NewObjectUID();
            changeUID = Field(record, "changeuid");
            if (keepChangeUID && changeUID != "")
                NoteChangeUID(changeUID);
            else
                changeUID = NewChangeUID();
            SetField(record, "objectuid", objectUID);
            SetField(record, "changeuid", changeUID);
            WriteRecord(KindFolder(kind), objectUID, record);
        }

        public XmlElement LoadRecord(XmlDocument owner, string kind, string objectUID)
        {
            string file = RecordFile(KindFolder(kind), objectUID);
            if (!File.Exists(file)) throw RestFault.NotFound(objectUID, null);
            XmlDocument document = new XmlDocument();
            document.Load(file);
            return (XmlElement)owner.ImportNode(document.DocumentElement, true);
        }

        /// <summary>
        /// Records of the kind with a change UID above previousChangeUID (all when it is empty),
        /// lowest change UID first.
        /// </summary>
        public List<XmlElement> RecordsAfter(string folderKind, string previousChangeUID)
        {
            List<XmlElement> records = ReadRecords(KindFolder(folderKind))
                .Where(r => string.IsNullOrEmpty(previousChangeUID) || string.CompareOrdinal(Field(r, "changeuid"), previousChangeUID) > 0)
                .ToList();
            records.Sort((a, b) => string.CompareOrdinal(Field(a, "changeuid"), Field(b, "changeuid")));
            return records;
        }

        /// <summary>
        /// The highest change UID among the kind's records, or the lowest UID when there are none.
        /// </summary>
        public string LastChangeUID(string folderKind)
        {
            string last = UIDMin;
            foreach (XmlElement record in ReadRecords(KindFolder(folderKind)))
            {
                string changeUID = Field(record, "changeuid");
                if (string.CompareOrdinal(changeUID, last) > 0) last = changeUID;
            }
            return last;
        }

        /// <summary>
        /// Removes the record (if held) and notes the deletion under the given change UID, or a new
        /// one when it came empty.
        /// </summary>
        public void DeleteRecord(string kind, string objectUID, string changeUID)
        {
            string file = RecordFile(KindFolder(kind), objectUID);
            if (File.Exists(file)) File.Delete(file);
            if (changeUID == "")
                changeUID = NewChangeUID();
            else
                NoteChangeUID(changeUID);

            XmlDocument document = new XmlDocument();
            XmlElement deleted = document.CreateElement("object");
            deleted.AppendChild(document.CreateElement("objectuid")).InnerText = objectUID;
            deleted.AppendChild(document.CreateElement("changeuid")).InnerText = changeUID;
            WriteRecord(KindFolder(kind + "deleted"), objectUID, deleted);
        }

        /// <summary>
        /// Objects, shop records and bills are each kept in one XML file named after their key.
        /// </summary>
        private static string RecordFile(string folder, string key)
        {
            return Path.Combine(folder, SafeName(key) + ".xml");
        }

        private static void WriteRecord(string folder, string key, XmlElement record)
        {
            XmlDocument document = new XmlDocument();
            document.AppendChild(document.ImportNode(record, true));
            Directory.CreateDirectory(folder);
            document.Save(RecordFile(folder, key));
        }

        /// <summary>
        /// Root elements of all records in the folder, in ordinal file name order.
        /// </summary>
        private static List<XmlElement> ReadRecords(string folder)
        {
            List<XmlElement> records = new List<XmlElement>();
            if (!Directory.Exists(folder)) return records;
            List<string> files = Directory.GetFiles(folder, "*.xml").ToList();
            files.Sort(string.CompareOrdinal);
            foreach (string file in files)
            {
                XmlDocument document = new XmlDocument();
                document.Load(file);
                records.Add(document.DocumentElement);
            }
            return records;
        }

        #endregion

        #region bills

        private string BillFolder { get { return KindFolder("bill"); } }

        private static int BillId(XmlElement bill)
        {
            int id;
            return int.TryParse(Field(bill, "id"), NumberStyles.Integer, CultureInfo.InvariantCulture, out id) ? id : 0;
        }

        /// <summary>
        /// Bills are kept under their id; a bill without one gets the next free id.
        /// </summary>
        public void SaveBill(XmlElement bill)
        {
            int id = BillId(bill);
            if (id <= 0)
            {
                id = LastBillId() + 1;
                SetField(bill, "id", id.ToString(CultureInfo.InvariantCulture));
            }
            WriteRecord(BillFolder, id.ToString(CultureInfo.InvariantCulture), bill);
        }

        public List<XmlElement> BillsAfter(int previousBillId)
        {
            return ReadRecords(BillFolder).Where(b => BillId(b) > previousBillId).OrderBy(BillId).ToList();
        }

        public XmlElement FindBill(int billId)
        {
            return ReadRecords(BillFolder).FirstOrDefault(b => BillId(b) == billId);
        }

        public int LastBillId()
        {
            return ReadRecords(BillFolder).Select(BillId).DefaultIfEmpty(0).Max();
        }

        /// <summary>
        /// A bill's file lies where the client's NGRestShopLoadBill fetches it:
        /// store/bills/&lt;UID path of the bill&gt;/&lt;bill file name&gt;.
        /// </summary>
        public void PutBillFile(int billId, string stage, byte[] data)
        {
            XmlElement bill = FindBill(billId);
            if (bill == null) throw RestFault.NotFound(billId.ToString(CultureInfo.InvariantCulture), null);
            PutSegment(Path.Combine(BillFilesFolder + PathForUID(Field(bill, "objectuid")), SafeFileName(Field(bill, "filename"))), stage, data);
        }

        #endregion

        #region helpers

        private static string SafeName(string name)
        {
            StringBuilder safe = new StringBuilder();
            foreach (char c in name ?? "")
                safe.Append(char.IsLetterOrDigit(c) || c == '-' || c == '_' || c == '.' ? c : '_');
            string result = safe.ToString().Trim('.');
            return result == "" ? "_" : result;
        }

        private static string SafeFileName(string filename)
        {
            string name = Path.GetFileName((filename ?? "").Replace('\\', '/'));
            if (name == "" || name == "." || name == "..") throw new RestFault("NGMissingPostException", RestFault.CodeMissingPost, "Illegal file name.");
            return name;
        }

        private static void DeleteFolder(string folder)
        {
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        #endregion
    }
}
