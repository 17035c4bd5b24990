/*
 * Asks the server for a coupon count for a given previous change UID and returns it.
 * GetCouponCount replaces the default change UID with its argument, calls RestCall and returns the
 * number LoadResponse parses from the couponcount element.
 */
namespace ZalvaRo
{
    public class NGRestShopGetCouponCount : NGRestObjectBase
    {
        private const string ActionShopGetCouponCount = "shop.getcouponcount";
        private const string NodeCouponCount = "couponcount";

        string previousChangeUID = "w0000000000000000000000000000000";

        /// <summary>
        /// Not reset between calls, so a response without couponcount returns the previous count,
        /// or 0 on the first.
        /// </summary>
        int couponCount;

        protected override bool SaveRequest()
        {
            AddElement(RequestDocument.DocumentElement, NodePreviousChangeUID, previousChangeUID);

            return true; 
        }
        protected override void LoadResponse()
        {
            foreach (System.Xml.XmlElement resultNode in ResponseDocument.DocumentElement.ChildNodes)
            {
                if (resultNode.Name == NodeCouponCount) couponCount = NG.StringToInt(resultNode.InnerText);
            }
        }

        protected override string GetAction()
        {
            return ActionShopGetCouponCount;
        }

        public int GetCouponCount(string previousChangeUID)
        {
            this.previousChangeUID = previousChangeUID;
            RestCall();

            return couponCount;
        }
    }
}
