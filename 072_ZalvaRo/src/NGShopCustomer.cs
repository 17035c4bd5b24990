/*
 * Holds one shop customer account and turns it into XML and back. Each property setter raises
 * PropertyChanged only when the new value differs from the old one. Writing runs ToString →
 * ToXmlDocument → ToXml, which fills a root "customer" element: the two UIDs become attributes,
 * the other fields become child elements, and a customfields block is added when the dictionary
 * has entries. Reading runs ParseString → ParseXml, which clears all state and then reads the same
 * names back. Both directions use the Node constants, so renaming one changes the written and the
 * read format together.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml;

namespace ZalvaRo
{
	/// <summary>
	/// Shop customer account as sent by the shop.*customer calls, under a "customer" element with
	/// the UIDs as attributes. ToString gives the XML document that ParseString reads back (used by
	/// the file backup).
	/// </summary>
	public class NGShopCustomer : INotifyPropertyChanged
	{
		/// <summary>
		/// Internal, so it can be reached elsewhere in the assembly. Here ToXmlDocument uses it as
		/// the document root; ParseXml does not check the root's name.
		/// </summary>
		internal const string NodeCustomer = "customer";

		/// <summary>
		/// objectuid is used in two places: as an attribute on the customer element, and on each
		/// customfield element, where it holds the dictionary key.
		/// </summary>
		private const string NodeObjectUID = "objectuid";
		private const string NodeChangeUID = "changeuid";
		private const string NodeEmail = "email";
		private const string NodePassword = "password";
		private const string NodeSalutation = "salutation";
		private const string NodeFirstName = "firstname";
		private const string NodeLastName = "lastname";
		private const string NodeCompany = "company";
		private const string NodeAddress1 = "address1";
		private const string NodeZip = "zip";
		private const string NodeCity = "city";
		private const string NodeCountry = "country";
		private const string NodeRating = "rating";
		private const string NodeCreatedBy = "createdby";
		private const string NodeCustomFields = "customfields";
		private const string NodeCustomField = "customfield";

		private string objectUID;
		public string ObjectUID { get { return objectUID; } set { if (objectUID != value) { objectUID = value; OnPropertyChanged("ObjectUID"); } } }

		private string changeUID;
		public string ChangeUID { get { return changeUID; } set { if (changeUID != value) { changeUID = value; OnPropertyChanged("ChangeUID"); } } }

		private string email;
		public string Email { get { return email; } set { if (email != value) { email = value; OnPropertyChanged("Email"); } } }

		private string password;
		public string Password { get { return password; } set { if (password != value) { password = value; OnPropertyChanged("Password"); } } }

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

		/// <summary>
		/// Two-letter country code, e.g. "DE".
		/// </summary>
		private string country;
		public string Country { get { return country; } set { if (country != value) { country = value; OnPropertyChanged("Country"); } } }

		/// <summary>
		/// The only non-string value. Clear resets it to 0, ToXml passes it as an int, and ParseXml
		/// converts the text back through NG.StringToInt.
		/// </summary>
		private int rating;
		public int Rating { get { return rating; } set { if (rating != value) { rating = value; OnPropertyChanged("Rating"); } } }

		private string createdBy;
		public string CreatedBy { get { return createdBy; } set { if (createdBy != value) { createdBy = value; OnPropertyChanged("CreatedBy"); } } }

		/// <summary>
		/// Values of the shop's customer fields, keyed by the ObjectUID of their NGCustomField.
		/// </summary>
		public Dictionary<string, string> CustomFields { get; private set; }

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propertyName)
		{
			// PropertyChanged is null while nobody subscribes, and invoking a null delegate would
			// throw.
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		public NGShopCustomer()
		{
			// The dictionary must exist before Clear runs, because Clear calls
			// CustomFields.Clear(). It is created only here and later only emptied, so a reference
			// taken from CustomFields stays the same object for the life of the customer.
			CustomFields = new Dictionary<string, string>();
			// The string fields start as null; Clear sets each of them to "".
			Clear();
		}

		/// <summary>
		/// Each assignment goes through its property, so subscribers get one PropertyChanged for
		/// each value that actually changes. Properties that are already "" or 0 raise nothing.
		/// </summary>
		public void Clear()
		{
			ObjectUID = "";
			ChangeUID = "";
			Email = "";
			Password = "";
			Salutation = "";
			FirstName = "";
			LastName = "";
			Company = "";
			Address1 = "";
			Zip = "";
			City = "";
			Country = "";
			Rating = 0;
			CreatedBy = "";
			CustomFields.Clear();
		}

		public override string ToString()
		{
			// The XML is built in memory: XmlTextWriter writes into the StringWriter, and its
			// buffer is read before either object is disposed.
			using (StringWriter stringWriter = new StringWriter())
			{
				using (XmlTextWriter xmlTextWriter = new XmlTextWriter(stringWriter))
				{
					ToXmlDocument().WriteTo(xmlTextWriter);
					return stringWriter.ToString();
				}
			}
		}

		public XmlDocument ToXmlDocument()
		{
			XmlDocument document = new XmlDocument();
			XmlElement nodeCustomer = document.CreateElement(NodeCustomer);
			document.AppendChild(nodeCustomer);
			ToXml(nodeCustomer);
			return document;
		}

		/// <summary>
		/// Fills the given "customer" element; the caller creates it.
		/// </summary>
		public void ToXml(XmlElement nodeCustomer)
		{
			// The UIDs are attributes, not child elements, and ParseXml reads them back with
			// HasAttribute and GetAttribute.
			NGRest.AddAttribute(nodeCustomer, NodeObjectUID, ObjectUID);
			NGRest.AddAttribute(nodeCustomer, NodeChangeUID, ChangeUID);

			NGRest.AddElement(nodeCustomer, NodeEmail, Email);
			NGRest.AddElement(nodeCustomer, NodePassword, Password);
			NGRest.AddElement(nodeCustomer, NodeSalutation, Salutation);
			NGRest.AddElement(nodeCustomer, NodeFirstName, FirstName);
			NGRest.AddElement(nodeCustomer, NodeLastName, LastName);
			NGRest.AddElement(nodeCustomer, NodeCompany, Company);
			NGRest.AddElement(nodeCustomer, NodeAddress1, Address1);
			NGRest.AddElement(nodeCustomer, NodeZip, Zip);
			NGRest.AddElement(nodeCustomer, NodeCity, City);
			NGRest.AddElement(nodeCustomer, NodeCountry, Country);
			NGRest.AddElement(nodeCustomer, NodeRating, Rating);
			NGRest.AddElement(nodeCustomer, NodeCreatedBy, CreatedBy);

			// Same layout as the order's custom fields: the value as text, the field's UID as
			// attribute.
			if (CustomFields.Count > 0)
			{
				// The wrapper is added only when the dictionary has entries. A customer without
				// custom fields therefore has no customfields element, and ParseXml leaves the
				// dictionary empty.
				XmlElement nodeCustomFields = NGRest.AddElement(nodeCustomer, NodeCustomFields);
				foreach (KeyValuePair<string, string> customField in CustomFields)
				{
					XmlElement nodeCustomField = NGRest.AddElement(nodeCustomFields, NodeCustomField, customField.Value);
					// Example: the entry "k1" → "Red" becomes a customfield element with the text
					// Red and objectuid="k1".
					NGRest.AddAttribute(nodeCustomField, NodeObjectUID, customField.Key);
				}
			}
		}

		public void ParseString(string xml)
		{
			XmlDocument doc = new XmlDocument();
			// LoadXml throws XmlException on malformed text. Clear in ParseXml has not run yet at
			// that point, so the customer keeps its previous values when parsing fails.
			doc.LoadXml(xml);
			ParseXml(doc.DocumentElement);
		}

		/// <summary>
		/// Clear runs first, so anything missing from the XML falls back to the defaults.
		/// </summary>
		public void ParseXml(XmlElement rootNode)
		{
			Clear();
			// The root element's name is not checked; the fields are found by the names of its
			// attributes and children alone.
			if (rootNode.HasAttribute(NodeObjectUID)) ObjectUID = rootNode.GetAttribute(NodeObjectUID);
			if (rootNode.HasAttribute(NodeChangeUID)) ChangeUID = rootNode.GetAttribute(NodeChangeUID);

			// Only direct children are examined, and text or comment nodes are skipped. If a name
			// appears twice, the later element wins, because each match assigns again.
			foreach (XmlNode childNode in rootNode.ChildNodes)
			{
				XmlElement xmlItem = childNode as XmlElement;
				if (xmlItem == null) continue;

				if (xmlItem.Name == NodeEmail) Email = xmlItem.InnerText;
				if (xmlItem.Name == NodePassword) Password = xmlItem.InnerText;
				if (xmlItem.Name == NodeSalutation) Salutation = xmlItem.InnerText;
				if (xmlItem.Name == NodeFirstName) FirstName = xmlItem.InnerText;
				if (xmlItem.Name == NodeLastName) LastName = xmlItem.InnerText;
				if (xmlItem.Name == NodeCompany) Company = xmlItem.InnerText;
				if (xmlItem.Name == NodeAddress1) Address1 = xmlItem.InnerText;
				if (xmlItem.Name == NodeZip) Zip = xmlItem.InnerText;
				if (xmlItem.Name == NodeCity) City = xmlItem.InnerText;
				if (xmlItem.Name == NodeCountry) Country = xmlItem.InnerText;
				if (xmlItem.Name == NodeRating) Rating = NG.StringToInt(xmlItem.InnerText);
				if (xmlItem.Name == NodeCreatedBy) CreatedBy = xmlItem.InnerText;
				if (xmlItem.Name == NodeCustomFields)
				{
					foreach (XmlNode fieldNode in xmlItem.ChildNodes)
					{
						XmlElement nodeCustomField = fieldNode as XmlElement;
						if (nodeCustomField != null && nodeCustomField.Name == NodeCustomField)
						{
							// The indexer is used instead of Add, so a repeated objectuid
							// overwrites the earlier value rather than throwing.
							CustomFields[nodeCustomField.GetAttribute(NodeObjectUID)] = nodeCustomField.InnerText;
						}
					}
				}
			}
		}
	}
}
