/*
 * Saves one customer on the server and returns the object UID and change UID the server reports
 * back. SaveCustomer stores the customer and the keep flag, then calls RestCall. SaveRequest adds
 * a "customer" element after base.SaveRequest and lets the customer serialise itself into it with
 * ToXml. LoadResponse reads the two UIDs from the response root.
 */
using System.Xml;

namespace ZalvaRo
{
    public class NGRestShopSaveCustomer : NGRestObjectBase
    {
        private const string ActionShopSaveCustomer = "shop.savecustomer";
        private const string NodeKeepChangeUID = "keepchangeuid";

        NGShopCustomer customerToSave;
        NGObjectUIDandChangeUID objectUIDAndChangeUID;
        bool keepChangeUID;

        protected override string GetAction()
        {
            return NGRestShopSaveCustomer.ActionShopSaveCustomer;
        }

        protected override bool SaveRequest()
        {
            base.SaveRequest();
            // The returned element is the one ToXml fills, so the customer data sits inside this
            // "customer" child of the request root.
            XmlElement customer = NGRest.AddElement(this.RequestDocument.DocumentElement, "customer");
            this.customerToSave.ToXml(customer);
            // The keep flag becomes an attribute on the customer element, not a separate child. It
            // is added only when true and after ToXml has run.
            if (keepChangeUID == true)
            {
                NGRest.AddAttribute(customer, NodeKeepChangeUID, true);
            }
            return true;
        }

        protected override void LoadResponse()
        {
            // A new result is made on each response, so a UID missing from the response stays
            // unset on this object instead of carrying over from an earlier save.
            this.objectUIDAndChangeUID = new NGObjectUIDandChangeUID();

            foreach (XmlElement xmlChild in this.ResponseDocument.DocumentElement.ChildNodes)
            {
                // The two checks are independent. With repeated UID children, the last of each
                // kind wins.
                if (xmlChild.Name == NodeObjectUID)
                {
                    this.objectUIDAndChangeUID.ObjectUID = xmlChild.InnerText;
                }

                if (xmlChild.Name == NodeChangeUID)
                {
                    this.objectUIDAndChangeUID.ChangeUID = xmlChild.InnerText;
                }

            }
        }

        /// <summary>
        /// Equivalent to SaveCustomer(customer, false), which omits the keep attribute.
        /// </summary>
        public NGObjectUIDandChangeUID SaveCustomer(NGShopCustomer customerToSave)
        {
            return SaveCustomer(customerToSave, false);
        }

        public NGObjectUIDandChangeUID SaveCustomer(NGShopCustomer customerToSave, bool keepChangeUID)
        {
            this.customerToSave = customerToSave;
            this.keepChangeUID = keepChangeUID;
            RestCall();
            return this.objectUIDAndChangeUID;
        }
    }
}
