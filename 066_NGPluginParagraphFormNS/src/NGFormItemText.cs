/*
 * Describes a single-line text field with a text default plus Placeholder, MaxLength and
 * AutoComplete settings. Each setting maps to one optional child element that SaveToXML writes
 * only when it differs from its initial value: an empty placeholder, a zero length or the Default
 * mode. Loading reads each through its setter, so bindings are notified.
 */
using ZalvaRo;
using System.Linq;
using System.Xml.Linq;

namespace NGPluginParagraphFormNS
{
    public class NGFormItemText : NGFormItemWithDefaultValue
    {
        #region Constants

        public new const string TypeID = "Text";

        #endregion Constants

        #region Node Names

        public const string NodePlaceholder = "placeholder";
        public const string NodeAutoComplete = "autocomplete";
        public const string NodeMaxLength = "maxlength";

        #endregion Node Names

        #region Member Variables

        private string placeholder = "";
        /// <summary>
        /// Zero is the initial value and is never written to XML, so a reload without the element
        /// keeps zero.
        /// </summary>
        int maxlength;
        AutoCompleteModes autoComplete;

        #endregion Member Variables

        #region Constructor/Destructor

        public NGFormItemText()
        {
            itemType = NGFormItemText.TypeID;
        }
        #endregion Constructor/Destructor

        #region Public Properties

        public string Placeholder
        {
            get { return placeholder; }
            set
            {
                if (value != placeholder) { placeholder = value; OnPropertyChanged("Placeholder"); }
            }
        }

        public int MaxLength
        {
            get { return maxlength; }
            set
            {
                if (value != maxlength) { maxlength = value; OnPropertyChanged("MaxLength"); }
            }
        }

        public AutoCompleteModes AutoComplete
        {
            get { return autoComplete; }
            set
            {
                if (value != autoComplete) { autoComplete = value; OnPropertyChanged("AutoComplete"); }
            }
        }
        /// <summary>
        /// Default is the first member, value 0, which SaveToXML compares against to leave it out.
        /// </summary>
        public enum AutoCompleteModes
        {
            Default,
            On,
            Off
        };

        #endregion Public Properties

        #region Public Methods

        public override void LoadFromXML(XElement node)
        {
            base.LoadFromXML(node);

            if (node.Elements(NodePlaceholder).Count() > 0)
            {
                Placeholder = node.Elements(NodePlaceholder).First().Value;
            }
            if (node.Elements(NodeAutoComplete).Count() > 0)
            {
                // Passes Default as the second argument of NG.StringToEnum; the setter raises
                // AutoComplete only if the result differs from the current mode.
                AutoComplete = NG.StringToEnum<AutoCompleteModes>(node.Elements(NodeAutoComplete).First().Value, AutoCompleteModes.Default);
            }
            if (node.Elements(NodeMaxLength).Count() > 0)
            {
                // The text goes through NG.StringToInt before the setter stores it.
                MaxLength = NG.StringToInt(node.Elements(NodeMaxLength).First().Value);
            }
        }

        public override void SaveToXML(XElement node)
        {
            base.SaveToXML(node);

            if (Placeholder != "")
            {
                node.Add(new XElement(NodePlaceholder, Placeholder));
            }
            // Writes On or Off through NG.EnumToString, and Default stays implicit, e.g. a saved
            // On round-trips through the autocomplete element while Default produces none.
            if (AutoComplete != 0)
            {
                node.Add(new XElement(NodeAutoComplete, NG.EnumToString(AutoComplete)));
            }
            if (MaxLength != 0)
            {
                node.Add(new XElement(NodeMaxLength, NG.IntToString(MaxLength)));
            }
        }

        #endregion Public Methods
    }
}
