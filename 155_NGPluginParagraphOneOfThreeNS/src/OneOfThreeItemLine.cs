/*
 * A line content item with an integer width and a panorama flag, stored as a "line" element with
 * width and panorama children.
 */
using ZalvaRo;
using System.Windows;
using System.Xml.Linq;

namespace NGPluginParagraphOneOfThreeNS
{
    public class OneOfThreeItemLine : DependencyObject, IOneOfThreeItem
    {
        public const string Id = "line";

        /// <summary>
        /// Width is 50 unless a width child is read.
        /// </summary>
        public static readonly DependencyProperty WidthProperty = DependencyProperty.Register("Width", typeof(int),
            typeof(OneOfThreeItemLine), new
            UIPropertyMetadata(50));

        public static readonly DependencyProperty PanoramaProperty = DependencyProperty.Register("Panorama", typeof(bool),
            typeof(OneOfThreeItemLine), new
            UIPropertyMetadata(false));

        public int Width
        {
            get => (int)GetValue(WidthProperty);
            set => SetValue(WidthProperty, value);
        }

        public bool Panorama
        {
            get => (bool)GetValue(PanoramaProperty);
            set => SetValue(PanoramaProperty, value);
        }

        /// <summary>
        /// XElement formats the content itself, writing the flag as "true" or "false" and the width
        /// as invariant digits; reading uses NG.StringToInt and NG.StringToBool instead.
        /// </summary>
        public XElement ToXml() => new(Id, new XElement("width", Width), new XElement("panorama", Panorama));

        /// <summary>
        /// A missing child leaves the current value, so a new item keeps 50 and false.
        /// </summary>
        public void ParseXml(XElement node)
        {
            if (node.Element("width") != null)
            {
                Width = NG.StringToInt(node.Element("width").Value);
            }

            if (node.Element("panorama") != null)
            {
                Panorama = NG.StringToBool(node.Element("panorama").Value);
            }
        }
    }
}
