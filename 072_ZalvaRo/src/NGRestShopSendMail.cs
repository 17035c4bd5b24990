/*
 * Sends a mail element to the shop.sendmail action and returns the order the response carries.
 * SendMail clears order before RestCall, so it returns null when the response holds no order
 * element; if there are several, the last one wins.
 */
using System.Xml;

namespace ZalvaRo
{
	public class NGRestShopSendMail : NGRestObjectBase
	{
		const string ActionShopSendMail = "shop.sendmail";

		NGShopMail mail;
		NGShopOrder order;

		protected override string GetAction()
		{
			return ActionShopSendMail;
		}

		protected override bool SaveRequest()
		{
			base.SaveRequest();

			XmlElement elementMail = NGRest.AddElement(RequestDocument.DocumentElement, "mail");
			mail.ToXml(elementMail);

			return true;
		}

		public NGShopOrder SendMail(NGShopMail mail)
		{
			this.mail = mail;
			order = null;

			RestCall();

			return order;
		}

		protected override void LoadResponse()
		{
			foreach (XmlElement element in ResponseDocument.DocumentElement.ChildNodes)
			{
				if (element.Name == "order")
				{
					order = new NGShopOrder();
					order.ParseXml(element);
				}
			}
		}
	}
}
