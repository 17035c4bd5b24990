/*
 * Searches customers on the server with optional filters, sorting and paging set through public
 * properties before QueryCustomers is called. The constructor fixes a default for every property.
 * SaveRequest then adds a request element only for properties that differ from those defaults, in
 * a fixed order after base.SaveRequest. LoadResponse collects every "customer" child of the
 * response root into a new list, which QueryCustomers returns after RestCall.
 */
using System.Collections.Generic;
using System.Xml;

namespace ZalvaRo
{
    public class NGRestShopQueryCustomers : NGRestObjectBase
    {
        private const string ActionShopQueryCustomers = "shop.querycustomers";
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

        /// <summary>
        /// Replaced by a new list on each response, so a list returned by an earlier QueryCustomers
        /// call is not changed by later calls.
        /// </summary>
        private List<NGShopCustomer> loadedCustomers;

        /// <summary>
        /// The constructor's fixed value works as the "no UID filter" marker; any other value is
        /// sent as the uid element.
        /// </summary>
        public string UID { get; set; }

        /// <summary>
        /// The chosen member is sent as text through NG.EnumToString. CreatedDescending is the
        /// default and is never sent.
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

        /// <summary>
        /// These defaults decide what SaveRequest omits. Changing one here without changing the
        /// matching comparison in SaveRequest would make that value always be sent, or never be
        /// sent.
        /// </summary>
        public NGRestShopQueryCustomers()
        {
            this.UID = "wfffffffffffffffffffffffffffffff";
            this.SortMode = NGRestShopQueryCustomers.SortModes.CreatedDescending;
            this.Offset = 0;
            this.Limit = 25;
            this.Company = "";
            this.Firstname = "";
            this.Lastname = "";
            this.Email = "";
            this.Country = "";
            this.Zip = "";
            this.City = "";
        }

        protected override string GetAction()
        {
            return NGRestShopQueryCustomers.ActionShopQueryCustomers;
        }

        protected override bool SaveRequest()
        {
            base.SaveRequest();

            // Each filter below is added only when it differs from its constructor default. A
            // value explicitly set equal to the default is therefore indistinguishable from an
            // unset one and is not sent.
            if (this.UID != "wfffffffffffffffffffffffffffffff")
            {
                NGRest.AddElement(this.RequestDocument.DocumentElement, NGRestShopQueryCustomers.NodeUID, this.UID);
            }

            // For example, SortMode ChangedAscending adds a sortmode element with the EnumToString
            // text, while CreatedDescending adds nothing.
            if (this.SortMode != NGRestShopQueryCustomers.SortModes.CreatedDescending)
            {
                NGRest.AddElement(this.RequestDocument.DocumentElement, NGRestShopQueryCustomers.NodeSortMode, NG.EnumToString(this.SortMode));
            }

            // Offset and Limit go out as integers only when they are not 0 and 25. For example,
            // Offset 50 with Limit 25 adds just an offset element of 50.
            if (this.Offset != 0)
            {
                NGRest.AddElement(this.RequestDocument.DocumentElement, NGRestShopQueryCustomers.NodeOffset, this.Offset);
            }

            if (this.Limit != 25)
            {
                NGRest.AddElement(this.RequestDocument.DocumentElement, NGRestShopQueryCustomers.NodeLimit, this.Limit);
            }

            // The text filters are compared with "" only. A null value is not equal to "" and is
            // passed on to AddElement.
            if (this.Company != "")
            {
                NGRest.AddElement(this.RequestDocument.DocumentElement, NGRestShopQueryCustomers.NodeCompany, this.Company);
            }

            if (this.Firstname != "")
            {
                NGRest.AddElement(this.RequestDocument.DocumentElement, NGRestShopQueryCustomers.NodeFirstname, this.Firstname);
            }

            if (this.Lastname != "")
            {
                NGRest.AddElement(this.RequestDocument.DocumentElement, NGRestShopQueryCustomers.NodeLastname, this.Lastname);
            }

            if (this.Email != "")
            {
                NGRest.AddElement(this.RequestDocument.DocumentElement, NGRestShopQueryCustomers.NodeEmail, this.Email);
            }

            if (this.Country != "")
            {
                NGRest.AddElement(this.RequestDocument.DocumentElement, NGRestShopQueryCustomers.NodeCountry, this.Country);
            }

            if (this.Zip != "")
            {
                NGRest.AddElement(this.RequestDocument.DocumentElement, NGRestShopQueryCustomers.NodeZip, this.Zip);
            }

            if (this.City != "")
            {
                NGRest.AddElement(this.RequestDocument.DocumentElement, NGRestShopQueryCustomers.NodeCity, this.City);
            }

            return true;
        }

        protected override void LoadResponse()
        {
            // An empty response gives an empty list rather than null. Children with other names
            // are skipped.
            this.loadedCustomers = new List<NGShopCustomer>();

            foreach (XmlElement xmlChild in this.ResponseDocument.DocumentElement.ChildNodes)
            {
                if (xmlChild.Name == "customer")
                {
                    NGShopCustomer customer = new NGShopCustomer();
                    customer.ParseXml(xmlChild);
                    this.loadedCustomers.Add(customer);
                }
            }
        }

        /// <summary>
        /// Set the filter properties before this call; they persist on the instance, so a second
        /// call repeats the same filters unless they are changed.
        /// </summary>
        public List<NGShopCustomer> QueryCustomers()
        {
            RestCall();
            return this.loadedCustomers;
        }
    }
}
