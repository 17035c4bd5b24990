/*
 * Holds what the shop asks of its customers as plain properties plus a list of extra fields, and
 * converts them to and from one XML element with one child per setting and a nested customfields
 * element. ParseString and ParseXml both call Clear first, so any setting missing from the input
 * ends at false or an empty string. The field list is emptied and refilled in place rather than
 * replaced. ToXml writes every child every time, so a profile that is written and then read back
 * keeps all its values.
 */
using System.Xml.Linq;

namespace ZalvaRo
{
	/// <summary>
	/// What the shop asks of its customers: optional address parts, consent boxes, signup rules,
	/// the salutations offered (comma separated, e.g. "Mr,Ms") and extra customer fields. Stored
	/// as one "customerprofile" element.
	/// </summary>
	public class NGCustomerProfile
	{
		/// <summary>
		/// Used only when writing; ParseXml reads the children of whatever root it is given,
		/// without checking this name.
		/// </summary>
		private const string NodeCustomerProfile = "customerprofile";
		private const string NodeCompany = "company";
		private const string NodeConsent = "consent";
		private const string NodeCancellation = "cancellation";
		private const string NodeAllowSignup = "allowsignup";
		private const string NodeSignupAsActive = "signupasactive";
		private const string NodeRepeatEmail = "repeatemail";
		private const string NodeShippingAddress = "shippingaddress";
		private const string NodeSalutations = "salutations";

		public bool Company { get; set; }
		public bool Consent { get; set; }
		public bool Cancellation { get; set; }
		public bool AllowSignup { get; set; }
		public bool SignupAsActive { get; set; }
		public bool RepeatEmail { get; set; }
		public bool ShippingAddress { get; set; }
		public string Salutations { get; set; }

		/// <summary>
		/// Never replaced, so lists bound to it stay valid; parsing refills it.
		/// </summary>
		public NGCustomFields CustomerFields { get; private set; }

		/// <summary>
		/// The list must exist before Clear runs, because Clear also empties CustomerFields.
		/// </summary>
		public NGCustomerProfile()
		{
			this.CustomerFields = new NGCustomFields();
			this.Clear();
		}

		public void Clear()
		{
			this.Company = false;
			this.Consent = false;
			this.Cancellation = false;
			this.AllowSignup = false;
			this.SignupAsActive = false;
			this.RepeatEmail = false;
			this.ShippingAddress = false;
			this.Salutations = "";
			this.CustomerFields.Clear();
		}

		public override string ToString()
		{
			// Unlike NGCustomFields.ToString, this never returns an empty string; even a default
			// profile gives the full element.
			return this.ToXml().ToString(SaveOptions.DisableFormatting);
		}

		/// <summary>
		/// An empty string resets to the defaults, so a shop without a stored profile starts clean.
		/// </summary>
		public void ParseString(string value)
		{
			// A non-empty value must be well-formed XML, or XElement.Parse throws after Clear has
			// already reset the profile.
			this.Clear();
			if (value != "")
				this.ParseXml(XElement.Parse(value));
		}

		public void ParseXml(XElement root)
		{
			this.Clear();
			// Children are looked up by name, so their order in the stored XML does not matter.
			this.Company = root.Element(NodeCompany).SafeValue(false);
			this.Consent = root.Element(NodeConsent).SafeValue(false);
			this.Cancellation = root.Element(NodeCancellation).SafeValue(false);
			this.AllowSignup = root.Element(NodeAllowSignup).SafeValue(false);
			this.SignupAsActive = root.Element(NodeSignupAsActive).SafeValue(false);
			this.RepeatEmail = root.Element(NodeRepeatEmail).SafeValue(false);
			this.ShippingAddress = root.Element(NodeShippingAddress).SafeValue(false);
			this.Salutations = root.Element(NodeSalutations).SafeValue("");
			// Without a customfields child the list stays empty from Clear; otherwise
			// NGCustomFields.ParseXml clears it again and adds one field per customfield child.
			if (root.Element(NGCustomFields.NodeCustomFields) != null)
				this.CustomerFields.ParseXml(root.Element(NGCustomFields.NodeCustomFields));
		}

		public XElement ToXml()
		{
			// Children are written in a fixed order: the seven flags, the salutations, then the
			// field list.
			XElement result = new XElement(NodeCustomerProfile);
			result.Add(new XElement(NodeCompany, NG.BoolToString(this.Company)));
			result.Add(new XElement(NodeConsent, NG.BoolToString(this.Consent)));
			result.Add(new XElement(NodeCancellation, NG.BoolToString(this.Cancellation)));
			result.Add(new XElement(NodeAllowSignup, NG.BoolToString(this.AllowSignup)));
			result.Add(new XElement(NodeSignupAsActive, NG.BoolToString(this.SignupAsActive)));
			result.Add(new XElement(NodeRepeatEmail, NG.BoolToString(this.RepeatEmail)));
			result.Add(new XElement(NodeShippingAddress, NG.BoolToString(this.ShippingAddress)));
			result.Add(new XElement(NodeSalutations, this.Salutations));
			// The customfields element is written even when the list is empty, so it then appears
			// with no children.
			result.Add(this.CustomerFields.ToXml());
			return result;
		}
	}
}
