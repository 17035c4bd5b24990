/*
 * Holds the caption, id, product and version shared by a package and its receipt, and writes or
 * reads them as a flat receipt XML document. The protected element names are reused by the
 * DrabeTecInfo subclass for its package head.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace SoltaTia
{
    public class DrabeTecReceipt
    {
        protected const string NodePackage = "package";
        protected const string NodeReceipt = "receipt";
        protected const string NodeHead = "head";
        protected const string NodeItems = "items";
        protected const string NodeCaption = "caption";
        protected const string NodeId = "id";
        protected const string NodeVersion = "version";
        protected const string NodeSignature = "signature";
        protected const string NodeProduct = "product";

        public string Caption { get; protected set; }
        public string Id { get; protected set; }
        public string Product { get; protected set; }
        public Version Version { get; protected set; }

        public DrabeTecReceipt(string caption, string id, Version version, string product)
        {
            Caption = caption;
            Id = id;
            Version = version;
            Product = product;
        }

        /// <summary>
        /// Unlike the package head, the receipt carries no priority, optional text or signature.
        /// </summary>
        public XDocument CreateXDocumentForReceipt()
        {
            XDocument document = new XDocument();
            XElement receiptElement = new XElement(NodeReceipt);
            document.Add(receiptElement);
            receiptElement.Add(new XElement(NodeCaption, Caption));
            receiptElement.Add(new XElement(NodeId, Id));
            receiptElement.Add(new XElement(NodeProduct, Product));
            receiptElement.Add(new XElement(NodeVersion, Version.ToString()));

            return document;
        }

        /// <summary>
        /// Caption, id and version are found as descendants at any depth, and First throws if one
        /// is missing; product is looked up only as a direct child and defaults to an empty string
        /// when absent.
        /// </summary>
        public static DrabeTecReceipt CreateReceiptFromXDocument(XDocument document)
        {
            XElement receiptElement = document.Descendants(NodeReceipt).First();
            XElement productElement = receiptElement.Element(NodeProduct);
            string product = productElement != null ? productElement.Value : "";

            return new DrabeTecReceipt(receiptElement.Descendants(NodeCaption).First().Value,
                receiptElement.Descendants(NodeId).First().Value, Version.Parse(receiptElement.Descendants(NodeVersion).First().Value), product);
        }
    }
}
