/*
 * Asks the server to create an order item for a given object UID and returns the item it sends
 * back. CreateOrderItem stores the UID and calls RestCall. SaveRequest adds the UID under the
 * request root after base.SaveRequest. LoadResponse turns an "item" child of the response root
 * into the NGShopOrderItem that CreateOrderItem returns.
 */
using System.Xml;

namespace ZalvaRo
{
    public class NGRestShopCreateOrderItem : NGRestObjectBase
    {
        private const string ActionShopCreateOrderItem = "shop.createorderitem";

        NGShopOrderItem orderItem;
        string objectUID;

        protected override string GetAction()
        {
            return NGRestShopCreateOrderItem.ActionShopCreateOrderItem;
        }

        protected override bool SaveRequest()
        {
            base.SaveRequest();
            NGRest.AddElement(this.RequestDocument.DocumentElement, NodeObjectUID, this.objectUID);
            return true;
        }

        protected override void LoadResponse()
        {
            foreach (XmlElement xmlChild in this.ResponseDocument.DocumentElement.ChildNodes)
            {
                // If the response root holds several "item" children, each one replaces the one
                // before, so the last one is returned.
                if (xmlChild.Name == "item")
                {
                    this.orderItem = new NGShopOrderItem();
                    this.orderItem.ParseXml(xmlChild);
                }
            }
        }

        public NGShopOrderItem CreateOrderItem(string objectUID)
        {
            this.objectUID = objectUID;
            RestCall();
            return this.orderItem;
        }
    }
}
