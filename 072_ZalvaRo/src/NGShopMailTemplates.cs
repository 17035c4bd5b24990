/*
 * Keeps an observable list of mail templates and stores it as XML, with one mail element per
 * template under a parent element. The list can be written to or read from a file, a string or a
 * whole document, or kept as a list of XML strings, one per template.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using System.IO;

namespace ZalvaRo
{
    public class NGShopMailTemplates : ObservableCollection<NGShopMailTemplate>
    {
        private const string NodeMails = "mails";

        public void ToXml(XmlElement parentNode)
        {
            foreach (NGShopMailTemplate template in this)
            {
                XmlElement nodeMail = NGRest.AddElement(parentNode, NGShopMailTemplate.NodeMail);
                template.ToXml(nodeMail);
            }
        }

        /// <summary>
        /// Converts class to XmlDocument
        /// </summary>
        /// <returns></returns>
        public XmlDocument ToXmlDocument()
        {
            XmlDocument doc = new XmlDocument();

            // The root element has the same name as each entry, so a saved file holds mail
            // elements nested inside a mail root. ParseXml looks only at the direct children, so
            // the root name does not matter when reading.
            XmlElement nodeMail = doc.CreateElement(NGShopMailTemplate.NodeMail);
            doc.AppendChild(nodeMail);

            this.ToXml(nodeMail);

            return doc;
        }

        /// <summary>
        /// Converts class to string
        /// </summary>
        /// <returns>XML-String</returns>
        public override string ToString()
        {
            using (StringWriter strW = new StringWriter())
            {
                using (XmlTextWriter xmlW = new XmlTextWriter(strW))
                {
                    this.ToXmlDocument().WriteTo(xmlW);
                    return strW.ToString();
                }
            }
        }

        public void ParseXml(XmlElement nodeElement)
        {
            // Clear raises a collection Reset, and each template added afterwards raises its own
            // Add notification. Child elements with other names are skipped.
            this.Clear();
            foreach (XmlElement nodeMail in nodeElement.ChildNodes)
            {
                if (nodeMail.Name == NGShopMailTemplate.NodeMail)
                {
                    this.Add(new NGShopMailTemplate(nodeMail));
                }
            }
        }

        public void ParseXmlDocument(XmlDocument document)
        {
            this.ParseXml(document.DocumentElement);
        }

        public void ParseString(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            this.ParseXmlDocument(doc);
        }

        public void Save(string filename)
        {
            this.ToXmlDocument().Save(filename);
        }

        public void Load(string filename)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(filename);
            this.ParseXmlDocument(doc);
        }

        /// <summary>
        /// Each string must be a complete XML document for one template, in the form that
        /// ToStringList produces through NGShopMailTemplate.ToString.
        /// </summary>
        public void ParseStringList(List<string> stringItems)
        {
            this.Clear();
            foreach (string xml in stringItems)
            {
                this.Add(new NGShopMailTemplate(xml));
            }
        }

        public List<string> ToStringList()
        {
            List<string> list = new List<string>();
            foreach(NGShopMailTemplate template in this)
            {
                list.Add(template.ToString());
            }
            return list;
        }
    }
}
