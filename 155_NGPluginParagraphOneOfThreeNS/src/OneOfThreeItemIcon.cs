/*
 * Holds an icon item (identifier, colour, width and link) as dependency properties and maps them
 * to and from an icon element with uid, color, width and link children.
 */
namespace NGPluginParagraphOneOfThreeNS
{
  using System.Windows;
  using System.Windows.Media;
  using System.Xml.Linq;
  using ZalvaRo;

  public class OneOfThreeItemIcon : System.Windows.DependencyObject, IOneOfThreeItem {

    public const string Id = "icon";

    public string UID {
      get { return (string)GetValue(UIDProperty); }
      set { SetValue(UIDProperty, value); }
    }
    public static readonly DependencyProperty UIDProperty =
        DependencyProperty.Register("UID", typeof(string),
        typeof(OneOfThreeItemIcon), new UIPropertyMetadata(""));

    /// <summary>
    /// Color defaults to black, Width to 64, and UID and Link to an empty string.
    /// </summary>
    public static readonly DependencyProperty ColorProperty =
        DependencyProperty.Register("Color", typeof(System.Windows.Media.Color),
        typeof(OneOfThreeItemIcon), new UIPropertyMetadata(System.Windows.Media.Colors.Black)); 
    
    public System.Windows.Media.Color Color {
      get { return (System.Windows.Media.Color)GetValue(ColorProperty); }
      set { SetValue(ColorProperty, value); }
    }
     
    public static readonly DependencyProperty WidthProperty =
        DependencyProperty.Register("Width", typeof(int),
        typeof(OneOfThreeItemIcon), new UIPropertyMetadata(64)); 
    
    public int Width {
      get { return (int)GetValue(WidthProperty); }
      set { SetValue(WidthProperty, value); }
    }

    public static readonly DependencyProperty LinkProperty =
        DependencyProperty.Register("Link", typeof(string),
        typeof(OneOfThreeItemIcon), new UIPropertyMetadata("")); 
    
    public string Link {
      get { return (string)GetValue(LinkProperty); }
      set { SetValue(LinkProperty, value); }
    }

     /// <summary>
     /// Colour is written as a web colour string, and width as decimal text through XElement's own
     /// conversion.
     /// </summary>
     public XElement ToXml() {
        XElement node = new XElement(Id);
        node.Add(new XElement("uid", UID));
        node.Add(new XElement("color", NGColor.ConvertRGBToWebColor(Color)));
        node.Add(new XElement("width", Width));
        node.Add(new XElement("link", Link));
        return node;
      }

      /// <summary>
      /// Missing children keep the current values. For colour text, Colors.Black is passed as the
      /// fallback, which matches the default. Width is parsed with NG.StringToInt and has no range
      /// check, so zero or negative widths are stored as given.
      /// </summary>
      public void ParseXml(XElement node) {
        if(node.Element("uid") != null)
          UID = node.Element("uid").Value;

        if(node.Element("color") != null)
          Color = NGColor.ConvertWebColorToRGB(node.Element("color").Value, Colors.Black);

        if(node.Element("width") != null)
          Width = NG.StringToInt(node.Element("width").Value);

        if(node.Element("link") != null)
          Link = node.Element("link").Value;
     }
 
  }
}
