/*
 * Abstract base for items that keep a default value as plain text in a default child element. The
 * DefaultValue setter announces DisplayDefaultValue too, which subclasses override to format the
 * same text, as the date and number items do.
 */
using ZalvaRo;
using System.Linq;
using System.Xml.Linq;

namespace NGPluginParagraphFormNS
{
    public abstract class NGFormItemWithDefaultValue : NGFormItem
    {
        #region Node Names

        public const string NodeDefaultValue = "default";

        #endregion Node Names

        #region Member Variables

        protected string defaultValue = "";

        #endregion Member variables

        #region Public Properties

        public string DefaultValue
        {
            get { return defaultValue; }
            set
            {
                if (value != defaultValue) { defaultValue = value; OnPropertyChanged("DefaultValue"); OnPropertyChanged("DisplayDefaultValue"); }
            }
        }

        /// <summary>
        /// Returns the raw text here; overrides must derive their result from DefaultValue, because
        /// DisplayDefaultValue is only raised alongside it.
        /// </summary>
        public virtual string DisplayDefaultValue
        {
            get { return DefaultValue; }
        }
        #endregion Public Properties

        #region Public Methods

        public override void LoadFromXML(XElement node)
        {
            base.LoadFromXML(node);

            if (node.Elements(NodeDefaultValue).Count() > 0)
            {
                DefaultValue = node.Elements(NodeDefaultValue).First().Value;
            }
        }

        public override void SaveToXML(XElement node)
        {
            base.SaveToXML(node);

            // An empty default writes nothing, so empty and absent defaults round-trip the same
            // way.
            if (DefaultValue != "")
            {
                node.Add(new XElement(NodeDefaultValue, DefaultValue));
            }
        }

        #endregion Public Methods
    }
}
