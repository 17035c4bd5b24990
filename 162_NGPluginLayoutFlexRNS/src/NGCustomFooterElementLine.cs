/*
 * Holds the width, stroke width and colour of a line footer element, on top of the base footer
 * element. Setters raise a change notification only when the value differs. In memory the colour
 * is a WPF Color. ParseXml converts it from a web colour string and ToXml converts it back with
 * NGColor, so the XML never holds a Color object.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginLayoutFlexRNS
{
    public class NGCustomFooterElementLine : NGCustomFooterElement
    {

        #region Constants

        private const string IdColor = "color";
        private const string IdWidth = "width";
        private const string IdStrokeWidth = "strokewidth";

        #endregion

        #region Fields

        /// <summary>
        /// Defaults: width 100, stroke width 1, white; ParseXml uses the same values as fallbacks.
        /// </summary>
        private int width = 100;
        private int strokeWidth = 1;
        private Color color = Colors.White;

        #endregion

        #region Properties

        public Color Color
        {
            get { return color; }
            set
            {
                // Color is a struct, so != compares its channel values.
                if (color != value)
                {
                    color = value;
                    OnPropertyChanged("Color");
                }
            }
        }
        public int StrokeWidth
        {
            get { return strokeWidth; }
            set
            {
                if (strokeWidth != value)
                {
                    strokeWidth = value;
                    OnPropertyChanged("StrokeWidth");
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

        #endregion

        #region Methods

        /// <summary>
        /// Fields are set directly, so loading raises no notifications; the base class parses its
        /// part first.
        /// </summary>
        public override void ParseXml(XElement root)
        {
            base.ParseXml(root);
            width = root.Element(IdWidth).SafeValue(100);
            strokeWidth = root.Element(IdStrokeWidth).SafeValue(1);
            // A missing colour element gives an empty string, which is handed to the converter
            // along with White as the fallback colour.
            color = NGColor.ConvertWebColorToRGB(root.Element(IdColor).SafeValue(""), Colors.White);
        }
        public override XElement ToXml()
        {
            XElement result = base.ToXml();
            result.Add(new XElement(IdWidth, width));
            result.Add(new XElement(IdStrokeWidth, strokeWidth));
            // Written as a web colour string so ParseXml can convert it back.
            result.Add(new XElement(IdColor, NGColor.ConvertRGBToWebColor(color)));
            return result;
        }

        #endregion

    }
}
