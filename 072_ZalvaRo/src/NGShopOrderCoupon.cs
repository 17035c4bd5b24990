/*
 * Holds the coupon applied to an order: its UID, caption and code. The values raise change
 * notifications, can be written to and parsed from XML, and can be cloned and compared. ToXml adds
 * a new coupon element under the node it is given, while ParseXml expects to receive the coupon
 * element itself.
 */
using System.Xml;
using System.ComponentModel;

namespace ZalvaRo
{
	public class NGShopOrderCoupon : INotifyPropertyChanged
	{
		internal const string NodeCoupon = "coupon";

		private const string NodeObjectUID = "objectuid";
		private const string NodeCaption = "caption";
		private const string NodeCode = "code";

		string objectUID;
		string caption;
		string code;

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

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

		/// <summary>
		/// Resets all three values to empty strings. The constructor and ParseXml rely on this, so
		/// none of them starts out null.
		/// </summary>
		public void Clear()
		{
			ObjectUID = "";
			Caption = "";
			Code = "";
		}

		public NGShopOrderCoupon()
		{
			Clear();
		}

		public void ToXml(XmlElement node)
		{
			// The UID is written as an attribute. Caption and code are written as elements even
			// when they are empty.
			XmlElement nodeCoupon = NGRest.AddElement(node, NodeCoupon);
			NGRest.AddAttribute(nodeCoupon, NodeObjectUID, ObjectUID);
			NGRest.AddElement(nodeCoupon, NodeCaption, Caption);
			NGRest.AddElement(nodeCoupon, NodeCode, Code);
		}

		public void ParseXml(XmlElement rootNode)
		{
			Clear();
			// A missing objectuid attribute leaves the empty value set by Clear.
			if (rootNode.HasAttribute(NodeObjectUID)) ObjectUID = rootNode.GetAttribute(NodeObjectUID);

			// Unknown child elements are ignored, and a repeated caption or code overwrites the
			// earlier one.
			foreach (XmlElement xmlItem in rootNode.ChildNodes)
			{
				if (xmlItem.Name == NodeCaption) Caption = xmlItem.InnerText;
				if (xmlItem.Name == NodeCode) Code = xmlItem.InnerText;
			}
		}

		public NGShopOrderCoupon Clone()
		{
			NGShopOrderCoupon clone = new NGShopOrderCoupon();
			CloneTo(clone);
			return clone;
		}

		/// <summary>
		/// Copies through the clone's setters, so listeners on the clone see each value that
		/// changes.
		/// </summary>
		public void CloneTo(NGShopOrderCoupon clone)
		{
			clone.ObjectUID = ObjectUID;
			clone.Caption = Caption;
			clone.Code = Code;
		}

		/// <summary>
		/// Returns false for null or for another type. Otherwise the three strings are compared
		/// ordinally and case-sensitively.
		/// </summary>
		public bool IsEqual(object otherObject)
		{
			NGShopOrderCoupon otherCoupon = otherObject as NGShopOrderCoupon;
			if (otherCoupon == null) return false;

			if (otherCoupon.ObjectUID != ObjectUID) return false;
			if (otherCoupon.Caption != Caption) return false;
			if (otherCoupon.Code != Code) return false;

			return true;
		}
	}
}
