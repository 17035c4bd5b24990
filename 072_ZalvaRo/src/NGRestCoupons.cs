/*
 * Wraps the shop's coupon actions as request objects: a filtered, paged query, a delete, a load by
 * object UID or by previous change UID, and a save. Each class returns its action name from
 * GetAction, appends its own elements to RequestDocument in SaveRequest after the base class has
 * added its elements, and reads ResponseDocument in LoadResponse. Each public method stores its
 * arguments in fields, calls RestCall and returns the field LoadResponse filled. The fields
 * therefore have to be set before RestCall, and the result is only valid after it. Instances keep
 * these fields between calls.
 */
using System;
using System.Xml;
using System.Collections.Generic;

namespace ZalvaRo
{
	public class NGRestShopQueryCoupons : NGRestObjectBase
	{
		public enum SortModes { CreatedAscending, CreatedDescending, ChangedAscending, ChangedDescending };

		const string ActionShopQueryCoupons = "shop.querycoupons";

		const string NodeSortMode = "sortmode";
		const string NodeOffset = "offset";
		const string NodeLimit = "limit";
		const string NodeUID = "uid";
		const string NodeDateFrom = "datefrom";
		const string NodeDateTo = "dateto";
		const string NodeCouponStartFrom = "couponstartfrom";
		const string NodeCouponStartTo = "couponstartto";
		const string NodeCouponEndFrom = "couponendfrom";
		const string NodeCouponEndTo = "couponendto";
		const string NodeMode = "mode";
		const string NodeValidity = "validity";
		const string NodeCaption = "caption";
		const string NodeCode = "code";
		const string NodeCustomerEmail = "customeremail";

		/// <summary>
		/// Means "no UID filter". The constructor starts UID at this value, and SaveRequest sends a
		/// uid element only when UID differs from it.
		/// </summary>
		const string NullUID = "wfffffffffffffffffffffffffffffff";

		public string UID { get; set; }

		public SortModes SortMode { get; set; }

		public Int32 Offset { get; set; }
		public Int32 Limit { get; set; }

		public NGShopCoupon.Modes Mode { get; set; }
		public NGShopCoupon.Validities Validity { get; set; }

		public string Caption { get; set; }
		public string Code { get; set; }
		public string CustomerEmail { get; set; }

		public DateTime? DateFrom { get; set; }
		public DateTime? DateTo { get; set; }

		public DateTime? CouponStartFrom { get; set; }
		public DateTime? CouponStartTo { get; set; }

		public DateTime? CouponEndFrom { get; set; }
		public DateTime? CouponEndTo { get; set; }

		List<NGShopCoupon> loadedCoupons;

		/// <summary>
		/// Every default set here has a matching test in SaveRequest that leaves the element out
		/// while the property still holds that default, so a fresh query sends only the base
		/// elements. For example, Limit 25 adds nothing, while Limit 50 adds a limit element of 50.
		/// </summary>
		public NGRestShopQueryCoupons() :
			base()
		{
			UID = NullUID;

			SortMode = SortModes.CreatedDescending;

			Offset = 0;
			Limit = 25;

			Mode = NGShopCoupon.Modes.All;
			Validity = NGShopCoupon.Validities.All;

			Caption = "";
			// Code uses null rather than the empty string as its unset value. Setting Code to ""
			// therefore still sends an empty code element, while an empty Caption or CustomerEmail
			// is left out.
			Code = null;
			CustomerEmail = "";

			DateFrom = null;
			DateTo = null;

			CouponStartFrom = null;
			CouponStartTo = null;

			CouponEndFrom = null;
			CouponEndTo = null;
		}

		protected override string GetAction()
		{
			return ActionShopQueryCoupons;
		}

		/// <summary>
		/// Adds each filter only when it differs from its constructor default. Date bounds are sent
		/// only when the nullable has a value and are formatted by NG.DateTimeToString, and the
		/// enums are sent through NG.EnumToString.
		/// </summary>
		protected override bool SaveRequest()
		{
			base.SaveRequest();

			if (UID != NullUID)
				NGRest.AddElement(RequestDocument.DocumentElement, NodeUID, UID);

			if (SortMode != SortModes.CreatedDescending)
				NGRest.AddElement(RequestDocument.DocumentElement, NodeSortMode, NG.EnumToString(SortMode));

			if (Offset != 0)
				NGRest.AddElement(RequestDocument.DocumentElement, NodeOffset, Offset);

			if (Limit != 25)
				NGRest.AddElement(RequestDocument.DocumentElement, NodeLimit, Limit);

			if (DateFrom.HasValue)
				NGRest.AddElement(RequestDocument.DocumentElement, NodeDateFrom, NG.DateTimeToString(DateFrom.Value));

			if (DateTo.HasValue)
				NGRest.AddElement(RequestDocument.DocumentElement, NodeDateTo, NG.DateTimeToString(DateTo.Value));

			if (CouponStartFrom.HasValue)
				NGRest.AddElement(RequestDocument.DocumentElement, NodeCouponStartFrom, NG.DateTimeToString(CouponStartFrom.Value));

			if (CouponStartTo.HasValue)
				NGRest.AddElement(RequestDocument.DocumentElement, NodeCouponStartTo, NG.DateTimeToString(CouponStartTo.Value));

			if (CouponEndFrom.HasValue)
				NGRest.AddElement(RequestDocument.DocumentElement, NodeCouponEndFrom, NG.DateTimeToString(CouponEndFrom.Value));

			if (CouponEndTo.HasValue)
				NGRest.AddElement(RequestDocument.DocumentElement, NodeCouponEndTo, NG.DateTimeToString(CouponEndTo.Value));

			if (Mode != NGShopCoupon.Modes.All)
				NGRest.AddElement(RequestDocument.DocumentElement, NodeMode, NG.EnumToString(Mode));

			if (Validity != NGShopCoupon.Validities.All)
				NGRest.AddElement(RequestDocument.DocumentElement, NodeValidity, NG.EnumToString(Validity));

			if (Caption != "")
				NGRest.AddElement(RequestDocument.DocumentElement, NodeCaption, Caption);

			if (Code != null)
				NGRest.AddElement(RequestDocument.DocumentElement, NodeCode, Code);

			if (CustomerEmail != "")
				NGRest.AddElement(RequestDocument.DocumentElement, NodeCustomerEmail, CustomerEmail);

			return true;
		}

		/// <summary>
		/// A new list is built on each response, so a list returned by an earlier query is not
		/// changed by a later one. Child elements not named coupon are skipped, and a response with
		/// no coupon elements yields an empty list rather than null.
		/// </summary>
		protected override void LoadResponse()
		{
			loadedCoupons = new List<NGShopCoupon>();

			foreach (XmlElement elementCoupon in ResponseDocument.DocumentElement.ChildNodes)
			{
				if (elementCoupon.Name == "coupon")
				{
					NGShopCoupon coupon = new NGShopCoupon();
					coupon.ParseXml(elementCoupon);
					loadedCoupons.Add(coupon);
				}
			}
		}

		/// <summary>
		/// Returns the coupons in the order their elements appear in the response.
		/// </summary>
		public List<NGShopCoupon> QueryCoupons()
		{
			RestCall();

			return loadedCoupons;
		}
	}

	public class NGRestShopDeleteCoupon : NGRestObjectBase
	{
		const string ActionShopDeleteCoupon = "shop.deletecoupon";

		string objectUID;
		string changeUID;

		protected override string GetAction()
		{
			return ActionShopDeleteCoupon;
		}

		protected override bool SaveRequest()
		{
			base.SaveRequest();

			NGRest.AddElement(RequestDocument.DocumentElement, NodeObjectUID, objectUID);
			// changeUID is always sent, so DeleteCoupon's default empty string goes out as an
			// empty element rather than being left out.
			NGRest.AddElement(RequestDocument.DocumentElement, NodeChangeUID, changeUID);

			return true;
		}

		public void DeleteCoupon(string objectUID, string changeUID = "")
		{
			this.objectUID = objectUID;
			this.changeUID = changeUID;

			RestCall();
		}

		protected override void LoadResponse()
		{
			//Nothing to do here...
		}
	}

	/// <summary>
	/// Loads one coupon either by object UID or as the next one after a change UID.
	/// </summary>
	public class NGRestShopLoadCoupon : NGRestObjectBase
	{
		const string ActionShopLoadCoupon = "shop.loadcoupon";

		string objectUID = "";
		string previousChangeUID = "";

		NGShopCoupon loadedCoupon;

		protected override string GetAction()
		{
			return ActionShopLoadCoupon;
		}

		protected override bool SaveRequest()
		{
			base.SaveRequest();

			// Each element is sent only when its field is non-empty. LoadNextCoupon clears
			// objectUID, so its request carries no uid element.
			if (objectUID != "")
				NGRest.AddElement(RequestDocument.DocumentElement, NodeObjectUID, objectUID);

			if (previousChangeUID != "")
				NGRest.AddElement(RequestDocument.DocumentElement, NodePreviousChangeUID, previousChangeUID);

			return true;
		}

		protected override void LoadResponse()
		{
			// When several coupon elements come back, the last one wins. loadedCoupon is cleared
			// first, so a reused instance returns null if the response holds none.
			loadedCoupon = null;

			foreach (XmlElement element in ResponseDocument.DocumentElement.ChildNodes)
			{
				if (element.Name == "coupon")
				{
					loadedCoupon = new NGShopCoupon();
					loadedCoupon.ParseXml(element);
				}
			}
		}

		public NGShopCoupon LoadCoupon(string objectUID)
		{
			this.objectUID = objectUID;

			RestCall();

			return loadedCoupon;
		}

		public NGShopCoupon LoadNextCoupon(string previousChangeUID)
		{
			this.objectUID = "";
			this.previousChangeUID = previousChangeUID;

			// An empty argument is replaced by this fixed start value, so the request still
			// carries a previouschangeuid element rather than neither element.
			if (this.previousChangeUID == "")
				this.previousChangeUID = "w0000000000000000000000000000000";

			RestCall();

			return loadedCoupon;
		}
	}

	public class NGRestShopSaveCoupon : NGRestObjectBase
	{
		const string ActionShopSaveCoupon = "shop.savecoupon";

		const string NodeKeepChangeUID = "keepchangeuid";

		NGShopCoupon couponToSave;

		NGObjectUIDandChangeUID objectUIDAndChangeUID;

		bool keepChangeUID;

		protected override string GetAction()
		{
			return ActionShopSaveCoupon;
		}

		protected override bool SaveRequest()
		{
			base.SaveRequest();

			XmlElement elementCoupon = NGRest.AddElement(RequestDocument.DocumentElement, "coupon");

			couponToSave.ToXml(elementCoupon);

			// keepchangeuid is set as an attribute on the coupon element, not as a sibling
			// element, and only when it is true; false leaves it out entirely.
			if (keepChangeUID)
				NGRest.AddAttribute(elementCoupon, NodeKeepChangeUID, true);

			return true;
		}

		/// <summary>
		/// A fresh result object is built for each response, so an id missing from the response
		/// does not carry over from an earlier save. If an element is repeated, the last one wins.
		/// </summary>
		protected override void LoadResponse()
		{
			objectUIDAndChangeUID = new NGObjectUIDandChangeUID();

			foreach (XmlElement element in ResponseDocument.DocumentElement.ChildNodes)
			{
				if (element.Name == NodeObjectUID)
					objectUIDAndChangeUID.ObjectUID = element.InnerText;

				if (element.Name == NodeChangeUID)
					objectUIDAndChangeUID.ChangeUID = element.InnerText;
			}
		}

		/// <summary>
		/// Same as the two-argument overload with keepChangeUID set to false.
		/// </summary>
		public NGObjectUIDandChangeUID SaveCoupon(NGShopCoupon couponToSave)
		{
			return SaveCoupon(couponToSave, false);
		}

		public NGObjectUIDandChangeUID SaveCoupon(NGShopCoupon couponToSave, bool keepChangeUID)
		{
			this.couponToSave = couponToSave;
			this.keepChangeUID = keepChangeUID;

			RestCall();

			return objectUIDAndChangeUID;
		}
	}
}
