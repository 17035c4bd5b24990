/*
 * Holds a button's label, alignment and link as dependency properties and converts them to and
 * from a button element with text, alignment and link children.
 */
namespace NGPluginParagraphOneOfThreeNS
{
  using System.Windows;
  using System.Xml.Linq;

  public class OneOfThreeItemButton : System.Windows.DependencyObject, IOneOfThreeItem {
    
    public const string Id = "button";
    
    /// <summary>
    /// Text and Link default to an empty string, and Alignment defaults to "center".
    /// </summary>
    public static readonly DependencyProperty TextProperty =
        DependencyProperty.Register("Text", typeof(string),
        typeof(OneOfThreeItemButton), new UIPropertyMetadata(""));
    
    public string Text {
      get { return (string)GetValue(TextProperty); }
      set { SetValue(TextProperty, value); }
    }

    public static readonly DependencyProperty AlignmentProperty =
        DependencyProperty.Register("Alignment", typeof(string),
        typeof(OneOfThreeItemButton), new UIPropertyMetadata("center"));

    public string Alignment {
      get { return (string)GetValue(AlignmentProperty); }
      set { SetValue(AlignmentProperty, value); }
    }

    public static readonly DependencyProperty LinkProperty =
        DependencyProperty.Register("Link", typeof(string),
        typeof(OneOfThreeItemButton), new UIPropertyMetadata(""));

    public string Link {
      get { return (string)GetValue(LinkProperty); }
      set { SetValue(LinkProperty, value); }
    }

    public XElement ToXml() {
      XElement node = new XElement(Id);
      node.Add(new XElement("text", Text));
      node.Add(new XElement("alignment", Alignment));
      node.Add(new XElement("link", Link));
      return node;
    }

    /// <summary>
    /// Only children that are present replace a value; an absent one keeps the previous or default
    /// value. Values are taken as raw strings without checks, so any alignment word is accepted.
    /// </summary>
    public void ParseXml(XElement node) {
      if (node.Element("text") != null)
        Text = node.Element("text").Value;
      if (node.Element("alignment") != null) 
        Alignment = node.Element("alignment").Value;
      if (node.Element("link") != null) 
        Link = node.Element("link").Value;
    }
  }
}
