/*
 * A text content item whose whole value is one string, saved as the text content of a "text"
 * element.
 */
using ZalvaRo;
using System.Windows;
using System.Xml.Linq;

namespace NGPluginParagraphOneOfThreeNS
{
    public class OneOfThreeItemText : DependencyObject, IOneOfThreeItem

    {
        public const string Id = "text";

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string),
            typeof(OneOfThreeItemText), new
            UIPropertyMetadata(""));

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        /// Text is stored as escaped element content, so markup such as the p wrapper from
        /// ApplyDraggedData survives the round trip unchanged.
        /// </summary>
        public XElement ToXml() => new(Id, Text);

        /// <summary>
        /// node.Value joins the text of all descendants, so any child elements in the node are
        /// flattened into plain text.
        /// </summary>
        public void ParseXml(XElement node) => Text = node.Value;
    }
}
