/*
 * Describes a check-box field whose default value starts as the text NG.BoolToString(false)
 * returns, and which adds three optional strings: ValueCaption, PageSuccess and SendTo. Loading
 * and saving extend the shared chain, each string stored as its own child element and left out
 * when empty.
 */
using ZalvaRo;
using System.Xml.Linq;

namespace NGPluginParagraphFormNS
{
    public class NGFormItemCheckBox : NGFormItemWithDefaultValue
    {
        #region Constants

        public new const string TypeID = "CheckBox";

        #endregion Constants

        #region Node Names

        const string NodeValueCaption = "valuecaption";
        const string NodePageSuccess = "pagesuccess";
        const string NodeSendTo = "sendto";

        #endregion Node Names

        #region Member Variables

        protected string valueCaption = "";
        protected string pageSuccess = "";
        private string sendTo = "";

        #endregion Member Variables

        #region Public Properties

        public string ValueCaption
        {
            get { return valueCaption; }
            set
            {
                if (value != valueCaption) { valueCaption = value; OnPropertyChanged("ValueCaption"); }
            }
        }

        public string PageSuccess
        {
            get { return pageSuccess; }
            set
            {
                if (value != pageSuccess) { pageSuccess = value; OnPropertyChanged("PageSuccess"); }
            }
        }

        public string SendTo
        {
            get { return sendTo; }
            set
            {
                if (value != sendTo) { sendTo = value; OnPropertyChanged("SendTo"); }
            }
        }
        #endregion Public Properties

        #region Cconstructor/Deestructor

        public NGFormItemCheckBox()
        {
            itemType = NGFormItemCheckBox.TypeID;
            // Writes the field directly, so no change event fires during construction; a default
            // element in loaded XML overrides it later through LoadFromXML.
            defaultValue = NG.BoolToString(false);
        }

        #endregion Constructor/Destructor

        #region Public Methods

        /// <summary>
        /// Each lookup reads the first matching child, and missing children leave the current
        /// value. These assignments go through the setters, so bound views are notified during
        /// loading.
        /// </summary>
        public override void LoadFromXML(XElement node)
        {
            base.LoadFromXML(node);

            if (node.Element(NodeValueCaption) != null)
            {
                ValueCaption = node.Element(NodeValueCaption).Value;
            }
            if (node.Element(NodePageSuccess) != null)
            {
                PageSuccess = node.Element(NodePageSuccess).Value;
            }
            if (node.Element(NodeSendTo) != null)
            {
                SendTo = node.Element(NodeSendTo).Value;
            }
        }

        /// <summary>
        /// Empty strings are skipped, so loading the saved XML finds no element and keeps the empty
        /// initial value; child order is the base elements first, then valuecaption, pagesuccess
        /// and sendto.
        /// </summary>
        public override void SaveToXML(XElement node)
        {
            base.SaveToXML(node);

            if (ValueCaption != "")
            {
                node.Add(new XElement(NodeValueCaption, ValueCaption));
            }
            if (PageSuccess != "")
            {
                node.Add(new XElement(NodePageSuccess, PageSuccess));
            }
            if (SendTo != "")
            {
                node.Add(new XElement(NodeSendTo, SendTo));
            }

        }
        #endregion Public Methods
    }
}
