/*
 * Logs in to the server and reads back the session, user, server time and license data. Login
 * stores the credentials and calls RestCall, SaveRequest writes them into the request, and
 * LoadResponse parses the reply in two passes. The first pass collects session fields, server
 * time, version and build and enforces the version check. The second validates license
 * permissions, and LoadAppPermissions relies on serverTime from the first pass to drop expired
 * entries. It then checks a SHA-256 signature over the license fields and requires a positive
 * master or core permission.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace ZalvaRo
{
    public class NGRestLogin : NGRest
    {
        /// <summary>
        /// Appended to the signed text after the customer fields, so changing it changes every
        /// computed signature.
        /// </summary>
        private const String SaltServer = "SERVER_SALT_PLACEHOLDER";
        private const string CompatibleVersion = "8.0";
        private const string MinimalBuild = "1000";

        protected const string ActionLogin = "login";
        protected const string NodeLogin = "login";
        protected const string NodePassword = "password";
        protected const string NodeSessionUID = "sessionuid";
        protected const string NodeUser = "user";
        protected const string NodeMainGroup = "maingroup";
        protected const string NodeCaptureSession = "capturesession";
        protected const string NodeExpires = "expires";

        protected const string NodePermissions = "permissions";
        protected const string NodePermission = "permission";
        protected const string NodeId = "id";
        protected const string NodeServerTime = "servertime";
        protected const string NodeSignature = "signature";
        protected const string NodeCustomerName = "customername";
        protected const string NodeCustomerEmail = "customeremail";
        protected const string NodeVersion = "version";
        protected const string NodeBuild = "build";
        protected const string NodeCustomerId = "customerid";

        protected const string PermissionCore = "core";
        protected const string PermissionMaster = "master";
        protected const string PermissionShop = "shop";
        protected const string NodeProduct = "product";
        protected const string NodeIsShop = "isshop";
        protected const string Unknown = "(unknown)";

        private string login = "";
        private string password = "";
        private string sessionUID = "";
        private string userUID = "";
        private string mainGroupUID = "";
        private bool isShop;
        private string installationId = "";
        private string customerName = "";
        private string customerEmail = "";
        private string customerId = "";
        private string product = "";
        private DateTime expires;
        private bool captureSession;
        /// <summary>
        /// Replaced by a new dictionary each time permissions are parsed, so entries from an
        /// earlier login are not kept.
        /// </summary>
        private Dictionary<string, int> appPermissions = new Dictionary<string, int>();

        /// <summary>
        /// Set in the first response pass and used in the second pass to filter expired
        /// permissions.
        /// </summary>
        private DateTime serverTime;

        public Dictionary<string, int> AppPermissions
        {
            get
            {
                return appPermissions;
            }
        }

        public string UserUID
        {
            get
            {
                return this.userUID;
            }
        }

        public DateTime ServerTime
        {
            get
            {
                return this.serverTime;
            }
        }

        public string InstallationId
        {
            get
            {
                return this.installationId;
            }
        }

        public string CustomerName
        {
            get
            {
                return this.customerName;
            }
        }

        public string CustomerEmail
        {
            get
            {
                return this.customerEmail;
            }
        }

        public string CustomerId
        {
            get
            {
                return this.customerId;
            }
        }

        public bool IsShop
        {
            get
            {
                // True only if the server flagged a shop and a shop permission above zero survived
                // the expiry filter.
                return this.isShop && appPermissions.ContainsKey(PermissionShop) && appPermissions[PermissionShop] > 0;
            }
        }

        public string MainGroupUID
        {
            get
            {
                return this.mainGroupUID;
            }
        }

        public DateTime Expires
        {
            get
            {
                return this.expires;
            }
        }

        protected override bool SaveRequest()
        {
            AddElement(RequestDocument.DocumentElement, NodeLogin, this.login);
            AddElement(RequestDocument.DocumentElement, NodePassword, this.password);
            // The bool overload of AddElement writes the capture flag; its text form is decided by
            // that helper.
            AddElement(RequestDocument.DocumentElement, NodeCaptureSession, this.captureSession);
            return true;
        }

        protected override void LoadResponse()
        {
            // Unknown stays if the reply has no version or build element, and the check below
            // treats that as incompatible.
            string version = Unknown;
            string build = Unknown;

            // Each child is tested against every name, so if a name repeats the last value wins.
            foreach (XmlElement childNode in ResponseDocument.DocumentElement.ChildNodes)
            {
                if (childNode.Name == NodeSessionUID)
                    sessionUID = childNode.InnerText;

                if (childNode.Name == NodeUser)
                    userUID = childNode.InnerText;

                if (childNode.Name == NodeExpires)
                    expires = NG.StringToDateTime(childNode.InnerText);

                if (childNode.Name == NodeMainGroup)
                    mainGroupUID = childNode.InnerText;

                if (childNode.Name == NodeServerTime)
                    serverTime = NG.StringToDateTime(childNode.InnerText);

                if (childNode.Name == NodeVersion)
                    version = childNode.InnerText;

                if (childNode.Name == NodeBuild)
                    build = childNode.InnerText;

                if (childNode.Name == NodeIsShop)
                    isShop = NG.StringToBool(childNode.InnerText);
            }

            // The version must equal CompatibleVersion exactly, but the build is compared as a
            // string. MinimalBuild.CompareTo("1200") is negative, so build 1200 passes, while
            // "0999" sorts after "1000" and throws.
            if (version == Unknown || version != CompatibleVersion || build == Unknown || MinimalBuild.CompareTo(build) > 0)
                throw new NGRestServerVersionException(String.Format("Incompatible server version. Please update. Required Version is {0} Build {1}. Installed Version is {2} Build {3}", CompatibleVersion, MinimalBuild, version, build));

            // A separate pass ensures serverTime is known before license expiry is checked,
            // whatever order the elements arrive in.
            foreach (XmlElement childNode in ResponseDocument.DocumentElement.ChildNodes)
            {
                if (childNode.Name == NodePermissions)
                    LoadAppPermissions(childNode);
            }
        }

        private void LoadAppPermissions(XmlElement permissionsNode)
        {
            appPermissions = new Dictionary<string, int>();

            // The signature and id attributes are required: Attributes returns null for a missing
            // one, and .Value then throws NullReferenceException.
            string signature = permissionsNode.Attributes[NodeSignature].Value;
            installationId = permissionsNode.Attributes[NodeId].Value;

            // When absent, these optional customer fields keep their previous values (initially
            // empty), and those values still go into the signed text.
            if (permissionsNode.HasAttribute(NodeCustomerName))
                customerName = permissionsNode.Attributes[NodeCustomerName].Value;

            if (permissionsNode.HasAttribute(NodeCustomerEmail))
                customerEmail = permissionsNode.Attributes[NodeCustomerEmail].Value;

            if (permissionsNode.HasAttribute(NodeCustomerId))
                customerId = permissionsNode.Attributes[NodeCustomerId].Value;

            if (permissionsNode.HasAttribute(NodeProduct))
                product = permissionsNode.Attributes[NodeProduct].Value;

            // The signed text is installation id, product, customer name, email and id, then the
            // salt, then each permission's id, value and any expiry, all joined with no
            // separators.
            StringBuilder permissionsText = new StringBuilder();

            permissionsText.Append(InstallationId);
            permissionsText.Append(product);
            permissionsText.Append(CustomerName);
            permissionsText.Append(CustomerEmail);
            permissionsText.Append(customerId);
            permissionsText.Append(SaltServer);

            foreach (XmlElement permissionNode in permissionsNode.ChildNodes)
            {
                permissionsText.Append(permissionNode.Attributes[NodeId].Value);
                permissionsText.Append(permissionNode.InnerText);

                // Expiry must be in yyyy-MM-dd form or ParseExact throws FormatException. It
                // parses to midnight, so a permission expiring on the server's current day is
                // already dropped. An expired permission stays in the signed text but is left out
                // of appPermissions.
                if (permissionNode.HasAttribute(NodeExpires))
                {
                    permissionsText.Append(permissionNode.Attributes[NodeExpires].Value);
                    DateTime licenseExpires = DateTime.ParseExact(permissionNode.Attributes[NodeExpires].Value, "yyyy-MM-dd", null);

                    if (serverTime > licenseExpires)
                        continue;
                }

                // Add throws ArgumentException if a permission id appears twice.
                appPermissions.Add(permissionNode.Attributes[NodeId].Value, NG.StringToInt(permissionNode.InnerText));
            }

            // Compared as strings with the NG.SHA256 result, so any changed, reordered or extra
            // attribute or permission makes the check fail.
            if (NG.SHA256(permissionsText.ToString()) != signature)
                throw new NGRestLicenseInvalidException("License signature is invalid.");

            // Passes if master is above zero; otherwise core must be above zero. Master 0 with
            // core 1 passes, while both missing throws.
            if (!appPermissions.ContainsKey(PermissionMaster) || appPermissions[PermissionMaster] <= 0)
            {
                if (!appPermissions.ContainsKey(PermissionCore) || appPermissions[PermissionCore] <= 0)
                    throw new NGRestLicenseInvalidException("Core license has expired.");
            }
        }

        protected override string GetAction()
        {
            return ActionLogin;
        }

        public string Login(string login, string password, bool captureSession)
        {
            // Stored before RestCall because SaveRequest reads them.
            this.login = login;
            this.password = password;
            this.captureSession = captureSession;

            RestCall();

            // Stays at its previous value, initially empty, if the reply had no sessionuid
            // element.
            return this.sessionUID;
        }
    }
}
