/*
 * Refers to a product by UID, holds two flags for price information and sale price and an
 * alignment, and maps them to and from a product element.
 */
namespace NGPluginParagraphOneOfThreeNS
{
  using System.Windows;
  using System.Xml.Linq;
  using ZalvaRo;

  public class OneOfThreeItemProduct : System.Windows.DependencyObject, IOneOfThreeItem {

    public const string Id = "product";

    public string UID {
      get { return (string)GetValue(UIDProperty); }
      set { SetValue(UIDProperty, value); }
    }
    public static readonly DependencyProperty UIDProperty =
        DependencyProperty.Register("UID", typeof(string),
        typeof(OneOfThreeItemProduct), new UIPropertyMetadata(""));

    /// <summary>
    /// Both price flags default to true, so an element without priceinfo or saleprice leaves them
    /// true.
    /// </summary>
    public static readonly DependencyProperty PriceInfoProperty =
      DependencyProperty.Register("PriceInfo", typeof(bool),
      typeof(OneOfThreeItemProduct), new UIPropertyMetadata(true)); 
    
    public bool PriceInfo {
      get { return (bool)GetValue(PriceInfoProperty); }
      set { SetValue(PriceInfoProperty, value); }
    }

    public static readonly DependencyProperty SalePriceProperty =
      DependencyProperty.Register("SalePrice", typeof(bool),
      typeof(OneOfThreeItemProduct), new UIPropertyMetadata(true));

    public bool SalePrice {
      get { return (bool)GetValue(SalePriceProperty); }
      set { SetValue(SalePriceProperty, value); }
    }
    

    public static readonly DependencyProperty AlignmentProperty =
        DependencyProperty.Register("Alignment", typeof(string),
        typeof(OneOfThreeItemProduct), new UIPropertyMetadata("center"));
    
    public string Alignment {
      get { return (string)GetValue(AlignmentProperty); }
      set { SetValue(AlignmentProperty, value); }
    }


    /// <summary>
    /// XElement's own conversion writes the bools as lowercase true or false, so reading them back
    /// depends on NG.StringToBool accepting that form.
    /// </summary>
    public XElement ToXml() {
      XElement node = new XElement(Id);
      node.Add(new XElement("uid", UID));
      node.Add(new XElement("priceinfo", PriceInfo));
      node.Add(new XElement("saleprice", SalePrice));
      node.Add(new XElement("alignment", Alignment));
      return node;
    }

    /// <summary>
    /// Each child is optional, and an absent one keeps the current value. UID is not checked
    /// against any product here.
    /// </summary>
    public void ParseXml(XElement node) {
      if (node.Element("uid") != null)
        UID = node.Element("uid").Value;

      if (node.Element("priceinfo") != null)
        PriceInfo = NG.StringToBool(node.Element("priceinfo").Value);

      if (node.Element("saleprice") != null)
        SalePrice = NG.StringToBool(node.Element("saleprice").Value);

      if (node.Element("alignment") != null)
        Alignment = node.Element("alignment").Value;
    }
  }
}
