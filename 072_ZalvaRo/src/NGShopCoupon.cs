/*
 * Models a shop coupon as a change-notifying object that can be serialized to and from a coupon
 * XML element, cloned, compared field by field, and given random redemption codes. Clear sets the
 * defaults, and both the constructor and ParseXml go through it, so any value missing from the XML
 * keeps its default. When Code is empty, output uses a hidden template code held in realCode
 * instead. ParseXml recovers that code and CloneTo carries it over, so a template coupon keeps the
 * same code across round-trips. Coupon items serialize themselves inside an items element.
 */
using System;
using System.Text;
using System.Xml;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.IO;
using System.Security.Cryptography;

namespace ZalvaRo
{
	public class NGShopCoupon : INotifyPropertyChanged
	{
		public enum Modes
		{
			All = 0,
			OffOrder = 1,
			OffProduct = 2,
			BuyOneGetOne = 3,
			FreeProduct = 4,
			FreeShipping = 5
		}

		public enum Validities
		{
			All = 0,
			Unlimited = 1,
			Once = 2,
			OncePerCustomer =3
		}

		public enum AmountTypes
		{
			Relative = 0,
			RelativePercent = 1
		}

		/// <summary>
		/// A code that begins with this prefix marks a coupon with no visible code, and ParseXml
		/// moves such a code into realCode.
		/// </summary>
		public const string PrefixTemplate = "__template__";

		/// <summary>
		/// Alphabet of 31 characters for generated codes: digits 2 to 9 and capital letters without
		/// I, O and S.
		/// </summary>
		private const string CodeChars = "23456789ABCDEFGHJKLMNPQRTUVWXYZ";

		internal const string NodeCoupon = "coupon";

		private const string NodeObjectUID = "objectuid";
		private const string NodeChangeUID = "changeuid";
		private const string NodeMode = "mode";
		private const string NodeCaption = "caption";
		private const string NodeCode = "code";
		private const string NodeMinBasket = "minbasket";
		private const string NodeAmount = "amount";
		private const string NodeAmountType = "amounttype";
		private const string NodeCouponStart = "couponstart";
		private const string NodeCouponEnd = "couponend";
		private const string NodeCustomerEmail = "customeremail";
		private const string NodeValidity = "validity";
		private const string NodeQuantity = "quantity";
		private const string NodeItems = "items";
		private const string NodeCreationDate = "creationdate";
		private const string NodeActive = "active";
		private const string NodeShippingMethods = "shippingmethods";

		string objectUID;
		string changeUID;
		DateTime creationDate;
		Modes mode;
		Validities validity;
		string caption;
		string code;
		string realCode;
		double minBasket;
		double amount;
		int quantity;
		AmountTypes amountType;
		DateTime couponStart;
		DateTime couponEnd;
		string customerEmail;
		string shippingmethods;
		bool active;
		ObservableCollection<NGShopCouponItem> items;

		public event PropertyChangedEventHandler PropertyChanged;

		public ObservableCollection<NGShopCouponItem> Items
		{
			get { return items; }
			private set
			{
				items = value;
			}
		}

		/// <summary>
		/// Joins five blocks of five characters with hyphens, giving 5 × 5 + 4 = 29 characters in a
		/// form such as ABCDE-FGH23-JKLMN-PQR45-TUVWX.
		/// </summary>
		public static string CreateCode()
		{
			string code = CreateCodeBlock();
				
			for (int i = 0; i < 4; i++)
			{
				code += "-";
				code += CreateCodeBlock();
			}

			return code;
		}

		/// <summary>
		/// Shared by all coupons and created by the first CreateCodeBlock call.
		/// </summary>
		private static RandomNumberGenerator r = null;
		

		private static string CreateCodeBlock()
		{
			string code = "";

			if (r == null)
			{
				r = RandomNumberGenerator.Create();
			}

			byte[] buffer = new byte[4];
			for (int i = 0; i < 5; i++)
			{
				r.GetBytes(buffer);
				// Four random bytes are read as an unsigned int and reduced modulo 31 to pick a
				// character, e.g. a value of 40 gives 40 % 31 = 9, which is 'B'.
				code += CodeChars[(int)(BitConverter.ToUInt32(buffer, 0) % (uint)CodeChars.Length)];
			}

			return code;

		}

		private void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Each public setter in this class stores the value and raises PropertyChanged only when
		/// the new value differs, so assigning an equal value is silent.
		/// </summary>
		public string ObjectUID
		{
			get
			{
				return objectUID;
			}
			set
			{
				if (objectUID != value)
				{
					objectUID = value;
					OnPropertyChanged("ObjectUID");
				}
			}
		}

		public string ChangeUID
		{
			get
			{
				return changeUID;
			}
			set
			{
				if (changeUID != value)
				{
					changeUID = value;
					OnPropertyChanged("ChangeUID");
				}
			}
		}

		public DateTime CreationDate
		{
			get
			{
				return creationDate;
			}
			set
			{
				if (creationDate != value)
				{
					creationDate = value;
					OnPropertyChanged("CreationDate");
				}
			}
		}

		public Modes Mode
		{
			get
			{
				return mode;
			}
			set
			{
				if (mode != value)
				{
					mode = value;
					OnPropertyChanged("Mode");
				}
			}
		}

		public Validities Validity
		{
			get
			{
				return validity;
			}
			set
			{
				if (validity != value)
				{
					validity = value;
					OnPropertyChanged("Validity");
				}
			}
		}

		public int Quantity
		{
			get
			{
				return quantity;
			}
			set
			{
				if (quantity != value)
				{
					quantity = value;
					OnPropertyChanged("Quantity");
				}
			}
		}



		public bool Active
		{
			get
			{
				return active;
			}
			set
			{
				if (active != value)
				{
					active = value;
					OnPropertyChanged("Active");
				}
			}
		}

		public string Caption
		{
			get
			{
				return caption;
			}
			set
			{
				if (caption != value)
				{
					caption = value;
					OnPropertyChanged("Caption");
				}
			}
		}

		public string Code
		{
			get
			{
				return code;
			}
			set
			{
				if (code != value)
				{
					code = value;
					OnPropertyChanged("Code");
				}
			}
		}

		public double MinBasket
		{
			get
			{
				return minBasket;
			}
			set
			{
				if (minBasket != value)
				{
					minBasket = value;
					OnPropertyChanged("MinBasket");
				}
			}
		}

		public double Amount
		{
			get
			{
				return amount;
			}
			set
			{
				if (amount != value)
				{
					amount = value;
					OnPropertyChanged("Amount");
				}
			}
		}

		public AmountTypes AmountType
		{
			get
			{
				return amountType;
			}
			set
			{
				if (amountType != value)
				{
					amountType = value;
					OnPropertyChanged("AmountType");
				}
			}
		}

		public DateTime CouponStart
		{
			get
			{
				return couponStart;
			}
			set
			{
				if (couponStart != value)
				{
					couponStart = value;
					OnPropertyChanged("CouponStart");
				}
			}
		}

		public DateTime CouponEnd
		{
			get
			{
				return couponEnd;
			}
			set
			{
				if (couponEnd != value)
				{
					couponEnd = value;
					OnPropertyChanged("CouponEnd");
				}
			}
		}

		public string CustomerEmail
		{
			get
			{
				return customerEmail;
			}
			set
			{
				if (customerEmail != value)
				{
					customerEmail = value;
					OnPropertyChanged("CustomerEmail");
				}
			}
		}

		public string ShippingMethods
		{
			get
			{
				return shippingmethods;
			}
			set
			{
				if (shippingmethods != value)
				{
					shippingmethods = value;
					OnPropertyChanged("ShippingMethods");
				}
			}
		}

		/// <summary>
		/// Resets to an active off-order coupon of 0 with a relative percent amount, unlimited
		/// validity, zero quantity and minimum basket, no items, created now, with MinValue start
		/// and end. realCode is assigned directly, so any earlier template code is dropped.
		/// </summary>
		public void Clear()
		{
			ObjectUID = "";
			ChangeUID = "";
			CreationDate = DateTime.Now;
			Mode = Modes.OffOrder;
			Validity = Validities.Unlimited;
			Caption = "";
			Code = "";
			realCode = "";
			MinBasket = 0;
			Amount = 0;
			Quantity = 0;
			Active = true;
			AmountType = AmountTypes.RelativePercent;
			CouponStart = DateTime.MinValue;
			CouponEnd = DateTime.MinValue;
			CustomerEmail = "";
			ShippingMethods = "";
			Items.Clear();
		}

		public NGShopCoupon()
		{
			// Items has to exist before Clear runs, because Clear empties it.
			Items = new ObservableCollection<NGShopCouponItem>();
			Clear();
		}


		/// <summary>
		/// Returns the same XML that ToXmlDocument builds, as text.
		/// </summary>
		public override string ToString()
		{
			// Prepare xml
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
			// The coupon element becomes the document root, and ToXml then fills it.
			XmlDocument document = new XmlDocument();
			XmlElement nodeMail = document.CreateElement(NodeCoupon);
			document.AppendChild(nodeMail);
			ToXml(nodeMail);
			return document;
		}

		/// <summary>
		/// Writes the UIDs and the creation date as attributes and every other field as a child
		/// element. The items element is written only when there is at least one item.
		/// </summary>
		public void ToXml(XmlElement nodeCoupon)
		{
			

			NGRest.AddAttribute(nodeCoupon, NodeObjectUID, ObjectUID);
			NGRest.AddAttribute(nodeCoupon, NodeChangeUID, ChangeUID);
			NGRest.AddAttribute(nodeCoupon, NodeCreationDate, CreationDate);

			NGRest.AddElement(nodeCoupon, NodeMode, NG.EnumToString(Mode));
			NGRest.AddElement(nodeCoupon, NodeValidity, NG.EnumToString(Validity));
			NGRest.AddElement(nodeCoupon, NodeCaption, Caption);
			// An empty Code is replaced by a template code that is made on the first call and
			// reused afterwards, so repeated output stays the same.
			if (Code == "")
			{
				// Create template code
				if (realCode == "")
				{
					realCode = PrefixTemplate + NG.CreateLocalUIDShort();
				}
				NGRest.AddElement(nodeCoupon, NodeCode, realCode);
			}
			else
			{
				NGRest.AddElement(nodeCoupon, NodeCode, Code);
			}
			NGRest.AddElement(nodeCoupon, NodeMinBasket, MinBasket);
			NGRest.AddElement(nodeCoupon, NodeQuantity, Quantity);
			NGRest.AddElement(nodeCoupon, NodeActive, Active);
			NGRest.AddElement(nodeCoupon, NodeAmount, Amount);
			NGRest.AddElement(nodeCoupon, NodeAmountType, NG.EnumToString(AmountType));
			NGRest.AddElement(nodeCoupon, NodeCouponStart, CouponStart);
			NGRest.AddElement(nodeCoupon, NodeCouponEnd, CouponEnd);
			NGRest.AddElement(nodeCoupon, NodeCustomerEmail, CustomerEmail);
			NGRest.AddElement(nodeCoupon, NodeShippingMethods, ShippingMethods);
			if (Items.Count > 0)
			{
				XmlElement nodeItems = NGRest.AddElement(nodeCoupon, NodeItems);
				foreach (NGShopCouponItem item in Items)
				{
					item.ToXml(nodeItems);
				}
			}
		}

		/// <summary>
		/// The text is loaded as an XML document and its root element is parsed, so malformed text
		/// makes LoadXml throw before anything is cleared.
		/// </summary>
		public void ParseString(string xml)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			ParseXml(doc.DocumentElement);
		}

		public void ParseXml(XmlElement rootNode)
		{
			// Clearing first means any attribute or element absent from the input keeps the Clear
			// default.
			Clear();
			if (rootNode.HasAttribute(NodeObjectUID)) ObjectUID = rootNode.GetAttribute(NodeObjectUID);
			if (rootNode.HasAttribute(NodeChangeUID)) ChangeUID = rootNode.GetAttribute(NodeChangeUID);
			if (rootNode.HasAttribute(NodeCreationDate)) CreationDate = NG.StringToDateTime(rootNode.GetAttribute(NodeCreationDate));
			
			// Unknown elements are ignored, and a repeated element overwrites the earlier value.
			foreach (XmlElement xmlItem in rootNode.ChildNodes)
			{
				// The fallback values passed for mode, validity and amount type match the defaults
				// Clear sets.
				if (xmlItem.Name == NodeMode) Mode = NG.StringToEnum(xmlItem.InnerText, Modes.OffOrder);
				if (xmlItem.Name == NodeValidity) Validity = NG.StringToEnum(xmlItem.InnerText, Validities.Unlimited);
				if (xmlItem.Name == NodeCaption) Caption = xmlItem.InnerText;
				if (xmlItem.Name == NodeCode)
				{
					// A template-prefixed code goes into realCode and Code stays empty, so ToXml
					// writes the same template code back.
					if (xmlItem.InnerText.StartsWith(PrefixTemplate))
					{
						realCode = xmlItem.InnerText;
						Code = "";
					}
					else
					{
						// A real code clears realCode, so no old template code is kept alongside
						// it.
						realCode = "";
						Code = xmlItem.InnerText;
					}
				}
				if (xmlItem.Name == NodeMinBasket) MinBasket = NG.StringToFloat(xmlItem.InnerText);
				if (xmlItem.Name == NodeQuantity) Quantity = NG.StringToInt(xmlItem.InnerText);
				if (xmlItem.Name == NodeActive) Active = NG.StringToBool(xmlItem.InnerText);
				if (xmlItem.Name == NodeAmount) Amount = NG.StringToFloat(xmlItem.InnerText);
				if (xmlItem.Name == NodeAmountType) AmountType = NG.StringToEnum(xmlItem.InnerText, AmountTypes.RelativePercent);
				
				
				if (xmlItem.Name == NodeCouponStart) CouponStart = NG.StringToDateTime(xmlItem.InnerText);
				if (xmlItem.Name == NodeCouponEnd) CouponEnd = NG.StringToDateTime(xmlItem.InnerText);
				if (xmlItem.Name == NodeCustomerEmail) CustomerEmail = xmlItem.InnerText;
				if (xmlItem.Name == NodeShippingMethods) ShippingMethods = xmlItem.InnerText;
				if (xmlItem.Name == NodeItems)
				{
					// Add all items
					foreach (XmlElement itemNode in xmlItem.ChildNodes)
					{
						if (itemNode.Name == NGShopCouponItem.NodeItem)
						{
							Items.Add(new NGShopCouponItem(itemNode));
						}
					}
				}
			}
		}

		public NGShopCoupon Clone()
		{
			NGShopCoupon clone = new NGShopCoupon();
			CloneTo(clone);
			return clone;
		}

		/// <summary>
		/// Copies every field through the clone's setters, including the hidden realCode. The
		/// clone's items are replaced with clones of each item, so the two coupons share no item
		/// objects.
		/// </summary>
		public void CloneTo(NGShopCoupon clone)
		{
			clone.ObjectUID = ObjectUID;
			clone.ChangeUID = ChangeUID;
			clone.CreationDate = CreationDate;
			clone.Mode = Mode;
			clone.Validity = Validity;
			clone.Caption = Caption;
			clone.Code = Code;
			clone.realCode = realCode;
			clone.MinBasket = MinBasket;
			clone.Quantity = Quantity;
			clone.Amount = Amount;
			clone.AmountType = AmountType;
			clone.CouponStart = CouponStart;
			clone.CouponEnd = CouponEnd;
			clone.CustomerEmail = CustomerEmail;
			clone.ShippingMethods = ShippingMethods;
			clone.Active = Active;
			clone.Items.Clear();
			foreach (NGShopCouponItem item in Items)
			{
				clone.Items.Add(item.Clone());
			}
		}


		/// <summary>
		/// Returns false when the other object is null or not a coupon. Fields are compared one by
		/// one, the creation date through its NG.DateTimeToString form rather than its exact value.
		/// realCode is not compared.
		/// </summary>
		public bool IsEqual(object otherObject)
		{
			NGShopCoupon otherCoupon = otherObject as NGShopCoupon;
			if (otherCoupon == null) return false;

			if (otherCoupon.ObjectUID != ObjectUID) return false;
			if (otherCoupon.ChangeUID != ChangeUID) return false;
			if (NG.DateTimeToString(otherCoupon.CreationDate, true) != NG.DateTimeToString(CreationDate, true)) return false;
			if (otherCoupon.Mode != Mode) return false;
			if (otherCoupon.Validity != Validity) return false;
			if (otherCoupon.Caption != Caption) return false;
			if (otherCoupon.Code != Code) return false;
			if (otherCoupon.MinBasket != MinBasket) return false;
			if (otherCoupon.Quantity != Quantity) return false;
			if (otherCoupon.Amount != Amount) return false;
			if (otherCoupon.AmountType != AmountType) return false;
			if (otherCoupon.CouponStart != CouponStart) return false;
			if (otherCoupon.CouponEnd != CouponEnd) return false;
			if (otherCoupon.CustomerEmail != CustomerEmail) return false;
			if (otherCoupon.ShippingMethods != ShippingMethods) return false;
			if (otherCoupon.Active != Active) return false;
			// Counts are compared first, so the pairwise loop cannot index past the end of either
			// list. Items are then matched in order, not as sets.
			if (otherCoupon.Items.Count != Items.Count) return false;

			for (int i = 0; i < otherCoupon.Items.Count; i++)
			{
				if (!otherCoupon.Items[i].IsEqual(Items[i])) return false;
			}

			return true;

			
		}
	}
}
