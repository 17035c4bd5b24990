/*
 * Holds an order's delivery address; it is written to and read from XML, compared and copied.
 * ToXml appends a new "shippingaddress" element under the parent it is given and writes the eight
 * address fields as child elements. ParseXml receives that element itself, clears, and reads the
 * same names back. There is no UID or attribute, so the address is tied to its order only by where
 * it sits in the order's XML. Clear, both XML methods, IsEqual and CloneTo each list the same
 * eight fields and must be kept in step.
 */
using System.ComponentModel;
using System.Xml;

namespace ZalvaRo
{
    // ---------------------------------------------------------------------
    //	NGShopOrderShippingAddress
    // ---------------------------------------------------------------------
    /// <summary>
    /// Delivery address of an order, written as a "shippingaddress" element; its children carry
    /// the same names as the customer's address (NGShopCustomer).
    /// </summary>
    public class NGShopOrderShippingAddress : INotifyPropertyChanged
    {
        // Basic XML nodes
        internal const string NodeShippingAddress = "shippingaddress";
        /// <summary>
        /// These child names are the same as those of the order customer's address fields, so both
        /// elements use one address layout.
        /// </summary>
        private const string NodeSalutation = "salutation";
        private const string NodeFirstName = "firstname";
        private const string NodeLastName = "lastname";
        private const string NodeCompany = "company";
        private const string NodeAddress1 = "address1";
        private const string NodeZip = "zip";
        private const string NodeCity = "city";
        private const string NodeCountry = "country";

        // Properties
        private string salutation;
        /// <summary>
        /// Every setter raises PropertyChanged only when the value really changes, so assigning an
        /// equal value causes no notification.
        /// </summary>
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
            // Goes through the setters, so subscribers are told about each field that changes to
            // "". The constructor uses this to replace the initial nulls.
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
        public NGShopOrderShippingAddress()
        {
            Clear();
        }

        public void ToXml(XmlElement parentNode)
        {
            // Main node
            XmlElement nodeShippingAddress = NGRest.AddElement(parentNode, NodeShippingAddress);

            // The children are written in a fixed order, but ParseXml matches them by name, so
            // their order does not matter when reading.
            NGRest.AddElement(nodeShippingAddress, NodeSalutation, Salutation);
            NGRest.AddElement(nodeShippingAddress, NodeFirstName, FirstName);
            NGRest.AddElement(nodeShippingAddress, NodeLastName, LastName);
            NGRest.AddElement(nodeShippingAddress, NodeCompany, Company);
            NGRest.AddElement(nodeShippingAddress, NodeAddress1, Address1);
            NGRest.AddElement(nodeShippingAddress, NodeZip, Zip);
            NGRest.AddElement(nodeShippingAddress, NodeCity, City);
            NGRest.AddElement(nodeShippingAddress, NodeCountry, Country);
        }

        public void ParseXml(XmlElement rootNode)
        {
            // Clears first, so a child missing from rootNode leaves its default.
            Clear();

            // Attributes on rootNode are ignored. Only direct element children are read; other
            // nodes are skipped, and a later duplicate name overrides an earlier one.
            foreach (XmlNode childNode in rootNode.ChildNodes)
            {
                XmlElement node = childNode as XmlElement;
                if (node == null) continue;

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
        public bool IsEqual(NGShopOrderShippingAddress other)
        {
            // A null argument is simply not equal. The fields are then compared with ordinal,
            // case-sensitive ==, so "Main St" and "main st" differ.
            if (other == null) return false;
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

        public void CloneTo(NGShopOrderShippingAddress other)
        {
            // other must not be null. Its setters fire PropertyChanged only for fields whose
            // values differ, and afterwards other.IsEqual(this) is true.
            other.Salutation = Salutation;
            other.FirstName = FirstName;
            other.LastName = LastName;
            other.Company = Company;
            other.Address1 = Address1;
            other.Zip = Zip;
            other.City = City;
            other.Country = Country;
        }

        public NGShopOrderShippingAddress Clone()
        {
            // Starts from a cleared instance and takes every field through CloneTo; sharing the
            // immutable strings does not link the two objects.
            NGShopOrderShippingAddress result = new NGShopOrderShippingAddress();

            CloneTo(result);

            return result;
        }
    }
}
