/*
 * Retrieves the next deleted order after a given change UID, as an object UID and change UID pair.
 * GetNextOrderDeleted stores the UID and calls RestCall. SaveRequest adds the UID after
 * base.SaveRequest when it is not empty. LoadResponse parses the object child of the response into
 * loadedOrderDeleted.
 */
using System.Xml;

namespace ZalvaRo
{
    public class NGRestShopGetNextOrderDeleted : NGRestObjectBase
    {
        private const string ActionShopGetNextOrderDeleted = "shop.getnextorderdeleted";

        private string previousChangeUID = "";

        NGObjectUIDandChangeUID loadedOrderDeleted;

        protected override string GetAction()
        {
            return NGRestShopGetNextOrderDeleted.ActionShopGetNextOrderDeleted;
        }

        protected override bool SaveRequest()
        {

            base.SaveRequest();

            // An empty argument leaves the previous change UID element out entirely. No default
            // value is substituted, unlike LoadNextOrder.
            if (this.previousChangeUID != "")
            {
                NGRest.AddElement(this.RequestDocument.DocumentElement, NodePreviousChangeUID, this.previousChangeUID);
            }
            return true;
        }

        protected override void LoadResponse()
        {
            // Pre-creating the result means a response with no object child gives back a fresh,
            // unparsed instance rather than null or the previous call's result.
            loadedOrderDeleted = new NGObjectUIDandChangeUID();

            foreach (XmlElement xmlChild in this.ResponseDocument.DocumentElement.ChildNodes)
            {
                // When several object children are present, the last one parsed is the one
                // returned.
                if (xmlChild.Name == NodeObject)
                {
                    loadedOrderDeleted = new NGObjectUIDandChangeUID();
                    loadedOrderDeleted.ParseXml(xmlChild);
                }
            }
        }

        public NGObjectUIDandChangeUID GetNextOrderDeleted(string previousChangeUID)
        {
            this.previousChangeUID = previousChangeUID;

            RestCall();

            return this.loadedOrderDeleted;
        }
    }
}
