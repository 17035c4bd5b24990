/*
 * Holds the settings of a contact footer element, an alignment token and a comma-separated
 * category list, on top of the base footer element. Each setter raises a change notification only
 * when the value actually differs. ParseXml reads both values from child elements named by the
 * constants, and ToXml appends them after the base output, so the two form a round trip.
 */
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginLayoutFlexRNS
{
    public class NGCustomFooterElementContact : NGCustomFooterElement
    {

        #region Constants

        private const string IdAlignment = "alignment";
        private const string IdCategories = "categories";
        /// <summary>
        /// Fallback for ParseXml; the categories field initializer holds the same list.
        /// </summary>
        private const string DefaultCategories = "phone,address,mail,social,international";

        #endregion

        #region Fields

        private string alignment = "left";
        private string categories = "phone,address,mail,social,international";

        #endregion

        #region Properties

        /// <summary>
        /// Holds the token "left", "center" or "right" as set by the editor's alignment box.
        /// </summary>
        public string Alignment
        {
            get { return alignment; }
            set
            {
                if (alignment != value)
                {
                    alignment = value;
                    OnPropertyChanged("Alignment");
                }
            }
        }
        /// <summary>
        /// Comma-separated tokens with no spaces, as built by the editor from its checked boxes.
        /// </summary>
        public string Categories
        {
            get { return categories; }
            set
            {
                if (categories != value)
                {
                    categories = value;
                    OnPropertyChanged("Categories");
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Fields are assigned directly, so parsing raises no change notifications; the base class
        /// reads its own part first.
        /// </summary>
        public override void ParseXml(XElement root)
        {
            base.ParseXml(root);
            alignment = root.Element(IdAlignment).SafeValue("left");
            categories = root.Element(IdCategories).SafeValue(DefaultCategories);
        }
        public override XElement ToXml()
        {
            // Child elements are added after the base's, using the same names ParseXml looks up.
            XElement result = base.ToXml();
            result.Add(new XElement(IdAlignment, alignment));
            result.Add(new XElement(IdCategories, categories));
            return result;
        }

        #endregion

    }
}
