/*
 * Fetches the count of deleted customers relative to a previous change UID.
 * GetCustomerCountDeleted stores the UID and calls RestCall. SaveRequest adds that value as the
 * only element it writes, without calling base.SaveRequest. LoadResponse reads the
 * "customercountdeleted" child through NG.StringToInt into the number that is returned.
 */
using System.Xml;

namespace ZalvaRo
{
    public class NGRestShopGetCustomerCountDeleted : NGRestObjectBase
    {
        private const string ActionShopGetCustomerCountDeleted = "shop.getcustomercountdeleted";
        private const string NodeCustomerCountDeleted = "customercountdeleted";

        /// <summary>
        /// The public method replaces this default before every call, so the default is not used
        /// for an empty argument. The empty string goes out as the element's value.
        /// </summary>
        private string previousChangeUID = "w0000000000000000000000000000000";
        int customerCountDeleted;

        protected override bool SaveRequest()
        {
            NGRest.AddElement(this.RequestDocument.DocumentElement, NodePreviousChangeUID, this.previousChangeUID);
            return true;
        }

        protected override void LoadResponse()
        {
            foreach (XmlElement xmlChild in this.ResponseDocument.DocumentElement.ChildNodes)
            {
                // If more than one matching child arrives, the last one decides the returned
                // count.
                if (xmlChild.Name == NGRestShopGetCustomerCountDeleted.NodeCustomerCountDeleted)
                {
                    this.customerCountDeleted = NG.StringToInt(xmlChild.InnerText);
                }
            }
        }

        protected override string GetAction()
        {
            return ActionShopGetCustomerCountDeleted;
        }

        public int GetCustomerCountDeleted(string previousChangeUID)
        {
            this.previousChangeUID = previousChangeUID;
            RestCall();
            return this.customerCountDeleted;
        }
    }
}
