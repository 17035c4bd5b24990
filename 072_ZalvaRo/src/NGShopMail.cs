using System.Xml;

namespace ZalvaRo
{
	/// <summary>
	/// Extends a mail template with a recipient, an order UID and a customer UID. These are parsed
	/// and written after the base template's own fields.
	/// </summary>
	public class NGShopMail : NGShopMailTemplate
	{
		private const string NodeSendTo = "sendto";
		private const string NodeOrderUID = "orderuid";
		private const string NodeCustomerUID = "customeruid";

		string sentTo = "";
		string orderUID = "";
		string customerUID = "";

		public string OrderUID
		{
			get { return orderUID; }
			set
			{
				if (orderUID != value)
				{
					orderUID = value;
					OnPropertyChanged("OrderUID");
				}
			}
		}

		public string CustomerUID
		{
			get { return customerUID; }
			set
			{
				if (customerUID != value)
				{
					customerUID = value;
					OnPropertyChanged("CustomerUID");
				}
			}
		}

		public string SendTo
		{
			get { return sentTo; }
			set
			{
				if (sentTo != value)
				{
					sentTo = value;
					OnPropertyChanged("SendTo");
				}
			}
		}

		public override void ParseXml(XmlElement nodeMail)
		{
			// Base parsing runs first, and the loop below reads only the three extra elements. A
			// missing element leaves its property unchanged here, and unknown elements are
			// ignored.
			base.ParseXml(nodeMail);

			foreach (XmlElement xmlItem in nodeMail.ChildNodes)
			{
				if (xmlItem.Name == NodeSendTo) SendTo = xmlItem.InnerText;
				if (xmlItem.Name == NodeCustomerUID) CustomerUID = xmlItem.InnerText;
				if (xmlItem.Name == NodeOrderUID) OrderUID = xmlItem.InnerText;
			}
		}

		public override void ToXml(XmlElement nodeMail)
		{
			base.ToXml(nodeMail);

			// Empty values are left out, so a mail with no recipient, order or customer adds no
			// elements for them.
			if (SendTo != "") NGRest.AddElement(nodeMail, NodeSendTo, SendTo);
			if (OrderUID != "") NGRest.AddElement(nodeMail, NodeOrderUID, OrderUID);
			if (CustomerUID != "") NGRest.AddElement(nodeMail, NodeCustomerUID, CustomerUID);
		}
	}
}
