/*
 * Holds an order's billing customer; it is written to and read from XML, compared and copied.
 * ToXml here creates its own "customer" element under the parent it is given, while ParseXml
 * receives that customer element itself, so callers pass the parent when writing and the child
 * when reading. The account link is the "uid" attribute, and every other field is a child element.
 * Clear, both XML methods, IsEqual and CloneTo each list the same ten fields, so a new field has
 * to be added to all of them.
 */
using System.ComponentModel;
using System.Xml;

namespace ZalvaRo
{
    // ---------------------------------------------------------------------
    //	NGShopOrderCustomer
    // ---------------------------------------------------------------------
    /// <summary>
    /// Billing customer of an order, written as a "customer" element: the account's UID as "uid"
    /// attribute (empty for a guest order), then email and address with the names NGShopCustomer
    /// uses.
    /// </summary>
    public class NGShopOrderCustomer : INotifyPropertyChanged
    {
        // Basic XML nodes
        internal const string NodeCustomer = "customer";
        /// <summary>
        /// The attribute is called "uid" here, not "objectuid" as on the account's element,
        /// although both end up in a property named ObjectUID.
        /// </summary>
        private const string NodeUID = "uid";
        private const string NodeEmail = "email";
        private const string NodeSalutation = "salutation";
        private const string NodeFirstName = "firstname";
        private const string NodeLastName = "lastname";
        private const string NodeCompany = "company";
        private const string NodeAddress1 = "address1";
        private const string NodeZip = "zip";
        private const string NodeCity = "city";
        private const string NodeCountry = "country";

        // Properties
        private string objectUID;
        public string ObjectUID { get { return objectUID; } set { if (objectUID != value) { objectUID = value; OnPropertyChanged("ObjectUID"); } } }

        private string email;
        public string Email { get { return email; } set { if (email != value) { email = value; OnPropertyChanged("Email"); } } }

        private string salutation;
        public string Salutation { get { return salutation; } set { if (salutation != value) { salutation = value; OnPropertyChanged("Salutation"); } } }

        private string firstName;
        public string FirstName { get { return firstName; } set { if (firstName != value) { firstName = value; OnPropertyChanged("FirstName"); } } }

        private string lastName;
        public string LastName { get { return lastName; } set { if (lastName != value) { lastName = value; OnPropertyChanged("LastName"); } } }

        private string company;
        public string Company { get { return company; } set { if (company != value) { company = value; OnPropertyChanged("Company"); } } }

        private string address1;
        public string Address1 { get { return address1; } set { if (address1 != value) { address1 = value; OnPropertyChanged("Address1"); } } }

        private string zip;
        public string Zip { get { return zip; } set { if (zip != value) { zip = value; OnPropertyChanged("Zip"); } } }

        private string city;
        public string City { get { return city; } set { if (city != value) { city = value; OnPropertyChanged("City"); } } }

        private string country;
        public string Country { get { return country; } set { if (country != value) { country = value; OnPropertyChanged("Country"); } } }

        // notify property changed
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // The check skips raising the event while no handler is attached, since invoking a
            // null delegate would throw.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        // Methods
        public void Clear()
        {
            // Assigning through the properties raises PropertyChanged for each value that changes.
            // The constructor relies on Clear to replace the initial nulls with "".
            ObjectUID = "";
            Email = "";
            Salutation = "";
            FirstName = "";
            LastName = "";
            Company = "";
            Address1 = "";
            Zip = "";
            City = "";
            Country = "";
        }

        // Constructor
        public NGShopOrderCustomer()
        {
            Clear();
        }

        public void ToXml(XmlElement parentNode)
        {
            // Main node
            XmlElement nodeCustomer = NGRest.AddElement(parentNode, NodeCustomer);

            // Written as an attribute of the new element. ParseXml sets ObjectUID from it only
            // when HasAttribute finds it, and otherwise keeps the "" left by Clear.
            NGRest.AddAttribute(nodeCustomer, NodeUID, ObjectUID);

            NGRest.AddElement(nodeCustomer, NodeEmail, Email);
            NGRest.AddElement(nodeCustomer, NodeSalutation, Salutation);
            NGRest.AddElement(nodeCustomer, NodeFirstName, FirstName);
            NGRest.AddElement(nodeCustomer, NodeLastName, LastName);
            NGRest.AddElement(nodeCustomer, NodeCompany, Company);
            NGRest.AddElement(nodeCustomer, NodeAddress1, Address1);
            NGRest.AddElement(nodeCustomer, NodeZip, Zip);
            NGRest.AddElement(nodeCustomer, NodeCity, City);
            NGRest.AddElement(nodeCustomer, NodeCountry, Country);
        }

        public void ParseXml(XmlElement rootNode)
        {
            // Clears first, so a child missing from rootNode leaves its default.
            Clear();
            if (rootNode.HasAttribute(NodeUID)) ObjectUID = rootNode.GetAttribute(NodeUID);

            foreach (XmlNode childNode in rootNode.ChildNodes)
            {
                XmlElement node = childNode as XmlElement;
                // Non-element children such as text or comments are skipped. Each child is tested
                // against every name; when a name repeats, the last element read wins.
                if (node == null) continue;

                if (node.Name == NodeEmail) Email = node.InnerText;
                if (node.Name == NodeSalutation) Salutation = node.InnerText;
                if (node.Name == NodeFirstName) FirstName = node.InnerText;
                if (node.Name == NodeLastName) LastName = node.InnerText;
                if (node.Name == NodeCompany) Company = node.InnerText;
                if (node.Name == NodeAddress1) Address1 = node.InnerText;
                if (node.Name == NodeZip) Zip = node.InnerText;
                if (node.Name == NodeCity) City = node.InnerText;
                if (node.Name == NodeCountry) Country = node.InnerText;
            }
        }

        // Clone
        public bool IsEqual(NGShopOrderCustomer other)
        {
            // A null argument counts as not equal instead of throwing.
            if (other == null) return false;
            // Strings are compared with ==, which is ordinal and case-sensitive, so "Berlin" and
            // "berlin" count as different.
            if (other.ObjectUID != ObjectUID) return false;
            if (other.Email != Email) return false;
            if (other.Salutation != Salutation) return false;
            if (other.FirstName != FirstName) return false;
            if (other.LastName != LastName) return false;
            if (other.Company != Company) return false;
            if (other.Address1 != Address1) return false;
            if (other.Zip != Zip) return false;
            if (other.City != City) return false;
            if (other.Country != Country) return false;

            return true;
        }

        public void CloneTo(NGShopOrderCustomer other)
        {
            // other must not be null. Each value goes through other's setters, so its subscribers
            // hear only about fields that differ. Afterwards other.IsEqual(this) is true.
            other.ObjectUID = ObjectUID;
            other.Email = Email;
            other.Salutation = Salutation;
            other.FirstName = FirstName;
            other.LastName = LastName;
            other.Company = Company;
            other.Address1 = Address1;
            other.Zip = Zip;
            other.City = City;
            other.Country = Country;
        }

        public NGShopOrderCustomer Clone()
        {
            // The new instance is already cleared by its constructor; CloneTo then overwrites
            // every field. Strings are immutable, so sharing them does not link the two objects.
            NGShopOrderCustomer result = new NGShopOrderCustomer();

            CloneTo(result);

            return result;
        }
    }
}
