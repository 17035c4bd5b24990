/*
 * Fetches an order count relative to a previous change UID. GetOrderCount stores the UID and calls
 * RestCall. SaveRequest adds that single element to the request root, without calling
 * base.SaveRequest. LoadResponse converts the "ordercount" child's text with NG.StringToInt into
 * orderCount, which is returned.
 */
using System.Xml;

namespace ZalvaRo
{
    public class NGRestShopGetOrderCount : NGRestObjectBase
    {
        private const string ActionShopGetOrderCount = "shop.getordercount";
        private const string NodeOrderCount = "ordercount";

        /// <summary>
        /// GetOrderCount assigns this field before each call, so the initial value is overwritten.
        /// An empty argument is sent as an empty value.
        /// </summary>
        private string previousChangeUID = "w0000000000000000000000000000000";
        int orderCount;

        protected override bool SaveRequest()
        {
            NGRest.AddElement(this.RequestDocument.DocumentElement, NodePreviousChangeUID, this.previousChangeUID);
            return true;
        }

        protected override void LoadResponse()
        {
            foreach (XmlElement xmlChild in this.ResponseDocument.DocumentElement.ChildNodes)
            {
                // The last "ordercount" child read sets the returned count.
                if (xmlChild.Name == NGRestShopGetOrderCount.NodeOrderCount)
                {
                    this.orderCount = NG.StringToInt(xmlChild.InnerText);
                }
            }
        }

        protected override string GetAction()
        {
            return ActionShopGetOrderCount;
        }

        public int GetOrderCount(string previousChangeUID)
        {
            this.previousChangeUID = previousChangeUID;
            RestCall();
            return this.orderCount;
        }
    }
}
