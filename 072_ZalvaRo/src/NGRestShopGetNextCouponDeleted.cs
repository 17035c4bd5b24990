/*
 * Fetches the next deleted coupon after a given change UID as a pair of object UID and change UID.
 * GetNextCouponDeleted stores the change UID for SaveRequest, calls RestCall and returns the pair
 * LoadResponse built.
 */
namespace ZalvaRo
{
    public class NGRestShopGetNextCouponDeleted : NGRestObjectBase
    {
        private const string ActionShopGetNextCouponDeleted = "shop.getnextcoupondeleted";

        NGObjectUIDandChangeUID loadedCouponDeleted;

        string previousChangeUID = "";

        protected override string GetAction()
        {
            return ActionShopGetNextCouponDeleted;
        }


        protected override bool SaveRequest()
        {
            base.SaveRequest();
            // An empty change UID leaves the previouschangeuid element out of the request
            // entirely.
            if (previousChangeUID != "")
            {
                AddElement(RequestDocument.DocumentElement, NodePreviousChangeUID, previousChangeUID);
            }
            return true;
        }

        protected override void LoadResponse()
        {
            // A blank pair is made first, so a response without an object element still returns a
            // non-null value; if several object elements arrive, the last one wins.
            loadedCouponDeleted = new NGObjectUIDandChangeUID();

            foreach (System.Xml.XmlElement resultNode in ResponseDocument.DocumentElement.ChildNodes)
            {
                if (resultNode.Name == NodeObject)
                {
                    loadedCouponDeleted = new NGObjectUIDandChangeUID();
                    loadedCouponDeleted.ParseXml(resultNode);
                }
            }
        }

        public NGObjectUIDandChangeUID GetNextCouponDeleted(string previousChangeUID)
        {
            this.previousChangeUID = previousChangeUID;
            RestCall();

            return loadedCouponDeleted;
        }
    }
}
