/*
 * Builds and reads a package XML document: a package root whose head holds caption, id, version,
 * priority, product, optional text and a signature, followed by an items list. Writing hashes a
 * caller-supplied iv with the id and each item URL, in item order, and stores the lowercase hex
 * digest as the signature. Reading rebuilds the object, fills its items, then recomputes that hash
 * with the same iv and throws if it differs from the stored value. Item elements are written and
 * read by DrabeTecItem, and the shared element names come from the DrabeTecReceipt base.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Security.Cryptography;

namespace SoltaTia
{
    public class DrabeTecInfo : DrabeTecReceipt
    {
        protected const string NodePriority = "priority";
        protected const string NodeOptional = "optional";

        public List<DrabeTecItem> Items { get; private set; }
        public int Priority { get; private set; }
        public string Optional { get; private set; }


        public DrabeTecInfo(string caption, string id, Version version, string product, int priority, string optional):base(caption,id, version, product)
        {
            Priority = priority;
            Optional = optional;
            Items = new List<DrabeTecItem>();
        }

        /// <summary>
        /// Concatenates iv, Id and every item Url with no separators, so caption, version,
        /// priority, product and optional text do not affect the result, while reordering items
        /// changes it. For example, iv "a", Id "b" and one item "c" hash the UTF-8 string "abc".
        /// </summary>
        private string CalculateSignature(string iv)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(iv);
            builder.Append(Id);
            foreach (DrabeTecItem item in Items)
            {
                builder.Append(item.Url);
            }
            return SHA256(builder.ToString());
        }

        public XDocument CreateXDocument(string iv)
        {
            XDocument document = new XDocument();
            XElement packageElement = new XElement(NodePackage);
            document.Add(packageElement);
            XElement headElement = new XElement(NodeHead);
            headElement.Add(new XElement(NodeCaption, Caption));
            headElement.Add(new XElement(NodeId, Id));
            headElement.Add(new XElement(NodeVersion, Version.ToString()));
            headElement.Add(new XElement(NodePriority, Priority.ToString()));
            headElement.Add(new XElement(NodeProduct, Product));
            // An empty Optional writes no element, and reading maps a missing element back to an
            // empty string, so both forms round-trip the same way.
            if(Optional != "")
            {
                headElement.Add(new XElement(NodeOptional, Optional));
            }
            headElement.Add(new XElement(NodeSignature, CalculateSignature(iv)));
            packageElement.Add(headElement);
            XElement itemsElement = new XElement(NodeItems);
            packageElement.Add(itemsElement);
            foreach (DrabeTecItem item in Items)
            {
                itemsElement.Add(item.CreateXElement());
            }
            return document;
        }

        public static string SHA256(string input)
        {
            SHA256 sha256 = System.Security.Cryptography.SHA256.Create();
            byte[] inputBytes = Encoding.UTF8.GetBytes(input);
            byte[] hashBytes = sha256.ComputeHash(inputBytes);

            StringBuilder hexString = new StringBuilder();
            for (int i = 0; i < hashBytes.Length; i++)
            {
                // Each byte becomes two uppercase hex digits, for example 0xAB gives "AB", which
                // the lowercasing below turns into "ab"; 32 hash bytes give 64 characters.
                hexString.Append(hashBytes[i].ToString("X2"));
            }
            return hexString.ToString().ToLowerInvariant();
        }

        internal static DrabeTecInfo CreateFromXDocument(XDocument document, string iv)
        {
            // First throws InvalidOperationException if package, head or items is absent; a
            // missing caption, id or version element fails on its Value, and Version.Parse or
            // Int32.Parse throws on malformed text.
            XElement rootElement = document.Descendants(NodePackage).First();
            XElement headElement = rootElement.Descendants(NodeHead).First();
            XElement productElement = headElement.Element(NodeProduct);
            string product = productElement != null ? productElement.Value : "";

            DrabeTecInfo info = new DrabeTecInfo(headElement.Element(NodeCaption).Value,
                headElement.Element(NodeId).Value, Version.Parse(headElement.Element(NodeVersion).Value),
                product,
                Int32.Parse(headElement.Elements(NodePriority).First().Value),
                headElement.Element(NodeOptional)==null?"": headElement.Element(NodeOptional).Value);
            
            XElement itemsElement = rootElement.Descendants(NodeItems).First();
            foreach (var element in itemsElement.Descendants())
            {
                info.Items.Add(DrabeTecItem.CreateFromXElement(element));
            }
            // Items must already be added here because the recomputed signature reads them; using
            // a different iv than the one used when writing also fails this check.
            XElement signatureElement = headElement.Descendants(NodeSignature).First();
            if(signatureElement.Value != info.CalculateSignature(iv))
            {
                throw new Exception("Illegal Signature");
            }

            return info;
        }
    }
}
