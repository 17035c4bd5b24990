/*
 * Loads one customer, either by object UID or as the next customer after a change UID. Both public
 * methods set the fields and call RestCall. SaveRequest adds each field under the request root
 * only when it is non-empty, after base.SaveRequest. LoadResponse parses a "customer" child into
 * loadedCustomer, which both methods return.
 */
using System.Xml;

namespace ZalvaRo
{
    public class NGRestShopLoadCustomer : NGRestObjectBase
    {
        private const string ActionShopLoadCustomer = "shop.loadcustomer";

        private string objectUID = "";
        private string previousChangeUID = "";

        NGShopCustomer loadedCustomer;

        protected override string GetAction()
        {
            return NGRestShopLoadCustomer.ActionShopLoadCustomer;
        }

        protected override bool SaveRequest()
        {
            base.SaveRequest();

            // An empty object UID is left out of the request. This is how LoadNextCustomer sends
            // only the previous change UID.
            if (this.objectUID != "")
            {
                NGRest.AddElement(this.RequestDocument.DocumentElement, NodeObjectUID, this.objectUID);
            }

            if (this.previousChangeUID != "")
            {
                NGRest.AddElement(this.RequestDocument.DocumentElement, NodePreviousChangeUID, this.previousChangeUID);
            }

            return true;
        }

        protected override void LoadResponse()
        {
            // Cleared first, so a response without a customer child returns null rather than the
            // customer from an earlier call. With several customer children, the last one wins.
            this.loadedCustomer = null;
            foreach (XmlElement xmlChild in this.ResponseDocument.DocumentElement.ChildNodes)
            {
                if (xmlChild.Name == "customer")
                {
                    this.loadedCustomer = new NGShopCustomer();
                    this.loadedCustomer.ParseXml(xmlChild);
                }
            }
        }

        /// <summary>
        /// Reuse across calls leaves the earlier previous change UID set, and it is sent too.
        /// </summary>
        public NGShopCustomer LoadCustomer(string objectUID)
        {
            this.objectUID = objectUID;
            RestCall();
            return this.loadedCustomer;
        }

        public NGShopCustomer LoadNextCustomer(string previousChangeUID)
        {
            // Clearing objectUID keeps a UID from an earlier LoadCustomer call on the same
            // instance out of this request.
            this.objectUID = "";
            this.previousChangeUID = previousChangeUID;
            // An empty argument is replaced by the fixed default, so next-mode always sends a
            // previous change UID element. For example, LoadNextCustomer("") sends the default,
            // and LoadNextCustomer(x) sends x.
            if (this.previousChangeUID == "")
            {
                this.previousChangeUID = "w0000000000000000000000000000000";
            }

            RestCall();
            return this.loadedCustomer;
        }
    }
}
