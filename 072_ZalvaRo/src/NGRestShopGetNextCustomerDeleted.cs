/*
 * Retrieves the next deleted customer after a given change UID, as an object UID paired with a
 * change UID. GetNextCustomerDeleted stores the UID and calls RestCall. SaveRequest adds the UID
 * after base.SaveRequest, but only when it is non-empty. LoadResponse parses the response's object
 * child into the pair that is returned.
 */
using System.Xml;

namespace ZalvaRo
{
    public class NGRestShopGetNextCustomerDeleted : NGRestObjectBase
    {
        private const string ActionShopGetNextCustomerDeleted = "shop.getnextcustomerdeleted";

        private string previousChangeUID = "";

        NGObjectUIDandChangeUID loadedCustomerDeleted;

        protected override string GetAction()
        {
            return NGRestShopGetNextCustomerDeleted.ActionShopGetNextCustomerDeleted;
        }

        protected override bool SaveRequest()
        {

            base.SaveRequest();

            // Unlike LoadNextCustomer, an empty previous change UID is not swapped for a default
            // here. The element is simply left out of the request.
            if (this.previousChangeUID != "")
            {
                NGRest.AddElement(this.RequestDocument.DocumentElement, NodePreviousChangeUID, this.previousChangeUID);
            }
            return true;
        }

        protected override void LoadResponse()
        {
            // Starting from a new instance means a response without an object child returns a
            // newly constructed NGObjectUIDandChangeUID instead of null. It also means the pair
            // from an earlier call is never returned.
            loadedCustomerDeleted = new NGObjectUIDandChangeUID();

            foreach (XmlElement xmlChild in this.ResponseDocument.DocumentElement.ChildNodes)
            {
                // Each object child gets its own instance, so with several children the last one
                // parsed is returned.
                if (xmlChild.Name == NodeObject)
                {
                    loadedCustomerDeleted = new NGObjectUIDandChangeUID();
                    loadedCustomerDeleted.ParseXml(xmlChild);
                }
            }
        }

        public NGObjectUIDandChangeUID GetNextCustomerDeleted(string previousChangeUID)
        {
            this.previousChangeUID = previousChangeUID;

            RestCall();

            return this.loadedCustomerDeleted;
        }
    }
}
