/*
 * Sends a delete request for one order and ignores the response body. DeleteOrder stores the
 * object UID and the optional change UID, then calls RestCall. SaveRequest adds both values under
 * the request root after base.SaveRequest.
 */
namespace ZalvaRo
{
    public class NGRestShopDeleteOrder : NGRestObjectBase
    {
        private const string ActionShopDeleteOrder = "shop.deleteorder";

        private string objectUID;

        private string changeUID;

        protected override string GetAction()
        {
            return NGRestShopDeleteOrder.ActionShopDeleteOrder;
        }

        protected override bool SaveRequest()
        {
            base.SaveRequest();
            NGRest.AddElement(this.RequestDocument.DocumentElement, NodeObjectUID, this.objectUID);
            // No emptiness check is made, so the default empty change UID is still written as an
            // element.
            NGRest.AddElement(this.RequestDocument.DocumentElement, NodeChangeUID, this.changeUID);
            return true;
        }

        public void DeleteOrder(string objectUID, string changeUID = "")
        {
            this.objectUID = objectUID;
            this.changeUID = changeUID;
            RestCall();
        }

        protected override void LoadResponse()
        {
        }
    }
}
