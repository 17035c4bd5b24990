/*
 * Reads and writes a license as an XML document. The root element holds one child element per
 * permission, plus product and customer attributes, and a SHA-256 hash of those values followed by
 * a salt given at construction. SaveToDocument and LoadFromDocument build the hashed text in the
 * same order: permissions in enumeration order, then product name, product, serial, customer name,
 * email, customer id, issue date and salt. A change to that order in one method must be repeated
 * in the other, or saved files no longer verify. Loading first resets all state, then fills it
 * again, and clears it again before throwing on a hash mismatch or an unexpected product.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml.Linq;
using System;
using System.IO;
using System.Security.Cryptography;

namespace ZalvaRo.AppPermissions
{
    public class NGAppPermissionFile
    {
        const string NodePermissions = "permissions";
        const string NodePermission = "permission";
        const string NodeId = "id";
        const string NodeExpire = "expire";
        const string NodeSignature = "signature";
        const string NodeCustomerName = "customername";
        const string NodeCustomerEMail = "customeremail";
        const string NodeCustomerId = "customerid";
        const string NodeProductName = "productname";
        const string NodeProduct = "product";
        const string NodeProductSerial = "productserial";
        const string NodeIssueDate = "issuedate";

        public const string ExtensionLic = ".nglic";


        /// <summary>
        /// Appended last to the hashed text on both save and load, so a file verifies only with the
        /// salt it was saved with.
        /// </summary>
        private string salt; 

        public string CustomerName { get; set; }
        public string CustomerEmail { get; set; }
        public string CustomerId { get; set; }
        public string ProductName { get; set; }
        public string Product { get; set; }
        public string ProductSerial { get; set; }
        public DateTime IssueDate { get; set; }
        public string Signature { get; set; }

        /// <summary>
        /// Returns the expiry of the last expiring permission in dictionary enumeration order, or
        /// MinValue if none expires. For example, entries (a, no expiry) followed by (b, date D)
        /// give D.
        /// </summary>
        public DateTime Expire
        {
            get
            {
                DateTime result = DateTime.MinValue;
                foreach (NGAppPermission value in Permissions.Values)
                {
                    if (value.DoesExpire==true)
                    {
                        result = value.Expire;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Keyed by permission id. The enumeration order decides both the order of the XML elements
        /// and the order of the hashed text.
        /// </summary>
        public Dictionary<string, NGAppPermission> Permissions { get; private set; }

        /// <summary>
        /// Reset clears Permissions, so the dictionary must exist before Reset is called.
        /// </summary>
        public NGAppPermissionFile(string salt)
        {
            Permissions = new Dictionary<string, NGAppPermission>();
            this.salt = salt;
            Reset();
        }

        /// <summary>
        /// Signature is not cleared here and keeps the value from the last save or load.
        /// </summary>
        public void Reset()
        {
            Permissions.Clear();
            CustomerName = "";
            CustomerEmail = "";
            CustomerId = "";
            ProductName = "";
            ProductSerial = "";
            Product = "";
            IssueDate = DateTime.MinValue;
        }

        public void SaveToDocument(XDocument document)
        {
            // The new element becomes Root, and every line below writes into it. If the document
            // already has a root element, this Add throws.
            document.Add(new XElement(NodePermissions));
            
            StringBuilder signBuilder = new StringBuilder();
            foreach (var item in Permissions)
            {
                string id = item.Key;
                string value = item.Value.Value.ToString();
                string expire = NGAppPermission.DateToString(item.Value.Expire);
                
                XElement node = new XElement(NodePermission, value);
                node.Add(new XAttribute(NodeId, id));
                // A permission with no expiry gets no expire attribute and contributes empty
                // expiry text to the hash, which matches the load path.
                if (expire != "")
                {
                    node.Add(new XAttribute(NodeExpire, expire));
                }
                
                document.Root.Add(node);

                // Id, value text and expiry text are joined without separators. For example, core
                // with value 2 and no expiry adds "core2".
                signBuilder.Append(id);
                signBuilder.Append(value);
                signBuilder.Append(expire);
            }

            document.Root.Add(new XAttribute(NodeProductName, ProductName));
            signBuilder.Append(ProductName);

            document.Root.Add(new XAttribute(NodeProduct, Product));
            signBuilder.Append(Product);

            document.Root.Add(new XAttribute(NodeProductSerial, ProductSerial));
            signBuilder.Append(ProductSerial);

            document.Root.Add(new XAttribute(NodeCustomerName, CustomerName));
            signBuilder.Append(CustomerName);
            
            document.Root.Add(new XAttribute(NodeCustomerEMail, CustomerEmail));
            signBuilder.Append(CustomerEmail);

            document.Root.Add(new XAttribute(NodeCustomerId, CustomerId));
            signBuilder.Append(CustomerId);

            // An unset IssueDate (MinValue) is written and hashed as empty text.
            string issueDate = NGAppPermission.DateToString(IssueDate);

            document.Root.Add(new XAttribute(NodeIssueDate, issueDate));
            signBuilder.Append(issueDate);

            signBuilder.Append(salt);
            
            // Signature is set as a side effect, and callers read it afterwards, for example to
            // name stored files.
            Signature = SHA256(signBuilder.ToString());

            document.Root.Add(new XAttribute(NodeSignature, Signature));
            

        }

        public void LoadFromDocument(XDocument document)
        {


            // Clears the previous contents so that permissions from an earlier load do not remain.
            Reset();

            StringBuilder signBuilder = new StringBuilder();

            foreach (var item in document.Root.Descendants(NodePermission))
            {
                string id = item.Attribute(NodeId).Value;
                // The raw text is hashed rather than the parsed number, so the hash covers exactly
                // what the file holds.
                string value = item.Value;


                string expire = "";
                DateTime expireDate = DateTime.MinValue;
                if (item.Attribute(NodeExpire)!=null)
                {
                    expire = item.Attribute(NodeExpire).Value;
                    expireDate = NGAppPermission.StringToDate(expire);
                }

                // int.Parse throws on text that is not a number, which leaves the permissions
                // already read in this load in place.
                int valueNumber = int.Parse(value);

                // Assigning through the indexer means a repeated id replaces the earlier entry,
                // yet both entries are appended to the hashed text.
                Permissions[id] = new NGAppPermission(valueNumber, expireDate);
                
                
                
                signBuilder.Append(id);
                signBuilder.Append(value);
                signBuilder.Append(expire);
                
            }

            // These root attributes are required, because .Value is read from the attribute
            // without a null check.
            ProductName = document.Root.Attribute(NodeProductName).Value;
            signBuilder.Append(ProductName);

            // The product attribute is optional. When it is absent, Product stays empty from
            // Reset, adds nothing to the hash, and the product check below then rejects the file.
            if (document.Root.Attribute(NodeProduct)!=null)
            {
                Product = document.Root.Attribute(NodeProduct).Value;
                signBuilder.Append(Product);
            }


            ProductSerial = document.Root.Attribute(NodeProductSerial).Value;
            signBuilder.Append(ProductSerial);

            CustomerName = document.Root.Attribute(NodeCustomerName).Value;
            signBuilder.Append(CustomerName);

            CustomerEmail = document.Root.Attribute(NodeCustomerEMail).Value;
            signBuilder.Append(CustomerEmail);

            CustomerId = document.Root.Attribute(NodeCustomerId).Value;
            signBuilder.Append(CustomerId);

            // The raw attribute text is hashed, while IssueDate gets the parsed value, which is
            // MinValue if the text does not parse.
            string issueDate = document.Root.Attribute(NodeIssueDate).Value;
            IssueDate = NGAppPermission.StringToDate(issueDate);
            signBuilder.Append(issueDate);

            signBuilder.Append(salt);

            string signatureComparer = SHA256(signBuilder.ToString());
            
            Signature = document.Root.Attribute(NodeSignature).Value;
            // The comparison is case-sensitive, and it matches because SHA256 below always returns
            // lower-case hex.
            if(signatureComparer != Signature)
            {
                Reset();
                throw new InvalidSignatureException();
            }

            // Only one fixed product string is accepted. This check runs after the signature
            // check, so a product value changed after signing fails as an invalid signature first.
            if(Product != "RALTAVIK Pro 8")
            {
                Reset();
                throw new IncompatibleProductExcpetion();
            }            
        }


        public void SaveToFile(string filename)
        {
            XDocument document = new XDocument();
            SaveToDocument(document);
            document.Save(filename);
        }

        public void LoadFromFile(string filename)
        {
            XDocument document = XDocument.Load(filename);
            LoadFromDocument(document);
        }

        /// <summary>
        /// Creates an instance with the given salt and loads the file, passing on any parse or
        /// validation exception.
        /// </summary>
        public static NGAppPermissionFile FromFile(string filename,string salt)
        {
            NGAppPermissionFile file = new NGAppPermissionFile(salt);
            file.LoadFromFile(filename);
            return file;
        }

        /// <summary>
        /// Hashes the UTF-8 bytes of the input and returns 64 lower-case hex characters. "X2"
        /// produces upper-case pairs, which are lowered at the end.
        /// </summary>
        public static string SHA256(string input)
        {
            SHA256 sha = System.Security.Cryptography.SHA256.Create();
            byte[] hashValue;
            byte[] message = UTF8Encoding.UTF8.GetBytes(input);

            hashValue = sha.ComputeHash(message);
            StringBuilder sb = new StringBuilder();
            for(int i=0;i<hashValue.Length;i++)
            {
                sb.Append(hashValue[i].ToString("X2"));
            }
            return sb.ToString().ToLowerInvariant();
        }

    }
}
