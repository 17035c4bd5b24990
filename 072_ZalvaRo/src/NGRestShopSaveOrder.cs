/*
 * Saves one order on the server and returns the object UID and change UID from the response.
 * SaveOrder stores the order and the keep flag, then calls RestCall. SaveRequest adds an "order"
 * element after base.SaveRequest and has the order write itself into it through ToXml.
 * LoadResponse collects the two UIDs from the response root.
 */
using System.Xml;

namespace ZalvaRo
{
    public class NGRestShopSaveOrder : NGRestObjectBase
    {
        private const string ActionShopSaveOrder = "shop.saveorder";
        private const string NodeKeepChangeUID = "keepchangeuid";

        NGShopOrder orderToSave;
        NGObjectUIDandChangeUID objectUIDAndChangeUID;
        bool keepChangeUID;

        protected override string GetAction()
        {
            return NGRestShopSaveOrder.ActionShopSaveOrder;
        }

        protected override bool SaveRequest()
        {
            base.SaveRequest();
            // ToXml writes into this element, so the order's data ends up nested in the "order"
            // child of the request root.
            XmlElement order = NGRest.AddElement(this.RequestDocument.DocumentElement, "order");
            this.orderToSave.ToXml(order);
            // Added as an attribute of the order element, only when the flag is true, after the
            // order's own XML has been written.
            if (keepChangeUID == true)
            {
                NGRest.AddAttribute(order, NodeKeepChangeUID, true);
            }
            return true;
        }

        protected override void LoadResponse()
        {
            // A new pair is created for each response, so a UID the server leaves out stays unset
            // instead of being kept from a previous save.
            this.objectUIDAndChangeUID = new NGObjectUIDandChangeUID();

            foreach (XmlElement xmlChild in this.ResponseDocument.DocumentElement.ChildNodes)
            {
                // The checks are independent. If a UID child is repeated, its last occurrence is
                // kept.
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
        /// Equivalent to SaveOrder(order, false), so no keep attribute is sent.
        /// </summary>
        public NGObjectUIDandChangeUID SaveOrder(NGShopOrder orderToSave)
        {
            return SaveOrder(orderToSave, false);
        }

        public NGObjectUIDandChangeUID SaveOrder(NGShopOrder orderToSave, bool keepChangeUID)
        {
            this.orderToSave = orderToSave;
            this.keepChangeUID = keepChangeUID;
            RestCall();
            return this.objectUIDAndChangeUID;
        }
    }
}
