/*
 * Asks the server for the count of deleted coupons for a given previous change UID and returns it.
 * GetCouponCountDeleted replaces the default change UID with its argument, calls RestCall and
 * returns the number LoadResponse parses from the couponcountdeleted element.
 */
namespace ZalvaRo
{
    public class NGRestShopGetCouponCountDeleted : NGRestObjectBase
    {
        private const string ActionShopGetCouponCountDeleted = "shop.getcouponcountdeleted";
        private const string NodeCouponCountDeleted = "couponcountdeleted";

        string previousChangeUID = "w0000000000000000000000000000000";

        /// <summary>
        /// Not reset between calls, so a response without couponcountdeleted returns the previous
        /// count, or 0 on the first.
        /// </summary>
        int couponCountDeleted;

        protected override bool SaveRequest()
        {
            AddElement(RequestDocument.DocumentElement, NodePreviousChangeUID, previousChangeUID);

            return true; 
        }
        protected override void LoadResponse()
        {
            foreach (System.Xml.XmlElement resultNode in ResponseDocument.DocumentElement.ChildNodes)
            {
                if (resultNode.Name == NodeCouponCountDeleted) couponCountDeleted = NG.StringToInt(resultNode.InnerText);
            }
        }

        protected override string GetAction()
        {
            return ActionShopGetCouponCountDeleted;
        }

        public int GetCouponCountDeleted(string previousChangeUID)
        {
            this.previousChangeUID = previousChangeUID;
            RestCall();

            return couponCountDeleted;
        }
    }
}
