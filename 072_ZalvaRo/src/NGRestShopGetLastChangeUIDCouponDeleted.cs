/*
 * Asks the server for the last change UID of deleted coupons and returns it. SaveRequest adds no
 * content; GetLastObjectChangeUIDCouponDeleted calls RestCall and returns the change UID text
 * LoadResponse found.
 */
using System;

namespace ZalvaRo
{
    public class NGRestShopGetLastChangeUIDCouponDeleted : NGRestObjectBase
    {
        private const string ActionShopGetLastChangeUIDCouponDeleted = "shop.getlastchangeuidcoupondeleted";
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
            return ActionShopGetLastChangeUIDCouponDeleted;
        }

        public String GetLastObjectChangeUIDCouponDeleted()
        {
            RestCall();

            return lastObjectChangeUID;
        }
    }
}
