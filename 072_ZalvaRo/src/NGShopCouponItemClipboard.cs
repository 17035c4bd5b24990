/*
 * A serializable snapshot of a coupon item's caption, class, UID and include-children flag, taken
 * from the item's effective values. A coupon item can be rebuilt from it.
 */
using System;
using System.Windows.Threading;
using System.Xml.Serialization;
using ZalvaRo;

namespace ZalvaRo
{
	[Serializable()]
	public class NGShopCouponItemClipboard
	{

		public NGShopCouponItemClipboard() { }

		public NGShopCouponItemClipboard(NGShopCouponItem item)
		{
			Caption = item.Caption;
			IncludeChildren = item.IncludeChildren;
			ObjectClass = item.ObjectClass;
			ObjectUID = item.ObjectUID;
		}


		public string Caption;
		public string ObjectClass;
		public string ObjectUID;
		public bool IncludeChildren;
	}
}
