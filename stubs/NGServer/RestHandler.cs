// Stand-in for the web server that ZalvaRoConnector's NGRest posts to, serving only the actions the
// backup and login use. Takes the posted fields action, sid and query (the request XML) and answers
// <response state="ok">...</response> or <response state="exception"><exception type=...>.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace NGServer
{
    public class RestHandler
    {
        private delegate void ActionHandler(XmlElement request, XmlElement response);

        // Same values as the client's NG constants and NGRestLogin checks.
        private const string LoginSystem = "system";
        private const string UIDSystem = "w0000000000000000000000000000001";
        private const string UIDSystemGroup = "w0000000000000000000000000000002";
        private const string ServerVersion = "8.0";
        private const string ServerBuild = "1000";
        // The client's NG.Hash appends this salt before hashing the system password it sends to install.
        private const string Salt = "SALT_PLACEHOLDER";
        private static readonly TimeSpan SessionLifetime = TimeSpan.FromHours(24);

        // Shop record kinds the backup copies, and those whose deletions it copies too.
        private static readonly string[] ShopKinds = { "order", "customer", "stock", "download", "coupon" };
        private static readonly string[] ShopKindsWithDeletions = { "order", "customer", "coupon" };

        private readonly string systemPassword;
        private readonly DataStore store;
        private readonly Dictionary<string, DateTime> sessions = new Dictionary<string, DateTime>();
        private readonly Dictionary<string, ActionHandler> actions = new Dictionary<string, ActionHandler>();
        private readonly HashSet<string> shopActions = new HashSet<string>();

        private HttpForm form;

        public RestHandler(string systemPassword, DataStore store)
        {
            this.systemPassword = systemPassword;
            this.store = store;

            actions["clearcache"] = ClearCache;
            actions["readmeta"] = ReadMeta;
            actions["writemeta"] = WriteMeta;
            actions["getuids"] = GetUIDs;
            actions["backupstoreobject"] = BackupStoreObject;
            actions["backupgetobject"] = BackupGetObject;
            actions["backupdeleteobject"] = BackupDeleteObject;
            actions["backupgetfilestate"] = BackupGetFileState;
            actions["backupputfile"] = BackupPutFile;

            foreach (string kind in ShopKinds)
            {
                string k = kind;
                AddShopAction("shop.save" + k, (request, response) => SaveRecord(k, request, response));
                AddShopAction("shop.load" + k, (request, response) => LoadRecord(k, request, response));
                AddShopAction("shop.get" + k + "count", (request, response) =>
                    Add(response, k + "count", store.RecordsAfter(k, Text(request, "previouschangeuid")).Count));
                AddShopAction("shop.getlastchangeuid" + k, (request, response) =>
                    Add(response, "changeuid", store.LastChangeUID(k)));
            }
            foreach (string kind in ShopKindsWithDeletions)
            {
                string k = kind;
                AddShopAction("shop.delete" + k, (request, response) =>
                    store.DeleteRecord(k, Required(request, "objectuid"), Text(request, "changeuid")));
                AddShopAction("shop.get" + k + "countdeleted", (request, response) =>
                    Add(response, k + "countdeleted", store.RecordsAfter(k + "deleted", Text(request, "previouschangeuid")).Count));
                AddShopAction("shop.getnext" + k + "deleted", (request, response) =>
                    response.AppendChild(NextRecord(k + "deleted", request, response)));
                AddShopAction("shop.getlastchangeuid" + k + "deleted", (request, response) =>
                    Add(response, "changeuid", store.LastChangeUID(k + "deleted")));
            }

            AddShopAction("shop.savebill", SaveBill);
            AddShopAction("shop.putbillfile", PutBillFile);
            AddShopAction("shop.loadbill", LoadBill);
            AddShopAction("shop.getbillcount", (request, response) =>
                Add(response, "billcount", store.BillsAfter(Number(request, "previousbillid")).Count));
            AddShopAction("shop.getlastbillid", (request, response) =>
                Add(response, "billid", store.LastBillId().ToString(CultureInfo.InvariantCulture)));
        }

        private void AddShopAction(string name, ActionHandler handler)
        {
            actions[name] = handler;
            shopActions.Add(name);
        }

        public string Handle(HttpForm form)
        {
            this.form = form;
            string action = form.Get("action");
            XmlDocument document = new XmlDocument();
            XmlElement response = document.CreateElement("response");
            document.AppendChild(response);
            try
            {
                XmlDocument requestDocument = new XmlDocument();
                if (form.Get("query") != "")
                    requestDocument.LoadXml(form.Get("query"));
                else
                    requestDocument.AppendChild(requestDocument.CreateElement("request"));

                Dispatch(action, form.Get("sid"), requestDocument.DocumentElement, response);
                response.SetAttribute("state", "ok");
                Console.WriteLine("{0}: ok", action);
            }
            catch (Exception x)
            {
                RestFault fault = x as RestFault ?? new RestFault("NGServerException", RestFault.CodeServer, x.Message);
                response.RemoveAll();
                response.SetAttribute("state", "exception");
                XmlElement exception = document.CreateElement("exception");
                exception.SetAttribute("type", fault.Type);
                response.AppendChild(exception);
                Add(exception, "message", fault.Message);
                Add(exception, "code", fault.Code.ToString(CultureInfo.InvariantCulture));
                foreach (KeyValuePair<string, string> detail in fault.Details)
                    Add(exception, detail.Key, detail.Value);
                Console.WriteLine("{0}: {1} {2}", action, fault.Type, fault.Message);
            }
            return response.OuterXml;
        }

        private void Dispatch(string action, string sid, XmlElement request, XmlElement response)
        {
            if (action == "login")
            {
                Login(request, response);
                return;
            }
            if (action == "install")
            {
                Install(request, response);
                return;
            }

            ActionHandler handler;
            bool known = actions.TryGetValue(action, out handler);
            if (!known && action != "logout")
                throw new RestFault("NGUnknownActionException", RestFault.CodeUnknownAction, "This server does not serve the action \"" + action + "\".");

            CheckSession(sid);
            if (action == "logout")
            {
                sessions.Remove(sid);
                return;
            }
            if (shopActions.Contains(action) && !store.IsShop)
                throw new RestFault("NGModuleNotConfiguredException", RestFault.CodeModuleNotConfigured, "The shop is not installed on this server.");
            handler(request, response);
        }

        #region session

        /// <summary>
        /// Only the system login is served, with the password given on the command line. The
        /// licence sent is the one in the data folder; without one an unsigned, empty permissions
        /// element is sent, which the client's licence check refuses.
        /// </summary>
        private void Login(XmlElement request, XmlElement response)
        {
            if (Text(request, "login") != LoginSystem || Text(request, "password") != systemPassword)
                throw new RestFault("NGIllegalCredentialsException", RestFault.CodeIllegalCredentials, "Illegal credentials.");

            string sessionUID = RandomHex(32);
            DateTime expires = DateTime.Now + SessionLifetime;
            sessions[sessionUID] = expires;

            Add(response, "sessionuid", sessionUID);
            Add(response, "user", UIDSystem);
            Add(response, "maingroup", UIDSystemGroup);
            Add(response, "expires", DateTimeToString(expires));
            Add(response, "servertime", DateTimeToString(DateTime.Now));
            Add(response, "version", ServerVersion);
            Add(response, "build", ServerBuild);
            Add(response, "isshop", store.IsShop ? "true" : "false");

            XmlElement permissions = store.LoadLicense(response.OwnerDocument);
            if (permissions == null)
            {
                permissions = response.OwnerDocument.CreateElement("permissions");
                permissions.SetAttribute("id", "");
                permissions.SetAttribute("signature", "");
            }
            response.AppendChild(permissions);
        }

        /// <summary>
        /// A session lasts SessionLifetime from its last use.
        /// </summary>
        private void CheckSession(string sid)
        {
            DateTime expires;
            if (string.IsNullOrEmpty(sid) || !sessions.TryGetValue(sid, out expires) || expires < DateTime.Now)
            {
                if (!string.IsNullOrEmpty(sid)) sessions.Remove(sid);
                throw new RestFault("NGNotLoggedInException", RestFault.CodeNotLoggedIn, "Not logged in.");
            }
            sessions[sid] = DateTime.Now + SessionLifetime;
        }

        /// <summary>
        /// Install needs no session, only the hashed system password. Only a forced shop install
        /// sets up the shop; the level is not read, as the client sends only none, rootonly or
        /// basicpages.
        /// </summary>
        private void Install(XmlElement request, XmlElement response)
        {
            if (Text(request, "systempassword") != "sha2:" + Sha256(systemPassword + Salt))
                throw new RestFault("NGIllegalCredentialsException", RestFault.CodeIllegalCredentials, "Illegal system password.");
            bool performed = store.Install(Text(request, "forceinstall") == "true", Text(request, "forceshopinstall") == "true");
            Add(response, "installperformed", performed ? "true" : "false");
        }

        /// <summary>
        /// The stand-in keeps no cache (every answer is read from the data folder), so there is
        /// nothing to clear.
        /// </summary>
        private void ClearCache(XmlElement request, XmlElement response)
        {
        }

        #endregion

        #region meta

        private void ReadMeta(XmlElement request, XmlElement response)
        {
            foreach (XmlElement id in Children(request, "id"))
            {
                XmlElement meta = Add(response, "meta", store.ReadMeta(id.InnerText, id.GetAttribute("default")));
                meta.SetAttribute("id", id.InnerText);
            }
        }

        private void WriteMeta(XmlElement request, XmlElement response)
        {
            foreach (XmlElement meta in Children(request, "meta"))
                store.WriteMeta(meta.GetAttribute("id"), meta.InnerText);
        }

        #endregion

        #region objects and files

        private void GetUIDs(XmlElement request, XmlElement response)
        {
            int offset = Number(request, "offset");
            int limit = Number(request, "limit");
            XmlElement objectUIDs = Add(response, "objectuids", "");
            foreach (XmlElement stored in store.ListObjects().Skip(offset).Take(limit > 0 ? limit : int.MaxValue))
            {
                XmlElement entry = Add(objectUIDs, "object", "");
                entry.SetAttribute("objectuid", stored.GetAttribute("objectuid"));
                entry.SetAttribute("changeuid", stored.GetAttribute("changeuid"));
                if (stored.GetAttribute("revisionuid") != "")
                    entry.SetAttribute("revisionuid", stored.GetAttribute("revisionuid"));
            }
        }

        private void BackupStoreObject(XmlElement request, XmlElement response)
        {
            store.StoreObject(RequiredChild(request, "object"));
        }

        private void BackupGetObject(XmlElement request, XmlElement response)
        {
            response.AppendChild(store.GetObject(response.OwnerDocument, Required(request, "objectuid"), Text(request, "revisionuid")));
        }

        private void BackupDeleteObject(XmlElement request, XmlElement response)
        {
            store.DeleteObject(Required(request, "objectuid"), Text(request, "revisionuid"));
        }

        private void BackupGetFileState(XmlElement request, XmlElement response)
        {
            long size;
            string path;
            string state = store.FileState(Required(request, "objectuid"), Required(request, "filename"), out size, out path);
            Add(response, "state", state);
            Add(response, "size", size.ToString(CultureInfo.InvariantCulture));
            Add(response, "path", path);
        }

        private void BackupPutFile(XmlElement request, XmlElement response)
        {
            RequireFile();
            store.PutObjectFile(Required(request, "objectuid"), form.FileName, Text(request, "stage"), form.FileData);
        }

        #endregion

        #region shop

        private void SaveRecord(string kind, XmlElement request, XmlElement response)
        {
            XmlElement record = RequiredChild(request, kind);
            string objectUID;
            string changeUID;
            store.SaveRecord(kind, record, record.GetAttribute("keepchangeuid") == "true", out objectUID, out changeUID);
            Add(response, "objectuid", objectUID);
            Add(response, "changeuid", changeUID);
        }

        /// <summary>
        /// By object UID when one is sent, otherwise the next record after previouschangeuid; none
        /// left answers NGNotFoundException, which ends the backup's copy loop.
        /// </summary>
        private void LoadRecord(string kind, XmlElement request, XmlElement response)
        {
            string objectUID = Text(request, "objectuid");
            XmlElement record = objectUID != ""
                ? store.LoadRecord(response.OwnerDocument, kind, objectUID)
                : NextRecord(kind, request, response);
            response.AppendChild(record);
        }

        private void SaveBill(XmlElement request, XmlElement response)
        {
            store.SaveBill(RequiredChild(request, "bill"));
        }

        private void PutBillFile(XmlElement request, XmlElement response)
        {
            RequireFile();
            store.PutBillFile(Number(request, "id"), Text(request, "stage"), form.FileData);
        }

        private void LoadBill(XmlElement request, XmlElement response)
        {
            XmlElement bill;
            if (Text(request, "billid") != "")
            {
                bill = store.FindBill(Number(request, "billid"));
                if (bill == null) throw RestFault.NotFound(Text(request, "billid"), null);
            }
            else
            {
                bill = First(store.BillsAfter(Number(request, "previousbillid")));
            }
            response.AppendChild(response.OwnerDocument.ImportNode(bill, true));
        }

        #endregion

        #region helpers

        private static XmlElement First(List<XmlElement> records)
        {
            if (records.Count == 0) throw RestFault.NotFound("", null);
            return records[0];
        }

        /// <summary>
        /// The record of the folder kind next after the request's previouschangeuid, imported into
        /// the response's document; none left answers NGNotFoundException.
        /// </summary>
        private XmlElement NextRecord(string folderKind, XmlElement request, XmlElement response)
        {
            return (XmlElement)response.OwnerDocument.ImportNode(First(store.RecordsAfter(folderKind, Text(request, "previouschangeuid"))), true);
        }

        private void RequireFile()
        {
            if (form.FileData == null)
                throw new RestFault("NGMissingPostException", RestFault.CodeMissingPost, "No file part sent.");
        }

        private static IEnumerable<XmlElement> Children(XmlElement parent, string name)
        {
            return parent.ChildNodes.OfType<XmlElement>().Where(e => e.Name == name);
        }

        private static string Text(XmlElement parent, string name)
        {
            XmlElement child = Children(parent, name).FirstOrDefault();
            return child == null ? "" : child.InnerText;
        }

        private static string Required(XmlElement parent, string name)
        {
            string value = Text(parent, name);
            if (value == "")
                throw new RestFault("NGMissingPostException", RestFault.CodeMissingPost, "Missing " + name + ".");
            return value;
        }

        private static XmlElement RequiredChild(XmlElement parent, string name)
        {
            XmlElement child = Children(parent, name).FirstOrDefault();
            if (child == null)
                throw new RestFault("NGMissingPostException", RestFault.CodeMissingPost, "No " + name + " sent.");
            return child;
        }

        private static int Number(XmlElement parent, string name)
        {
            int value;
            return int.TryParse(Text(parent, name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        private static XmlElement Add(XmlElement parent, string name, string value)
        {
            XmlElement element = parent.OwnerDocument.CreateElement(name);
            if (value != "") element.InnerText = value;
            parent.AppendChild(element);
            return element;
        }

        private static XmlElement Add(XmlElement parent, string name, int value)
        {
            return Add(parent, name, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The client's NG.DateTimeToString form, which its NG.StringToDateTime reads back.
        /// </summary>
        private static string DateTimeToString(DateTime value)
        {
            return value.ToString(@"yyyy-MM-ddTHH\:mm\:sszzz", CultureInfo.InvariantCulture);
        }

        private static string Sha256(string input)
        {
            return Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(input)));
        }

        private static string RandomHex(int length)
        {
            return Convert.ToHexStringLower(RandomNumberGenerator.GetBytes(length / 2));
        }

        #endregion
    }
}
