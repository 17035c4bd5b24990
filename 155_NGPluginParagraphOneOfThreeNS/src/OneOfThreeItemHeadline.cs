/*
 * A headline content item holding a text and an alignment string. It is written as a "headline"
 * element with text and alignment children and read back child by child.
 */
using ZalvaRo;
using System.Windows;
using System.Xml.Linq;

namespace NGPluginParagraphOneOfThreeNS
{
    public class OneOfThreeItemHeadline : DependencyObject, IOneOfThreeItem
    {
        public const string Id = "headline";

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string),
            typeof(OneOfThreeItemHeadline), new
            UIPropertyMetadata(""));

        /// <summary>
        /// Alignment defaults to "left" and is kept as free text; nothing here checks its value.
        /// </summary>
        public static readonly DependencyProperty AlignmentProperty = DependencyProperty.Register("Alignment", typeof(string),
            typeof(OneOfThreeItemHeadline), new UIPropertyMetadata("left"));

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public string Alignment
        {
            get => (string)GetValue(AlignmentProperty);
            set => SetValue(AlignmentProperty, value);
        }

        /// <summary>
        /// Both children are always written, even when they are empty.
        /// </summary>
        public XElement ToXml() => new(Id, new XElement("text", Text), new XElement("alignment", Alignment));

        /// <summary>
        /// A missing child leaves the current value, so parsing into a new item keeps the defaults
        /// of empty text and "left" alignment.
        /// </summary>
        public void ParseXml(XElement node)
        {
            if (node.Element("text") != null)
            {
                Text = node.Element("text").Value;
            }

            if (node.Element("alignment") != null)
            {
                Alignment = node.Element("alignment").Value;
            }
        }
    }
}
