/*
 * Turns a stored XML element into the matching column item and defines the rating item. FromXml
 * chooses the item class from the element name, creates it with default values and lets its
 * ParseXml overwrite only what the element contains. The same item classes serve both loading and,
 * through ToXml, saving.
 */
namespace NGPluginParagraphOneOfThreeNS
{
  using System.Windows;
  using System.Xml.Linq;
  using ZalvaRo;

  public static class OneOfThreeItem
  {
    /// <summary>
    /// Names are compared exactly and case-sensitively against names without a namespace, so
    /// "Text", a namespaced element or any unlisted name returns null, and callers must handle
    /// that. A null node throws NullReferenceException.
    /// </summary>
    public static IOneOfThreeItem FromXml( System.Xml.Linq.XElement node ) {
      if( node.Name == "text" ) {
        OneOfThreeItemText item = new OneOfThreeItemText();
        item.ParseXml(node);
        return item;
      }
      if( node.Name == "headline" ) {
        OneOfThreeItemHeadline item = new OneOfThreeItemHeadline();
        item.ParseXml(node);
        return item;
      }
      if( node.Name == "picture" ) {
        OneOfThreeItemPicture item = new OneOfThreeItemPicture();
        item.ParseXml(node);
        return item;
      }
      if( node.Name == "line" ) {
        OneOfThreeItemLine item = new OneOfThreeItemLine();
        item.ParseXml(node);
        return item;
      }
      if( node.Name == "icon" ) {
        OneOfThreeItemIcon item = new OneOfThreeItemIcon();
        item.ParseXml(node);
        return item;
      }
      if( node.Name == "button" ) {
        OneOfThreeItemButton item = new OneOfThreeItemButton();
        item.ParseXml(node);
        return item;
      }
      if( node.Name == "product" ) {
        OneOfThreeItemProduct item = new OneOfThreeItemProduct();
        item.ParseXml(node);
        return item;
      }
      if( node.Name == "list" ) {
        OneOfThreeItemList item = new OneOfThreeItemList();
        item.ParseXml(node);
        return item;
      }
      if( node.Name == "rating" ) {
        OneOfThreeItemRating item = new OneOfThreeItemRating();
        item.ParseXml(node);
        return item;
      }    
      return null;
    }
  }

  /// <summary>
  /// Defaults are Number 5, Color RGB 79,129,189 and Alignment "center". As with any
  /// DependencyObject, its values can only be read and set on the thread that created it.
  /// </summary>
  public class OneOfThreeItemRating : System.Windows.DependencyObject, IOneOfThreeItem {

    public const string Id = "rating";

    public int Number {
      get { return (int)GetValue(NumberProperty); }
      set { SetValue(NumberProperty, value); }
    }

    public System.Windows.Media.Color Color {
      get { return (System.Windows.Media.Color)GetValue(ColorProperty); }
      set { SetValue(ColorProperty, value); }
    }

    public static readonly DependencyProperty NumberProperty =
        DependencyProperty.Register("Number", typeof(int),
        typeof(OneOfThreeItemRating), new UIPropertyMetadata(5));
    public static readonly DependencyProperty ColorProperty =
        DependencyProperty.Register("Color", typeof(System.Windows.Media.Color),
        typeof(OneOfThreeItemRating), new UIPropertyMetadata(System.Windows.Media.Color.FromRgb(79, 129, 189)));

    public static readonly DependencyProperty AlignmentProperty =
        DependencyProperty.Register("Alignment", typeof(string),
        typeof(OneOfThreeItemRating), new UIPropertyMetadata("center"));

    public string Alignment {
      get { return (string)GetValue(AlignmentProperty); }
      set { SetValue(AlignmentProperty, value); }
    }
   
    /// <summary>
    /// Writes one child per property under the fixed names number, color and alignment. ParseXml
    /// reads the same names, so renaming one side breaks round-tripping. Color is stored as a web
    /// colour string.
    /// </summary>
    public XElement ToXml() {
      XElement node = new XElement(Id);
      node.Add(new XElement("number",Number));
      node.Add(new XElement("color",  NGColor.ConvertRGBToWebColor(Color)));
      node.Add(new XElement("alignment", Alignment));
      return node;
    }

    /// <summary>
    /// Each child is optional: a missing one leaves the current value, which on an item fresh from
    /// FromXml is the default. The fallback colour passed for unreadable text equals the registered
    /// default.
    /// </summary>
    public void ParseXml(XElement node) {
      if(node.Element("number") != null) 
        Number = NG.StringToInt(node.Element("number").Value);
      if(node.Element("color") != null) 
        Color = NGColor.ConvertWebColorToRGB(node.Element("color").Value, System.Windows.Media.Color.FromRgb(79, 129, 189));
      if (node.Element("alignment") != null)
        Alignment = node.Element("alignment").Value;
    }

  }
}
