/*
 * Fetches the count of deleted orders relative to a previous change UID. GetOrderCountDeleted
 * stores the UID and calls RestCall. SaveRequest adds it as the only request element and does not
 * call base.SaveRequest. LoadResponse converts the "ordercountdeleted" child with NG.StringToInt
 * into the value handed back.
 */
using System.Xml;

namespace ZalvaRo
{
    public class NGRestShopGetOrderCountDeleted : NGRestObjectBase
    {
        private const string ActionShopGetOrderCountDeleted = "shop.getordercountdeleted";
        private const string NodeOrderCountDeleted = "ordercountdeleted";

        /// <summary>
        /// The public method always overwrites this default, so it does not stand in for an empty
        /// argument. An empty string is sent unchanged.
        /// </summary>
        private string previousChangeUID = "w0000000000000000000000000000000";
        int orderCountDeleted;

        protected override bool SaveRequest()
        {
            NGRest.AddElement(this.RequestDocument.DocumentElement, NodePreviousChangeUID, this.previousChangeUID);
            return true;
        }

        protected override void LoadResponse()
        {
            foreach (XmlElement xmlChild in this.ResponseDocument.DocumentElement.ChildNodes)
            {
                // If the count element is repeated, the last one read determines the result.
                if (xmlChild.Name == NGRestShopGetOrderCountDeleted.NodeOrderCountDeleted)
                {
                    this.orderCountDeleted = NG.StringToInt(xmlChild.InnerText);
                }
            }
        }

        protected override string GetAction()
        {
            return ActionShopGetOrderCountDeleted;
        }

        public int GetOrderCountDeleted(string previousChangeUID)
        {
            this.previousChangeUID = previousChangeUID;
            RestCall();
            return this.orderCountDeleted;
        }
    }
}
