/*
 * Asks the server for the latest order change UID. SaveRequest adds nothing and does not call
 * base.SaveRequest. LoadResponse copies the change UID child's text into lastObjectChangeUID,
 * which GetLastObjectChangeUIDOrder returns once RestCall has run.
 */
using System.Xml;

namespace ZalvaRo
{
    public class NGRestShopGetLastChangeUIDOrder : NGRestObjectBase
    {
        private const string ActionShopGetLastChangeUIDOrder = "shop.getlastchangeuidorder";

        string lastObjectChangeUID;

        protected override bool SaveRequest()
        {
            return true;
        }

        protected override void LoadResponse()
        {
            foreach (XmlElement xmlChild in this.ResponseDocument.DocumentElement.ChildNodes)
            {
                // Other children are skipped. A repeated change UID child overwrites the earlier
                // value.
                if (xmlChild.Name == NodeChangeUID)
                {
                    this.lastObjectChangeUID = xmlChild.InnerText;
                }

            }
        }

        protected override string GetAction()
        {
            return ActionShopGetLastChangeUIDOrder;
        }

        public string GetLastObjectChangeUIDOrder()
        {
            RestCall();
            return this.lastObjectChangeUID;
        }
    }
}
