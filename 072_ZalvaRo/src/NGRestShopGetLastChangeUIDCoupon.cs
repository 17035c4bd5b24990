/*
 * Asks the server for the last coupon change UID and returns it. SaveRequest adds no content;
 * GetLastObjectChangeUIDCoupon calls RestCall and returns the change UID text that LoadResponse
 * found.
 */
using System;

namespace ZalvaRo
{
    public class NGRestShopGetLastChangeUIDCoupon : NGRestObjectBase
    {
        private const string ActionShopGetLastChangeUIDCoupon = "shop.getlastchangeuidcoupon";
        /// <summary>
        /// Stays null until a response carries a change UID element.
        /// </summary>
        string lastObjectChangeUID;

        protected override bool SaveRequest()
        {
            return true;
        }
        protected override void LoadResponse()
        {
            foreach (System.Xml.XmlElement resultNode in ResponseDocument.DocumentElement.ChildNodes)
            {
                if (resultNode.Name == NodeChangeUID) lastObjectChangeUID = resultNode.InnerText;
            }
        }

        protected override string GetAction()
        {
            return ActionShopGetLastChangeUIDCoupon;
        }

        public String GetLastObjectChangeUIDCoupon()
        {
            RestCall();

            return lastObjectChangeUID;
        }
    }
}
