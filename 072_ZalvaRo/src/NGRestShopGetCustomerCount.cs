/*
 * Fetches a customer count from the server, relative to a previous change UID. GetCustomerCount
 * stores the UID and calls RestCall. SaveRequest adds only that value to the request root and does
 * not call base.SaveRequest. LoadResponse converts the text of the "customercount" child with
 * NG.StringToInt into the value the method returns.
 */
using System.Xml;

namespace ZalvaRo
{
    public class NGRestShopGetCustomerCount : NGRestObjectBase
    {
        private const string ActionShopGetCustomerCount = "shop.getcustomercount";
        private const string NodeCustomerCount = "customercount";

        /// <summary>
        /// GetCustomerCount overwrites this initial value before every call. An empty argument is
        /// therefore sent as it is rather than being replaced by this default.
        /// </summary>
        private string previousChangeUID = "w0000000000000000000000000000000";
        int customerCount;

        protected override bool SaveRequest()
        {
            NGRest.AddElement(this.RequestDocument.DocumentElement, NodePreviousChangeUID, this.previousChangeUID);
            return true;
        }

        protected override void LoadResponse()
        {
            foreach (XmlElement xmlChild in this.ResponseDocument.DocumentElement.ChildNodes)
            {
                // With several "customercount" children, the last one read sets the count.
                if (xmlChild.Name == NGRestShopGetCustomerCount.NodeCustomerCount)
                {
                    this.customerCount = NG.StringToInt(xmlChild.InnerText);
                }
            }
        }

        protected override string GetAction()
        {
            return ActionShopGetCustomerCount;
        }

        public int GetCustomerCount(string previousChangeUID)
        {
            this.previousChangeUID = previousChangeUID;
            RestCall();
            return this.customerCount;
        }
    }
}
