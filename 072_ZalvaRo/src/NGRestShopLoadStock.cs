/*
 * Loads stock records, either by object UID or as the next record after a change UID. GetStock
 * wraps the load and returns just the stock value. The public methods set the fields and call
 * RestCall. SaveRequest adds each non-empty field under the request root after base.SaveRequest.
 * LoadResponse parses a "stock" child into loadedStock.
 */
using System.Xml;

namespace ZalvaRo
{
    public class NGRestShopLoadStock : NGRestObjectBase
    {
        private const string ActionShopLoadStock = "shop.loadstock";
        private string objectUID = "";
        private string previousChangeUID = "";

        NGShopStock loadedStock;

        protected override string GetAction()
        {
            return NGRestShopLoadStock.ActionShopLoadStock;
        }

        protected override bool SaveRequest()
        {
            base.SaveRequest();

            if (this.objectUID != "")
            {
                NGRest.AddElement(this.RequestDocument.DocumentElement, NodeObjectUID, this.objectUID);
            }

            if (this.previousChangeUID != "")
            {
                NGRest.AddElement(this.RequestDocument.DocumentElement, NodePreviousChangeUID, this.previousChangeUID);
            }

            return true;
        }

        protected override void LoadResponse()
        {
            // Cleared first so that a response with no "stock" child leaves null here. A repeated
            // stock child means the last one parsed is kept.
            this.loadedStock = null;
            foreach (XmlElement xmlChild in this.ResponseDocument.DocumentElement.ChildNodes)
            {
                if (xmlChild.Name == "stock")
                {
                    this.loadedStock = new NGShopStock();
                    this.loadedStock.ParseXml(xmlChild);
                }
            }
        }

        /// <summary>
        /// Returns only the Stock value of the loaded record. An NGRestNotFoundException raised
        /// during the load becomes null, and any other exception propagates to the caller.
        /// </summary>
        public int? GetStock(string objectUID)
        {
            try
            {
                LoadStock(objectUID);
                return this.loadedStock.Stock;
            }
            catch (NGRestNotFoundException)
            {
                return null;
            }
        }

        /// <summary>
        /// previousChangeUID is not cleared here. A value left by an earlier LoadNextStock on the
        /// same instance is sent together with the object UID.
        /// </summary>
        public NGShopStock LoadStock(string objectUID)
        {
            this.objectUID = objectUID;
            RestCall();
            return this.loadedStock;
        }

        public NGShopStock LoadNextStock(string previousChangeUID)
        {
            this.previousChangeUID = previousChangeUID;
            // Clearing the object UID keeps a UID from an earlier LoadStock out of this next-mode
            // request.
            this.objectUID = "";

            // An empty argument is replaced by the fixed default, so a previous change UID element
            // is always sent in next-mode.
            if (this.previousChangeUID == "")
            {
                this.previousChangeUID = "w0000000000000000000000000000000";
            }

            RestCall();
            return this.loadedStock;
        }
    }
}
