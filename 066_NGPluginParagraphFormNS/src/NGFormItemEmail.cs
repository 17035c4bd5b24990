/*
 * Describes an email field with a text default and a ReplyTo flag, saved as a replyto child
 * element only when the flag is set.
 */
using ZalvaRo;
using System.Linq;
using System.Xml.Linq;

namespace NGPluginParagraphFormNS
{
    public class NGFormItemEmail : NGFormItemWithDefaultValue
    {
        #region Constants

        public new const string TypeID = "Email";

        #endregion Constants

        #region Node Names

        const string NodeReplyTo = "replyto";

        #endregion Node Names

        #region Member Variables

        private bool replyto;

        #endregion Member Variables

        #region Public Properties

        public bool ReplyTo
        {
            get { return replyto; }
            set
            {
                // Besides ReplyTo, the setter also raises DisplayCaption for anything bound to the
                // caption text.
                if (value != replyto) { replyto = value; OnPropertyChanged("ReplyTo"); OnPropertyChanged("DisplayCaption"); }
            }
        }
        #endregion Public Properties

        #region Constructor/Destructor

        public NGFormItemEmail()
        {
            itemType = NGFormItemEmail.TypeID;
        }

        #endregion Constructor/Destructor

        #region Public Methods

        /// <summary>
        /// The flag field is assigned directly, so loading raises no ReplyTo notification; only the
        /// first replyto child counts, and a missing one keeps the current flag.
        /// </summary>
        public override void LoadFromXML(XElement node)
        {
            base.LoadFromXML(node);

            if (node.Elements(NodeReplyTo).Count() > 0)
            {
                replyto = NG.StringToBool(node.Elements(NodeReplyTo).First().Value);
            }
        }

        /// <summary>
        /// A false flag writes nothing, which on reload leaves the field at its initial false.
        /// </summary>
        public override void SaveToXML(XElement node)
        {
            base.SaveToXML(node);

            if (ReplyTo)
            {
                node.Add(new XElement(NodeReplyTo, NG.BoolToString(true)));
            }
        }
        #endregion Public Methods
    }
}
