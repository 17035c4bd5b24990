/*
 * Describes a multi-line text field with a text default and a MaxLength, saved as a maxlength
 * child element only when it is not zero.
 */
using ZalvaRo;
using System.Linq;
using System.Xml.Linq;

namespace NGPluginParagraphFormNS
{
    public class NGFormItemTextArea : NGFormItemWithDefaultValue
    {
        #region Constants

        public new const string TypeID = "TextArea";

        #endregion Constants

        #region Node Names

        public const string NodeMaxLength = "maxlength";

        #endregion Node Names

        #region Member Variables

        /// <summary>
        /// Initially zero; zero is never written, so a reload without the element keeps zero.
        /// </summary>
        int maxlength;

        #endregion Member Variables

        #region Constructor/Destructor

        public NGFormItemTextArea()
        {
            itemType = NGFormItemTextArea.TypeID;
        }

        #endregion Constructor/Destructor

        #region Public Properties

        public int MaxLength
        {
            get { return maxlength; }
            set
            {
                if (value != maxlength) { maxlength = value; OnPropertyChanged("MaxLength"); }
            }
        }
        #endregion Public Properties

        #region Public Methods

        public override void LoadFromXML(XElement node)
        {
            base.LoadFromXML(node);

            // Only the first maxlength child is read, and its text goes through NG.StringToInt
            // before the setter stores it.
            if (node.Elements(NodeMaxLength).Count() > 0)
            {
                MaxLength = NG.StringToInt(node.Elements(NodeMaxLength).First().Value);
            }
        }

        public override void SaveToXML(XElement node)
        {
            base.SaveToXML(node);

            if (MaxLength != 0)
            {
                node.Add(new XElement(NodeMaxLength, NG.IntToString(MaxLength)));
            }
        }

        #endregion Public Methods
    }
}
