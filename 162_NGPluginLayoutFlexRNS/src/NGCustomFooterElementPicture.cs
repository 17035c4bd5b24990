/*
 * Holds the picture UID, link, alignment, width and maximum width of a picture footer element, on
 * top of the base footer element. Each setter raises a change notification only when the value
 * actually changes. ParseXml reads the five values from child elements named by the constants and
 * falls back to the field defaults. ToXml appends the same five names after the base class output,
 * so the written XML parses back to equal values. The editor shows a maximum width of 0 as an
 * empty box.
 */
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginLayoutFlexRNS
{
    public class NGCustomFooterElementPicture : NGCustomFooterElement
    {

        #region Constants

        private const string IdPictureUID = "pictureuid";
        private const string IdWidth = "width";
        private const string IdMaxWidth = "maxwidth";
        private const string IdAlignment = "alignment";
        private const string IdLink = "link";

        #endregion

        #region Fields

        private string alignment = "left";
        /// <summary>
        /// An empty picture UID and link are the starting values; ParseXml falls back to the same
        /// empty strings.
        /// </summary>
        private string pictureUID = "";
        private string link = "";
        private int width = 100;
        /// <summary>
        /// Starts at 0; the editor shows 0 as an empty box and writes an empty box back as 0.
        /// </summary>
        private int maxWidth;

        #endregion

        #region Properties

        public string PictureUID
        {
            get { return pictureUID; }
            set
            {
                if (pictureUID != value)
                {
                    pictureUID = value;
                    OnPropertyChanged("PictureUID");
                }
            }
        }
        /// <summary>
        /// Stored as a string; the editor wraps it in NGLink and stores its ToString result.
        /// </summary>
        public string Link
        {
            get { return link; }
            set
            {
                if (link != value)
                {
                    link = value;
                    OnPropertyChanged("Link");
                }
            }
        }
        /// <summary>
        /// Holds the token "left", "center" or "right", matching the editor's alignment keys.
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
        public int Width
        {
            get { return width; }
            set
            {
                if (width != value)
                {
                    width = value;
                    OnPropertyChanged("Width");
                }
            }
        }
        public int MaxWidth
        {
            get { return maxWidth; }
            set
            {
                if (maxWidth != value)
                {
                    maxWidth = value;
                    OnPropertyChanged("MaxWidth");
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Assigns fields directly, so parsing raises no change notifications; fallbacks "", "",
        /// "left", 100 and 0 match the field initializers.
        /// </summary>
        public override void ParseXml(XElement root)
        {
            base.ParseXml(root);
            pictureUID = root.Element(IdPictureUID).SafeValue("");
            link = root.Element(IdLink).SafeValue("");
            alignment = root.Element(IdAlignment).SafeValue("left");
            width = root.Element(IdWidth).SafeValue(100);
            maxWidth = root.Element(IdMaxWidth).SafeValue(0);
        }
        public override XElement ToXml()
        {
            // The base class output comes first, and the five child elements are appended under
            // the names ParseXml reads.
            XElement result = base.ToXml();
            result.Add(new XElement(IdPictureUID, pictureUID));
            result.Add(new XElement(IdLink, link));
            result.Add(new XElement(IdAlignment, alignment));
            result.Add(new XElement(IdWidth, width));
            result.Add(new XElement(IdMaxWidth, maxWidth));
            return result;
        }

        #endregion

    }
}
