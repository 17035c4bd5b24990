/*
 * Fetches a stock count relative to a previous change UID. GetStockCount stores the UID and calls
 * RestCall. SaveRequest adds that one element to the request root without calling
 * base.SaveRequest. LoadResponse converts the "stockcount" child's text through NG.StringToInt
 * into stockCount, which is returned.
 */
using System.Xml;

namespace ZalvaRo
{
    public class NGRestShopGetStockCount : NGRestObjectBase
    {
        private const string ActionShopGetStockCount = "shop.getstockcount";
        private const string NodeStockCount = "stockcount";

        /// <summary>
        /// Overwritten by GetStockCount before each call, so an empty argument goes out empty
        /// rather than as this default.
        /// </summary>
        private string previousChangeUID = "w0000000000000000000000000000000";
        int stockCount;

        protected override bool SaveRequest()
        {
            NGRest.AddElement(this.RequestDocument.DocumentElement, NodePreviousChangeUID, this.previousChangeUID);
            return true;
        }

        protected override void LoadResponse()
        {
            foreach (XmlElement xmlChild in this.ResponseDocument.DocumentElement.ChildNodes)
            {
                // With several "stockcount" children, the last one read wins.
                if (xmlChild.Name == NGRestShopGetStockCount.NodeStockCount)
                {
                    this.stockCount = NG.StringToInt(xmlChild.InnerText);
                }
            }
        }

        protected override string GetAction()
        {
            return ActionShopGetStockCount;
        }

        public int GetStockCount(string previousChangeUID)
        {
            this.previousChangeUID = previousChangeUID;
            RestCall();
            return this.stockCount;
        }
    }
}
