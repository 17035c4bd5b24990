/*
 * Describes one mail template (sender address and name, a copy recipient, subject, text, a
 * bill-creation flag, an order state to switch to, and attachments) as a bindable object that
 * converts to and from XML. ToXml writes only the fields that differ from their initial values,
 * plus the attachments. ParseXml sets only the fields whose elements it finds and does not clear
 * first. Because the omitted values equal the field initializers, parsing into a new instance
 * restores them. The XmlElement and string constructors build the attachments container before
 * parsing, and the document and text methods wrap these two core methods.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Xml;
using System.Windows;
using System.IO;

namespace ZalvaRo
{
    public class NGShopMailTemplate : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Unlike the value properties, this has a public setter and raises no PropertyChanged when
        /// it is replaced; the parameterless constructor ensures it starts out non-null.
        /// </summary>
        public NGAttachments Attachments { get; set; }

        public string SenderMail
        {
            get { return senderMail; }
            set
            {
                if (senderMail != value)
                {
                    senderMail = value;
                    OnPropertyChanged("SenderMail");
                }
            }
        }

        public string SenderName
        {
            get { return senderName; }
            set
            {
                if (senderName != value)
                {
                    senderName = value;
                    OnPropertyChanged("SenderName");
                }
            }
        }

        public string Copy
        {
            get { return copy; }
            set
            {
                if (copy != value)
                {
                    copy = value;
                    OnPropertyChanged("Copy");
                }
            }
        }

        public string Subject
        {
            get { return subject; }
            set
            {
                if (subject != value)
                {
                    subject = value;
                    OnPropertyChanged("Subject");
                }
            }
        }

        public string Text
        {
            get { return text; }
            set
            {
                if (text != value)
                {
                    text = value;
                    OnPropertyChanged("Text");
                }
            }
        }

        public bool CreateBill
        {
            get { return createBill; }
            set
            {
                if (createBill != value)
                {
                    createBill = value;
                    OnPropertyChanged("CreateBill");
                }
            }
        }

        public NGOrderState.OrderStates ChangeState
        {
            get { return changeState; }
            set
            {
                if (changeState != value)
                {
                    changeState = value;
                    OnPropertyChanged("ChangeState");
                }
            }
        }

        /// <summary>
        /// It is protected, so derived classes can raise notifications through it as well.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        // node
        public const string NodeMail = "mail";
        private const string NodeSenderMail = "sendermail";
        private const string NodeSenderName = "sendername";
        private const string NodeCopy = "copy";
        private const string NodeSubject = "subject";
        private const string NodeCreateBill = "createbill";
        private const string NodeChangedState = "changestate";
        private const string NodeText = "text";

        private string senderMail = "";
        private string senderName = "";
        private string copy = "";
        private string subject = "";
        private string text = "";
        private bool createBill = false;
        /// <summary>
        /// All is the state that ToXml leaves out, and ParseXml passes it as the second argument to
        /// NG.StringToEnum.
        /// </summary>
        private NGOrderState.OrderStates changeState = NGOrderState.OrderStates.All;

        public NGShopMailTemplate()
        {
            Attachments = new NGAttachments();
        }

        /// <summary>
        /// Chains to the parameterless constructor, so Attachments exists before ParseXml reaches
        /// an attachments element.
        /// </summary>
        public NGShopMailTemplate(XmlElement node) : this()
        {
            this.ParseXml(node);
        }

        public NGShopMailTemplate(String xml) : this()
        {
            this.ParseString(xml);
        }

        public virtual void ToXml(XmlElement nodeMail)
        {
            if (this.SenderMail != "")
            {
                NGRest.AddElement(nodeMail, NodeSenderMail, this.SenderMail);
            }

            if (this.SenderName != "")
            {
                NGRest.AddElement(nodeMail, NodeSenderName, this.SenderName);
            }

            if (this.Copy != "")
            {
                NGRest.AddElement(nodeMail, NodeCopy, this.Copy);
            }

            if (this.Subject != "")
            {
                NGRest.AddElement(nodeMail, NodeSubject, this.Subject);
            }

            if (this.Text != "")
            {
                NGRest.AddElement(nodeMail, NodeText, this.Text);
            }

            // false is never written, so an absent createbill element stands for false.
            if (this.CreateBill == true)
            {
                NGRest.AddElement(nodeMail, NodeCreateBill, this.CreateBill);
            }

            if (this.ChangeState != NGOrderState.OrderStates.All)
            {
                NGRest.AddElement(nodeMail, NodeChangedState, NG.EnumToString(this.ChangeState));
            }

            Attachments.ToDomXml(nodeMail);
        }

        /// <summary>
        /// Nothing is reset here, so parsing into an instance that already holds values keeps those
        /// the XML does not mention; only a freshly built instance matches the serialized content
        /// exactly. Each child node must be an element because of the foreach cast.
        /// </summary>
        public virtual void ParseXml(XmlElement nodeMail)
        {
            foreach (XmlElement nodeKey in nodeMail.ChildNodes)
            {
                if (nodeKey.Name == NodeSenderMail) { this.SenderMail = nodeKey.InnerText; }
                if (nodeKey.Name == NodeSenderName) { this.SenderName = nodeKey.InnerText; }
                if (nodeKey.Name == NodeCopy) { this.Copy = nodeKey.InnerText; }
                if (nodeKey.Name == NodeSubject) { this.Subject = nodeKey.InnerText; }
                if (nodeKey.Name == NodeText) { this.Text = nodeKey.InnerText; }
                if (nodeKey.Name == NodeCreateBill) { this.CreateBill = NG.StringToBool(nodeKey.InnerText); }
                if (nodeKey.Name == NodeChangedState) { this.ChangeState = NG.StringToEnum<NGOrderState.OrderStates>(nodeKey.InnerText, NGOrderState.OrderStates.All); }
                if (nodeKey.Name == "attachments") { Attachments.ParseDomXml(nodeKey); }
            }
        }

        /// <summary>
        /// Converts class to XmlDocument
        /// </summary>
        /// <returns></returns>
        public XmlDocument ToXmlDocument()
        {
            XmlDocument doc = new XmlDocument();

            XmlElement nodeMail = doc.CreateElement(NodeMail);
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
            // No XML declaration and no indentation are written, so the text is one mail element.
            // NGShopMailTemplates.ToStringList stores exactly this form.
            using (StringWriter strW = new StringWriter())
            {
                using (XmlTextWriter xmlW = new XmlTextWriter(strW))
                {
                    this.ToXmlDocument().WriteTo(xmlW);
                    return strW.ToString();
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

        public void CloneTo(NGShopMailTemplate other)
        {
            other.SenderMail    = this.SenderMail;
            other.SenderName    = this.SenderName;
            other.Copy          = this.Copy;
            other.Subject       = this.Subject;
            other.Text          = this.Text;
            other.CreateBill    = this.CreateBill;
            other.ChangeState   = this.ChangeState;

            // The target keeps its own NGAttachments instance and fills it by parsing the string
            // form of this template's attachments, so the two templates do not share one
            // attachments object.
            other.Attachments.ParseString(this.Attachments.ToString());
        }

        public NGShopMailTemplate Clone()
        {
            NGShopMailTemplate clone = new NGShopMailTemplate();
            this.CloneTo(clone);
            return clone;
        }
    }
}
