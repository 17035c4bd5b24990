/*
 * Sends a delete request for one customer and reads nothing back. DeleteCustomer stores the object
 * UID and the optional change UID, then calls RestCall. SaveRequest writes both values as children
 * of the request root, after base.SaveRequest.
 */
namespace ZalvaRo
{
    public class NGRestShopDeleteCustomer : NGRestObjectBase
    {
        private const string ActionShopDeleteCustomer = "shop.deletecustomer";

        private string objectUID;

        private string changeUID;

        protected override string GetAction()
        {
            return NGRestShopDeleteCustomer.ActionShopDeleteCustomer;
        }

        protected override bool SaveRequest()
        {
            base.SaveRequest();
            NGRest.AddElement(this.RequestDocument.DocumentElement, NodeObjectUID, this.objectUID);
            // The change UID element is added even when the value is empty, so the default call
            // DeleteCustomer(uid) still sends an empty change UID element.
            NGRest.AddElement(this.RequestDocument.DocumentElement, NodeChangeUID, this.changeUID);
            return true;
        }

        public void DeleteCustomer(string objectUID, string changeUID = "")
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
