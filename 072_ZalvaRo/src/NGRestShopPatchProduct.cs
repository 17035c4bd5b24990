/*
 * Sends a product patch to the server and returns the change UID it reports. PatchProduct keeps
 * the patch for SaveRequest, which has the patch write itself into the request root, calls
 * RestCall and returns the change_uid text that LoadResponse found.
 */
using System;
using System.Xml;

namespace ZalvaRo
{
    public class NGRestShopPatchProduct : NGRest
    {
        private const string ActionPatchProduct = "shop.patchproduct";
        private const string NodeChangeUID = "change_uid";

        private NGProductPatch patchToSave;
        /// <summary>
        /// Not reset between calls; null until a response carries change_uid.
        /// </summary>
        private String changeUID;

        protected override string GetAction()
        {
            return ActionPatchProduct;
        }

        protected override bool SaveRequest()
        {
            patchToSave.ToXml(RequestDocument.DocumentElement);

            return true;
        }

        protected override void LoadResponse()
        {
            foreach (XmlElement resultNode in ResponseDocument.DocumentElement.ChildNodes)
            {
                if (resultNode.Name == NodeChangeUID) changeUID = resultNode.InnerText;
            }
        }

        public String PatchProduct(NGProductPatch patch)
        {
            patchToSave = patch;
            RestCall();

            return changeUID;
        }
    }
}
