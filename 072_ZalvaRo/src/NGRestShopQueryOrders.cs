/*
 * Searches orders on the server with optional filters for identity, customer data, order state,
 * dates, customer, coupon, payment and bill, plus sorting and paging. The constructor sets a
 * default for every filter. SaveRequest adds only the filters that differ from those defaults, in
 * a fixed order after base.SaveRequest. LoadResponse gathers every "order" child into a new list
 * that QueryOrders returns after RestCall.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace ZalvaRo
{
    public class NGRestShopQueryOrders : NGRestObjectBase
    {
        private const string ActionShopQueryOrders = "shop.queryorders";
        private const string NodeSortMode = "sortmode";
        private const string NodeOffset = "offset";
        private const string NodeLimit = "limit";
        private const string NodeCompany = "company";
        private const string NodeFirstname = "firstname";
        private const string NodeLastname = "lastname";
        private const string NodeEmail = "email";
        private const string NodeCountry = "country";
        private const string NodeZip = "zip";
        private const string NodeCity = "city";
        private const string NodeUID = "uid";
        private const string NodeDateFrom = "datefrom";
        private const string NodeDateTo = "dateto";
        private const string NodeCustomerUID = "customeruid";
        private const string NodeCouponUID = "couponuid";
        private const string NodePayment = "payment";
        private const string NodeId = "id";
        private const string NodeBillId = "billid";
        private const string NodeBillDateFrom = "billdatefrom";
        private const string NodeBillDateTo = "billdateto";

        /// <summary>
        /// A public field, not a property. It is sent through NG.EnumToString under NodeState only
        /// when it is not OrderStates.All.
        /// </summary>
        public NGOrderState.OrderStates State;
        /// <summary>
        /// Rebuilt on each response, so lists returned by earlier calls stay as they were.
        /// </summary>
        private List<NGShopOrder> loadedOrders;

        /// <summary>
        /// The constructor's fixed value means "no UID filter"; only a different value is sent.
        /// </summary>
        public string UID { get; set; }
        public string Id { get; set; }
        public string Payment { get; set; }

        /// <summary>
        /// The default CreatedDescending is omitted from the request. Any other member is sent as
        /// text under sortmode.
        /// </summary>
        public enum SortModes
        {
            CreatedAscending,
            CreatedDescending,
            ChangedAscending,
            ChangedDescending
        }

        public SortModes SortMode { get; set; }
        public int Offset { get; set; }
        public int Limit { get; set; }
        public string Company { get; set; }
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public string Email { get; set; }
        public string Country { get; set; }
        public string Zip { get; set; }
        public string City { get; set; }
        public string CustomerUID { get; set; }
        public string CouponUID { get; set; }

        /// <summary>
        /// Null means no lower or upper order date bound. A set value is formatted with
        /// NG.DateTimeToString(value, false).
        /// </summary>
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }

        /// <summary>
        /// Bill date bounds follow the same rule as DateFrom and DateTo: null omits the element,
        /// and a value is formatted with NG.DateTimeToString(value, false).
        /// </summary>
        public DateTime? BillDateFrom { get; set; }
        public DateTime? BillDateTo { get; set; }

        public string BillId { get; set; }

        /// <summary>
        /// Every default here is matched by a comparison in SaveRequest. Changing one without the
        /// other makes that filter always sent or never sent.
        /// </summary>
        public NGRestShopQueryOrders()
        {
            this.UID = "wfffffffffffffffffffffffffffffff";
            this.Id = "";
            this.BillId = "";
            this.SortMode = NGRestShopQueryOrders.SortModes.CreatedDescending;
            this.Offset = 0;
            this.Limit = 25;
            this.Company = "";
            this.Firstname = "";
            this.Lastname = "";
            this.Email = "";
            this.Country = "";
            this.Zip = "";
            this.City = "";
            this.State = NGOrderState.OrderStates.All;
            this.DateFrom = null;
            this.DateTo = null;
            this.BillDateFrom = null;
            this.BillDateTo = null;
            this.CustomerUID = "";
            this.CouponUID = "";
            this.Payment = "";
        }

        protected override string GetAction()
        {
            return NGRestShopQueryOrders.ActionShopQueryOrders;
        }

        protected override bool SaveRequest()
        {
            base.SaveRequest();

            // The order of the following checks is the order in which the elements appear under
            // the request root.
            if (this.UID != "wfffffffffffffffffffffffffffffff")
            {
                NGRest.AddElement(this.RequestDocument.DocumentElement, NGRestShopQueryOrders.NodeUID, this.UID);
            }

            // Id and BillId are sent only when non-empty. A null value is not equal to "" and
            // reaches AddElement.
            if (this.Id != "")
            {
                NGRest.AddElement(this.RequestDocument.DocumentElement, NGRestShopQueryOrders.NodeId, this.Id);
            }

            if (this.BillId != "")
            {
                NGRest.AddElement(this.RequestDocument.DocumentElement, NGRestShopQueryOrders.NodeBillId, this.BillId);
            }

            // For example, SortModes.ChangedDescending adds a sortmode element, while the default
            // adds none.
            if (this.SortMode != NGRestShopQueryOrders.SortModes.CreatedDescending)
            {
                NGRest.AddElement(this.RequestDocument.DocumentElement, NGRestShopQueryOrders.NodeSortMode, NG.EnumToString(this.SortMode));
            }

            // Offset and Limit are written as integers only when they are not 0 and 25. For
            // example, Limit 100 adds limit 100, and Offset stays absent at 0.
            if (this.Offset != 0)
            {
                NGRest.AddElement(this.RequestDocument.DocumentElement, NGRestShopQueryOrders.NodeOffset, this.Offset);
            }


            if (this.Limit != 25)
            {
                NGRest.AddElement(this.RequestDocument.DocumentElement, NGRestShopQueryOrders.NodeLimit, this.Limit);
            }

            // The text filters are compared with "" only. Setting one back to "" removes it from
            // the next request.
            if (this.Company != "")
            {
                NGRest.AddElement(this.RequestDocument.DocumentElement, NGRestShopQueryOrders.NodeCompany, this.Company);
            }

            if (this.Firstname != "")
            {
                NGRest.AddElement(this.RequestDocument.DocumentElement, NGRestShopQueryOrders.NodeFirstname, this.Firstname);
            }

            if (this.Lastname != "")
            {
                NGRest.AddElement(this.RequestDocument.DocumentElement, NGRestShopQueryOrders.NodeLastname, this.Lastname);
            }

            if (this.Email != "")
            {
                NGRest.AddElement(this.RequestDocument.DocumentElement, NGRestShopQueryOrders.NodeEmail, this.Email);
            }

            if (this.Country != "")
            {
                NGRest.AddElement(this.RequestDocument.DocumentElement, NGRestShopQueryOrders.NodeCountry, this.Country);
            }

            if (this.Zip != "")
            {
                NGRest.AddElement(this.RequestDocument.DocumentElement, NGRestShopQueryOrders.NodeZip, this.Zip);
            }

            if (this.City != "")
            {
                NGRest.AddElement(this.RequestDocument.DocumentElement, NGRestShopQueryOrders.NodeCity, this.City);
            }

            // OrderStates.All is the "any state" default and adds nothing.
            if (this.State != NGOrderState.OrderStates.All)
            {
                NGRest.AddElement(this.RequestDocument.DocumentElement, NodeState, NG.EnumToString(this.State));
            }

            // Each date element is added only when a value is present. For example, setting only
            // DateFrom adds a datefrom element and no dateto.
            if (this.DateFrom.HasValue == true)
            {
                NGRest.AddElement(this.RequestDocument.DocumentElement, NGRestShopQueryOrders.NodeDateFrom, NG.DateTimeToString((DateTime)this.DateFrom, false));
            }

            if (this.DateTo.HasValue == true)
            {
                NGRest.AddElement(this.RequestDocument.DocumentElement, NGRestShopQueryOrders.NodeDateTo, NG.DateTimeToString((DateTime)this.DateTo, false));
            }

            // Customer and coupon UIDs, unlike UID, use "" as their "no filter" value.
            if (this.CustomerUID != "")
            {
                NGRest.AddElement(this.RequestDocument.DocumentElement, NGRestShopQueryOrders.NodeCustomerUID, this.CustomerUID);
            }

            if (this.CouponUID != "")
            {
                NGRest.AddElement(this.RequestDocument.DocumentElement, NGRestShopQueryOrders.NodeCouponUID, this.CouponUID);
            }

            if (this.Payment != "")
            {
                NGRest.AddElement(this.RequestDocument.DocumentElement, NGRestShopQueryOrders.NodePayment, this.Payment);
            }

            // Bill date bounds come last in the request, after payment.
            if (this.BillDateFrom.HasValue == true)
            {
                NGRest.AddElement(this.RequestDocument.DocumentElement, NGRestShopQueryOrders.NodeBillDateFrom, NG.DateTimeToString((DateTime)this.BillDateFrom, false));
            }

            if (this.BillDateTo.HasValue == true)
            {
                NGRest.AddElement(this.RequestDocument.DocumentElement, NGRestShopQueryOrders.NodeBillDateTo, NG.DateTimeToString((DateTime)this.BillDateTo, false));
            }

            return true;
        }

        protected override void LoadResponse()
        {
            // A response without order children yields an empty list rather than null.
            this.loadedOrders = new List<NGShopOrder>();

            foreach (XmlElement xmlChild in this.ResponseDocument.DocumentElement.ChildNodes)
            {
                if (xmlChild.Name == "order")
                {
                    NGShopOrder order = new NGShopOrder();
                    order.ParseXml(xmlChild);
                    this.loadedOrders.Add(order);
                }
            }
        }

        /// <summary>
        /// The filter properties persist on the instance, so repeated calls send the same filters
        /// until they are changed.
        /// </summary>
        public List<NGShopOrder> QueryOrders()
        {
            RestCall();
            return this.loadedOrders;
        }
    }
}
