/*
 * Asks the server for the latest customer change UID. SaveRequest adds nothing and skips
 * base.SaveRequest. LoadResponse copies the text of the response's change UID child into
 * lastObjectChangeUID, which GetLastObjectChangeUIDCustomer returns after RestCall.
 */
using System.Xml;

namespace ZalvaRo
{
    public class NGRestShopGetLastChangeUIDCustomer : NGRestObjectBase
    {
        private const string ActionShopGetLastChangeUIDCustomer = "shop.getlastchangeuidcustomer";

        string lastObjectChangeUID;

        protected override bool SaveRequest()
        {
            return true;
        }

        protected override void LoadResponse()
        {
            foreach (XmlElement xmlChild in this.ResponseDocument.DocumentElement.ChildNodes)
            {
                // Only a child named like NodeChangeUID counts. With several such children, the
                // last one read wins.
                if (xmlChild.Name == NodeChangeUID)
                {
                    this.lastObjectChangeUID = xmlChild.InnerText;
                }
            }
        }

        protected override string GetAction()
        {
            return ActionShopGetLastChangeUIDCustomer;
        }

        public string GetLastObjectChangeUIDCustomer()
        {
            RestCall();
            return this.lastObjectChangeUID;
        }
    }
}
