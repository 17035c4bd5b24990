/*
 * Describes a number field whose default, minimum and maximum are all kept as strings. Its display
 * helpers convert whole numbers between invariant text and the installed UI culture, while
 * MinValue and MaxValue are stored and saved as given, as min and max child elements that are
 * omitted when empty.
 */
using ZalvaRo;
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace NGPluginParagraphFormNS
{
    public class NGFormItemNumber : NGFormItemWithDefaultValue
    {
        #region Constants

        public new const string TypeID = "Number";

        #endregion Constants

        #region Node Names

        public const string NodeMin = "min";
        public const string NodeMax = "max";

        #endregion Node Names

        #region Member Variables

        protected string minValue = "";
        protected string maxValue = "";

        #endregion Member Variables

        #region Constructor/Destructor

        public NGFormItemNumber()
        {
            itemType = NGFormItemNumber.TypeID;
        }

        #endregion Constructor/Destructor

        #region Public Properties

        public string MinValue
        {
            get { return minValue; }
            set
            {
                if (value != minValue) { minValue = value; OnPropertyChanged("MinValue"); }
            }
        }

        public string MaxValue
        {
            get { return maxValue; }
            set
            {
                if (value != maxValue) { maxValue = value; OnPropertyChanged("MaxValue"); }
            }
        }

        public override string DisplayDefaultValue
        {
            // The stored default is treated as invariant integer text and shown in the installed
            // UI culture; anything that is not an integer shows as an empty string.
            get { return InvariantToLocalValue(DefaultValue); }
        }

        /// <summary>
        /// Accepts only integer text in invariant form, with optional sign and surrounding white
        /// space; e.g. " 42 " gives "42", while "4.5", an empty string or a value beyond the int
        /// range give an empty string.
        /// </summary>
        internal static string InvariantToLocalValue(string value)
        {
            int res;
            if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out res))
            {
                // Default int formatting adds no group separators, so only the culture's negative
                // sign can change the resulting text.
                return res.ToString(CultureInfo.InstalledUICulture);
            }
            else
                return "";
        }

        /// <summary>
        /// Reverse of InvariantToLocalValue: parses integer text as written in the installed UI
        /// culture and returns invariant text, or an empty string when it is not an integer within
        /// int range.
        /// </summary>
        internal static string LocalToInvariantValue(string value)
        {
            int res;
            if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InstalledUICulture, out res))
            {
                return res.ToString(CultureInfo.InvariantCulture);
            }
            else
                return "";
        }
        #endregion Public Properties

        #region Public Methods

        public override void LoadFromXML(XElement node)
        {
            base.LoadFromXML(node);

            // Min and max are copied as raw text without any integer check, each from the first
            // matching child only.
            if (node.Elements(NodeMin).Count() > 0)
            {
                MinValue = node.Elements(NodeMin).First().Value;
            }
            if (node.Elements(NodeMax).Count() > 0)
            {
                MaxValue = node.Elements(NodeMax).First().Value;
            }
        }

        public override void SaveToXML(XElement node)
        {
            base.SaveToXML(node);

            if (MinValue != "")
            {
                node.Add(new XElement(NodeMin, MinValue));
            }
            if (MaxValue != "")
            {
                node.Add(new XElement(NodeMax, MaxValue));
            }
        }

        #endregion Public Methods
    }
}
