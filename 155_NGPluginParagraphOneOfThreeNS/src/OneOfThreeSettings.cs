/*
 * Keeps the paragraph's layout settings (colours, border widths and radii, shadows, spacing,
 * padding, background and panorama options), plus a second set whose names end in Primary. Each
 * setter raises PropertyChanged when it receives a different value. Saving, loading and copying
 * use reflection over the public properties. ToXml writes one element named after each bool, int,
 * string or Color property, ParseXML reads them back by those names, and CloneTo copies every
 * property through its setter. A public property added here is therefore saved and loaded
 * automatically, and renaming one changes its stored element name.
 */
namespace NGPluginParagraphOneOfThreeNS
{
  using System.ComponentModel;
  using System.Xml.Linq;
  using System.Windows.Media;
  using System.Reflection;
  using ZalvaRo;

  public class OneOfThreeSettings : INotifyPropertyChanged {

    /// <summary>
    /// The defaults are built with Color.FromRgb, so every default colour is fully opaque.
    /// </summary>
    private Color backgroundColor = Color.FromRgb(240, 245, 247);
    public Color BackgroundColor {
      get { return backgroundColor; }
      set {
        // The equality check stops a repeated assignment, such as one from CloneTo or ParseXML
        // with an unchanged value, from raising PropertyChanged. Every setter below follows the
        // same pattern.
        if(backgroundColor != value) {
          backgroundColor = value;
          OnPropertyChanged("BackgroundColor");
        }
      }
    }

    private Color foregroundColor = Color.FromRgb(68, 68, 68);
    public Color ForegroundColor {
      get { return foregroundColor; }
      set {
        if(foregroundColor != value) {
          foregroundColor = value;
          OnPropertyChanged("ForegroundColor");
        }
      }
    }

    private Color colBorderColor = Color.FromRgb(255, 255, 255);
    public Color ColBorderColor {
      get { return colBorderColor; }
      set {
        if(colBorderColor != value) {
          colBorderColor = value;
          OnPropertyChanged("ColBorderColor");
        }
      }
    }

    private int borderWidthTop = 0;
    public int BorderWidthTop {
      get { return borderWidthTop; }
      set {
        if(borderWidthTop != value) {
          borderWidthTop = value;
          OnPropertyChanged("BorderWidthTop");
        }
      }
    }

    private int borderWidthLeft = 0;
    public int BorderWidthLeft {
      get { return borderWidthLeft; }
      set {
        if (borderWidthLeft != value) {
          borderWidthLeft = value;
          OnPropertyChanged("BorderWidthLeft");
        }
      }
    }

    private int borderWidthRight = 0;
    public int BorderWidthRight {
      get { return borderWidthRight; }
      set {
        if(borderWidthRight != value) {
          borderWidthRight = value;
          OnPropertyChanged("BorderWidthRight");
        }
      }
    }

    private int borderWidthBottom = 0;
    public int BorderWidthBottom {
      get { return borderWidthBottom; }
      set {
        if(borderWidthBottom != value) {
          borderWidthBottom = value;
          OnPropertyChanged("BorderWidthBottom");
        }
      }
    }
    
    /// <summary>
    /// The radius and the four border widths are plain ints with no range check, so negative values
    /// are stored as given.
    /// </summary>
    private int borderRadius = 10;
    public int BorderRadius {
        get { return borderRadius; }
        set {
            if(borderRadius != value) {
                borderRadius = value;
                OnPropertyChanged("BorderRadius");
            }
        }
    }
    
    private bool dropShadow = false;
    public bool DropShadow {
      get { return dropShadow; }
      set {
        if(dropShadow != value) {
          dropShadow = value;
          OnPropertyChanged("DropShadow");
        }
      }
    }

    /// <summary>
    /// The Primary set has its own defaults. For example, top and bottom borders are 5, the radius
    /// is 5 and the drop shadow is on, where the plain set has 0, 10 and off.
    /// </summary>
    private Color backgroundColorPrimary = Color.FromRgb(218, 229, 235);
    public Color BackgroundColorPrimary {
      get { return backgroundColorPrimary; }
      set {
        if(backgroundColorPrimary != value) {
          backgroundColorPrimary = value;
          OnPropertyChanged("BackgroundColorPrimary");
        }
      }
    }

    private Color foregroundColorPrimary = Color.FromRgb(68, 68, 68);
    public Color ForegroundColorPrimary {
      get { return foregroundColorPrimary; }
      set {
        if(foregroundColorPrimary != value) {
          foregroundColorPrimary = value;
          OnPropertyChanged("ForegroundColorPrimary");
        }
      }
    }

    private Color colBorderColorPrimary = Color.FromRgb(38, 109, 145);
    public Color ColBorderColorPrimary {
      get { return colBorderColorPrimary; }
      set {
        if(colBorderColorPrimary != value) {
          colBorderColorPrimary = value;
          OnPropertyChanged("ColBorderColorPrimary");
        }
      }
    }

    private int borderWidthTopPrimary = 5;
    public int BorderWidthTopPrimary {
      get { return borderWidthTopPrimary; }
      set {
        if(borderWidthTopPrimary != value) {
          borderWidthTopPrimary = value;
          OnPropertyChanged("BorderWidthTopPrimary");
        }
      }
    }

    private int borderWidthLeftPrimary = 0;
    public int BorderWidthLeftPrimary {
      get { return borderWidthLeftPrimary; }
      set {
        if(borderWidthLeftPrimary != value) {
          borderWidthLeftPrimary = value;
          OnPropertyChanged("BorderWidthLeftPrimary");
        }
      }
    }

    private int borderWidthRightPrimary = 0;
    public int BorderWidthRightPrimary {
      get { return borderWidthRightPrimary; }
      set {
        if(borderWidthRightPrimary != value) {
          borderWidthRightPrimary = value;
          OnPropertyChanged("BorderWidthRightPrimary");
        }
      }
    }

    private int borderWidthBottomPrimary = 5;
    public int BorderWidthBottomPrimary {
      get { return borderWidthBottomPrimary; }
      set {
        if(borderWidthBottomPrimary != value) {
          borderWidthBottomPrimary = value;
          OnPropertyChanged("BorderWidthBottomPrimary");
        }
      }
    }

    private int borderRadiusPrimary = 5;
    public int BorderRadiusPrimary {
        get { return borderRadiusPrimary; }
        set {
            if(borderRadiusPrimary != value) {
                borderRadiusPrimary = value;
                OnPropertyChanged("BorderRadiusPrimary");
            }
        }
    }
    
    private bool dropShadowPrimary = true;
    public bool DropShadowPrimary {
      get { return dropShadowPrimary; }
      set {
        if(dropShadowPrimary != value) {
          dropShadowPrimary = value;
          OnPropertyChanged("DropShadowPrimary");
        }
      }
    }

    private bool biggerPrimary = true;
    public bool BiggerPrimary {
      get { return biggerPrimary; }
      set {
        if(biggerPrimary != value) {
          biggerPrimary = value;
          OnPropertyChanged("BiggerPrimary");
        }
      }
    }

    private int offset = 30;
    public int Offset {
      get { return offset; }
      set {
        if(offset != value) {
          offset = value;
          OnPropertyChanged("Offset");
        }
      }
    }

    private int spacing = 0;
    public int Spacing {
      get { return spacing; }
      set {
        if(spacing != value) {
          spacing = value;
          OnPropertyChanged("Spacing");
        }
      }
    }

    private int horizontalPadding = 0;
    public int HorizontalPadding {
      get { return horizontalPadding; }
      set {
        if(horizontalPadding != value) {
          horizontalPadding = value;
          OnPropertyChanged("HorizontalPadding");
        }
      }
    }

    private int verticalPadding = 0;
    public int VerticalPadding {
      get { return verticalPadding; }
      set {
        if(verticalPadding != value) {
          verticalPadding = value;
          OnPropertyChanged("VerticalPadding");
        }
      }
    }

    private Color backgroundColorA = Color.FromRgb( 68, 68, 68);
    public Color BackgroundColorA {
      get { return backgroundColorA; }
      set {
        if (backgroundColorA != value) {
          backgroundColorA = value;
          OnPropertyChanged("BackgroundColorA");
        }
      }
    }

    private Color backgroundColorB = Color.FromRgb(34, 34, 34);
    public Color BackgroundColorB {
      get { return backgroundColorB; }
      set {
        if (backgroundColorB != value) {
          backgroundColorB = value;
          OnPropertyChanged("BackgroundColorB");
        }
      }
    }

    /// <summary>
    /// Any string is accepted; "none" is the only value that appears in this code.
    /// </summary>
    private string backgroundMode = "none";
    public string BackgroundMode {
      get { return backgroundMode; }
      set {
        if (backgroundMode != value) {
          backgroundMode = value;
          OnPropertyChanged("BackgroundMode");
        }
      }
    }

    /// <summary>
    /// The property name, spelling included, is also the XML element name, so renaming it would
    /// keep earlier stored settings from loading this value.
    /// </summary>
    private bool panorma = false;
    public bool Panorma {
      get { return panorma; }
      set {
        if (panorma != value) {
          panorma = value;
          OnPropertyChanged("Panorma");
        }
      }
    }

    private int panoramaMaxWidth = 1000;
    public int PanoramaMaxWidth {
      get { return panoramaMaxWidth; }
      set {
        if (panoramaMaxWidth != value) {
          panoramaMaxWidth = value;
          OnPropertyChanged("PanoramaMaxWidth");
        }
      }
    }

    /// <summary>
    /// This is public, so outside code can also raise the event. With no subscribers the event
    /// field is null and nothing happens.
    /// </summary>
    public void OnPropertyChanged( string propertyName ) {
      if (PropertyChanged != null) {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    #region Save / Load

    /// <summary>
    /// For every public property, looks for a child element with the same name; an absent element
    /// keeps the current value. The conversion is chosen by property type, and a property of any
    /// other type is skipped. Colors.Black is passed as the colour fallback instead of each
    /// property's own default. Values go through the setters, so changed values raise
    /// PropertyChanged: for example, an Offset element containing 12 sets Offset to 12 and raises
    /// one event.
    /// </summary>
    public void ParseXML(XElement node) {
      PropertyInfo[] list = GetType().GetProperties();
      foreach (PropertyInfo property in list) {
        XElement element = node.Element(property.Name);
        if (element != null) {
          if (property.PropertyType == typeof(bool)) property.SetValue(this, NG.StringToBool(element.Value), null);
          if (property.PropertyType == typeof(int)) property.SetValue(this, NG.StringToInt(element.Value), null);
          if (property.PropertyType == typeof(string)) property.SetValue(this, element.Value, null);
          if (property.PropertyType == typeof(Color)) property.SetValue(this, NGColor.ConvertWebColorToRGB(element.Value, Colors.Black), null);
        }
      }
    }

    /// <summary>
    /// Copies every public property, of any type, into clone through the setters, so clone raises
    /// PropertyChanged only for values that differ. Properties come from this object's runtime
    /// type, so clone must be that type or derive from it, or setting a property declared by that
    /// type fails.
    /// </summary>
    public void CloneTo(OneOfThreeSettings clone) {
      PropertyInfo[] list = GetType().GetProperties();
      foreach (PropertyInfo property in list) {
         property.SetValue(clone, property.GetValue(this, null),null);
      }
    }

    /// <summary>
    /// The document must have a root element; for an empty document, ParseXML receives a null node
    /// and throws NullReferenceException.
    /// </summary>
    public void ParseXmlDocument(XDocument document) {
      ParseXML(document.Root);
    }

    /// <summary>
    /// Element order follows the order GetProperties returns, which reflection does not guarantee.
    /// ParseXML finds elements by name, so loading does not depend on that order. Bools and ints
    /// are formatted through NG.BoolToString and NG.IntToString, and colours as web colour strings.
    /// </summary>
    public XElement ToXml() {
      XElement root = new XElement("OneOfThreeSettings");
      PropertyInfo[] list = GetType().GetProperties();
      foreach (PropertyInfo property in list) {
        if (property.PropertyType == typeof(bool)) root.Add(new XElement(property.Name, NG.BoolToString((bool)property.GetValue(this, null))));
        if (property.PropertyType == typeof(int)) root.Add(new XElement(property.Name, NG.IntToString((int)property.GetValue(this, null))));
        if (property.PropertyType == typeof(string)) root.Add(new XElement(property.Name, (string)property.GetValue(this, null)));
        if (property.PropertyType == typeof(Color)) root.Add(new XElement(property.Name, NGColor.ConvertRGBToWebColor((Color)property.GetValue(this, null))));
        
      }
      return root;
    }

    /// <summary>
    /// Builds a document with declaration version 1.0, encoding utf-8 and standalone yes around
    /// ToXml's root. The outer XDocument constructor copies the inner document, so the returned
    /// document holds its own copy of that content.
    /// </summary>
    public System.Xml.Linq.XDocument ToXmlDocument() {
      return new XDocument(new XDocument(new XDeclaration("1.0", "utf-8", "yes"), new object[] { ToXml() }));
    }
    #endregion
  }
}
