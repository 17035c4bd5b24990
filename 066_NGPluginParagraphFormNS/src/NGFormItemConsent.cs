/*
 * Describes a consent field that is mandatory from construction on and carries an optional
 * ValueCaption, stored as a valuecaption child element beside the shared caption and mandatory
 * elements.
 */
using ZalvaRo;
using System.Xml.Linq;

namespace NGPluginParagraphFormNS
{
    public class NGFormItemConsent : NGFormItem
    {
        #region Constants

        public new const string TypeID = "Consent";

        #endregion Constants

        #region Node Names

        const string NodeValueCaption = "valuecaption";

        #endregion Node Names

        #region Member Variables

        protected string valueCaption = "";
        protected string consent = "";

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
        #endregion Public Properties

        #region Constructor/Destructor

        public NGFormItemConsent()
        {
            itemType = NGFormItemConsent.TypeID;
            // Set through the property, so Mandatory and DisplayCaption notifications are raised,
            // though no handler can be attached yet inside the constructor.
            Mandatory = true;
        }

        #endregion Constructor/Destructor

        #region Public Methods

        /// <summary>
        /// Only the first valuecaption child is read, through the setter; without one the value
        /// stays as it was.
        /// </summary>
        public override void LoadFromXML(XElement node)
        {
            base.LoadFromXML(node);

            if (node.Element(NodeValueCaption) != null)
            {
                ValueCaption = node.Element(NodeValueCaption).Value;
            }
        }

        /// <summary>
        /// An empty ValueCaption adds no element, so a reload keeps the empty initial value.
        /// </summary>
        public override void SaveToXML(XElement node)
        {
            base.SaveToXML(node);

            if (ValueCaption != "")
            {
                node.Add(new XElement(NodeValueCaption, ValueCaption));
            }
        }
        #endregion Public Methods
    }
}
