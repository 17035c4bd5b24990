/*
 * A picture content item that refers to an image by UID and has a width, corner radius, link and
 * panorama flag. ToXml always writes the uid but writes every other field only when it differs
 * from its registered default, so a default picture serializes as just a uid. ParseXml reads
 * whichever children exist and leaves the rest unchanged, which on a new item restores the
 * defaults the writer skipped.
 */
using ZalvaRo;
using System.Windows;
using System.Xml.Linq;

namespace NGPluginParagraphOneOfThreeNS
{
    public class OneOfThreeItemPicture : DependencyObject, IOneOfThreeItem

    {
        public static readonly DependencyProperty UIDProperty = DependencyProperty.Register("UID", typeof(string),
            typeof(OneOfThreeItemPicture), new
            UIPropertyMetadata(""));

        /// <summary>
        /// Width defaults to 100, and ToXml compares against the same number, so the two must
        /// change together.
        /// </summary>
        public static readonly DependencyProperty WidthProperty = DependencyProperty.Register("Width", typeof(int),
            typeof(OneOfThreeItemPicture), new
            UIPropertyMetadata(100));

        public static readonly DependencyProperty BorderRadiusProperty = DependencyProperty.Register("BorderRadius", typeof(int), typeof(OneOfThreeItemPicture),
            new UIPropertyMetadata(0));

        public static readonly DependencyProperty LinkProperty = DependencyProperty.Register("Link", typeof(string),
            typeof(OneOfThreeItemPicture), new
            UIPropertyMetadata(""));

        public static readonly DependencyProperty PanoramaProperty = DependencyProperty.Register("Panorama", typeof(bool),
            typeof(OneOfThreeItemPicture), new
            UIPropertyMetadata(false));

        public const string Id = "picture";

        public string UID
        {
            get => (string)GetValue(UIDProperty);
            set => SetValue(UIDProperty, value);
        }

        public int Width
        {
            get => (int)GetValue(WidthProperty);
            set => SetValue(WidthProperty, value);
        }

        public int BorderRadius
        {
            get => (int)GetValue(BorderRadiusProperty);
            set => SetValue(BorderRadiusProperty, value);
        }

        public string Link
        {
            get => (string)GetValue(LinkProperty);
            set => SetValue(LinkProperty, value);
        }

        public bool Panorama
        {
            get => (bool)GetValue(PanoramaProperty);
            set => SetValue(PanoramaProperty, value);
        }

        public XElement ToXml()
        {
            XElement e = new(Id,
                new XElement("uid", UID)
            );

            // Example: Width 100, BorderRadius 0, Link "" and Panorama false produce a picture
            // element containing only its uid child.
            if (Width != 100)
            {
                e.Add(new XElement("width", NG.IntToString(Width)));
            }

            if (BorderRadius != 0)
            {
                e.Add(new XElement("borderradius", NG.IntToString(BorderRadius)));
            }

            // A null Link is not equal to "" and is written as an empty link element, which reads
            // back as "".
            if (Link != "")
            {
                e.Add(new XElement("link", Link));
            }

            // Only a true flag is written, so a missing panorama child must read back as the
            // default false.
            if (Panorama)
            {
                e.Add(new XElement("panorama", NG.BoolToString(Panorama)));
            }

            return e;
        }

        /// <summary>
        /// Parsing into an item already in use does not reset skipped fields: a picture with Width
        /// 200 keeps that width if the new XML has no width child.
        /// </summary>
        public void ParseXml(XElement node)
        {
            if (node.Element("uid") != null)
            {
                UID = node.Element("uid").Value;
            }

            if (node.Element("width") != null)
            {
                Width = NG.StringToInt(node.Element("width").Value);
            }

            if (node.Element("borderradius") != null)
            {
                BorderRadius = NG.StringToInt(node.Element("borderradius").Value);
            }

            if (node.Element("link") != null)
            {
                Link = node.Element("link").Value;
            }

            if (node.Element("panorama") != null)
            {
                Panorama = NG.StringToBool(node.Element("panorama").Value);
            }
        }
    }
}
