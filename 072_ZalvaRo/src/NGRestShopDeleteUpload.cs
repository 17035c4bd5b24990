/*
 * Asks the server to delete a named uploaded file of an object and reports whether the server
 * found it. DeleteUpdate stores the UID and file name for SaveRequest, calls RestCall and returns
 * the found flag that LoadResponse reads.
 */
using System;
using System.Xml;

namespace ZalvaRo
{
    public class NGRestShopDeleteUpload : NGRest
    {
        private const string ActionShopDeleteUpload = "shop.deleteupload";
        private const string NodeObjectUID = "objectuid";
        private const string NodeFilename = "filename";
        private const string NodeFound = "found";

        string objectUID = "";
        string filename = "";
        /// <summary>
        /// Not reset between calls, so a response without a found element returns the previous
        /// call's value, or false on the first.
        /// </summary>
        bool found;

        protected override string GetAction()
        {
            return ActionShopDeleteUpload;
        }

        protected override bool SaveRequest()
        {
            AddElement(RequestDocument.DocumentElement, NodeObjectUID, objectUID);
            AddElement(RequestDocument.DocumentElement, NodeFilename, filename);

            return true;
        }

        protected override void LoadResponse()
        {
            foreach (XmlElement resultNode in ResponseDocument.DocumentElement.ChildNodes)
            {
                if (resultNode.Name == NodeFound) found = NG.StringToBool(resultNode.InnerText);
            }
        }

        public Boolean DeleteUpdate(string orderUID, string filename)
        {
            this.objectUID = orderUID;
            this.filename = filename;

            RestCall();
            return found;
        }
    }
}
