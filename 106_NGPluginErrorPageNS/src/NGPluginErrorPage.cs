/*
 * Connects an error-page editor to the host. The host hands over a session, a settings controller
 * for the error-page settings is built from it, and the configuration window is opened with both.
 * The settings class holds the look of the page: background picture and color, caption, summary
 * and link fonts, and link button padding, corners and colors, with defaults set in its
 * constructor. Colors are kept as WPF Color values but persisted through string twin properties
 * holding web color text. The link list is persisted as one XML string, written by ItemsToString
 * and read back by StringToItems.
 */
using ZalvaRo;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;

namespace NGPluginErrorPageNS
{
  /// <summary>
  /// This plugin provides an UI for generating and editing error pages (404, 403, etc.) 
  /// with a customizable background image, title and text.
  /// </summary>
  public class NGPluginErrorPage : IPluginGenericSettings
  {
    /// <summary>
    /// Set only through Session and passed on by ShowConfig, so Session must be assigned before a
    /// window is opened.
    /// </summary>
    private NGSession session;
    /// <summary>
    /// Rebuilt every time a session is assigned, so it always belongs to the most recently set
    /// session.
    /// </summary>
    private NGSettingsController<NGPluginErrorPageSettings> settingsController;

    /// <summary>
    /// Path and name of the help file (.chm)
    /// </summary>
    public static string HelpFile
    {
      get
      {
        // Looks beside the plugin assembly for a .chm named after the assembly; for example, an
        // assembly named ErrorPage loaded from dir gives dir\ErrorPage.chm. Whether the file
        // exists is not checked.
        return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), Assembly.GetExecutingAssembly().GetName().Name + ".chm");
      }
    }

    /// <summary>
    /// Load the plugin by specifying the session.
    /// </summary>
    public NGSession Session
    {
      set
      {
        this.session = value;
        settingsController = new NGSettingsController<NGPluginErrorPageSettings>(value);
      }
    }

    /// <summary>
    /// Open a configuration window.
    /// </summary>
    public bool ShowConfig(Window parentWindow)
    {
      // Returns whatever the window reports, passing the session and the controller built in
      // Session.
      return WindowConfigErrorPage.Show(session, settingsController, parentWindow);
    }

    public bool ShowConfig(NGItemList<NGPicture> pictureList, Window parentWindow)
    {
      // Configuration from a picture list is not offered; this overload always returns false.
      return false;
    }
  }

  [NGObjectMappedAttribute("NGPluginUnderConstSettings")]
  public class NGPluginErrorPageSettings : NGSetting
  {
    #region Constants

    /// <summary>
    /// Domain shared by every mapped property below.
    /// </summary>
    public const string DomainErrorPage = "errorpage";

    #endregion Constants
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="NGPluginErrorPageSettings"/> class.
    /// </summary>
    public NGPluginErrorPageSettings()
    : base()
    {
      Picture = "";
      Background = Colors.White;

      // Default captions and summaries are taken from the plugin's XAML resource dictionary
      // instead of fixed strings.
      CaptionNotFound = (string)PluginResources.Instance["resourceCaptionNotFound"];
      CaptionForbidden = (string)PluginResources.Instance["resourceCaptionForbidden"];
      CaptionFontFamily = "Tahoma";
      CaptionFontSize = 36;
      CaptionFontColor = Colors.SteelBlue;
      CaptionBold = true;
      CaptionItalic = false;

      SummaryNotFound = (string)PluginResources.Instance["resourceSummaryNotFound"];
      SummaryForbidden = (string)PluginResources.Instance["resourceSummaryForbidden"];
      SummaryFontFamily = "Tahoma";
      SummaryFontSize = 14;
      SummaryFontColor = Colors.DimGray;
      SummaryBold = false;
      SummaryItalic = false;

      LinkFontFamily = "Tahoma";
      LinkFontSize = 14;
      LinkFontColor = Colors.White;
      LinkBold = true;
      LinkItalic = false;
      LinkPaddingHorizontal = 8;
      LinkPaddingVertical = 8;
      LinkRoundedCorners = 6;
      BackgroundLink = Colors.SteelBlue;
      BackgroundLinkHover = Colors.LightSteelBlue;

      Links = "";

      // Fixed identifier of this settings object.
      Id = "errpage";
    }

    #endregion Constructors
    #region Properties

    /// <summary>
    /// Stored with the UID property type, so the picture is held as an identifier.
    /// </summary>
    [NGObjectMappedProperty("picture", NGProperty.PropertyTypes.TypeUID, Domain = DomainErrorPage)]
    public string Picture { get; set; }
    /// <summary>
    /// Not mapped itself; it is persisted through BackgroundVerbose, just as each other Color
    /// property is persisted through its Verbose twin.
    /// </summary>
    public Color Background { get; set; }
    [NGObjectMappedProperty("background", NGProperty.PropertyTypes.TypeString, Domain = DomainErrorPage)]
    public string BackgroundVerbose
    {
      // Writes the color as web color text and converts it back on load, with White given as the
      // default color argument.
      get { return NGColor.ConvertRGBToWebColor(Background); }
      set { Background = NGColor.ConvertWebColorToRGB(value, Colors.White); }
    }

    [NGObjectMappedProperty("captionfontfamily", NGProperty.PropertyTypes.TypeString, Domain = DomainErrorPage)]
    public string CaptionFontFamily { get; set; }
    [NGObjectMappedProperty("captionfontsize", NGProperty.PropertyTypes.TypeInt, Domain = DomainErrorPage)]
    public int CaptionFontSize { get; set; }
    public Color CaptionFontColor { get; set; }
    [NGObjectMappedProperty("captionfontcolor", NGProperty.PropertyTypes.TypeString, Domain = DomainErrorPage)]
    public string CaptionFontColorVerbose
    {
      get { return NGColor.ConvertRGBToWebColor(CaptionFontColor); }
      set { CaptionFontColor = NGColor.ConvertWebColorToRGB(value, Colors.White); }
    }
    [NGObjectMappedProperty("captionbold", NGProperty.PropertyTypes.TypeBool, Domain = DomainErrorPage)]
    public bool CaptionBold { get; set; }
    [NGObjectMappedProperty("captionitalic", NGProperty.PropertyTypes.TypeBool, Domain = DomainErrorPage)]
    public bool CaptionItalic { get; set; }

    /// <summary>
    /// Captions, summaries and links are mapped as localized, unlike the styling values.
    /// </summary>
    [NGObjectMappedProperty("summarynotfound", NGProperty.PropertyTypes.TypeString, Domain = DomainErrorPage, Localized = true)]
    public string SummaryNotFound { get; set; }
    [NGObjectMappedProperty("summaryforbidden", NGProperty.PropertyTypes.TypeString, Domain = DomainErrorPage, Localized = true)]
    public string SummaryForbidden { get; set; }
    [NGObjectMappedProperty("captionnotfound", NGProperty.PropertyTypes.TypeString, Domain = DomainErrorPage, Localized = true)]
    public string CaptionNotFound { get; set; }
    [NGObjectMappedProperty("captionforbidden", NGProperty.PropertyTypes.TypeString, Domain = DomainErrorPage, Localized = true)]
    public string CaptionForbidden { get; set; }
    [NGObjectMappedProperty("summaryfontfamily", NGProperty.PropertyTypes.TypeString, Domain = DomainErrorPage)]
    public string SummaryFontFamily { get; set; }
    [NGObjectMappedProperty("summaryfontsize", NGProperty.PropertyTypes.TypeInt, Domain = DomainErrorPage)]
    public int SummaryFontSize { get; set; }
    public Color SummaryFontColor { get; set; }
    [NGObjectMappedProperty("summaryfontcolor", NGProperty.PropertyTypes.TypeString, Domain = DomainErrorPage)]
    public string SummaryFontColorVerbose
    {
      get { return NGColor.ConvertRGBToWebColor(SummaryFontColor); }
      set { SummaryFontColor = NGColor.ConvertWebColorToRGB(value, Colors.White); }
    }
    [NGObjectMappedProperty("summarybold", NGProperty.PropertyTypes.TypeBool, Domain = DomainErrorPage)]
    public bool SummaryBold { get; set; }
    [NGObjectMappedProperty("summaryitalic", NGProperty.PropertyTypes.TypeBool, Domain = DomainErrorPage)]
    public bool SummaryItalic { get; set; }

    [NGObjectMappedProperty("linkfontfamily", NGProperty.PropertyTypes.TypeString, Domain = DomainErrorPage)]
    public string LinkFontFamily { get; set; }
    [NGObjectMappedProperty("linkfontsize", NGProperty.PropertyTypes.TypeInt, Domain = DomainErrorPage)]
    public int LinkFontSize { get; set; }
    public Color LinkFontColor { get; set; }
    [NGObjectMappedProperty("linkfontcolor", NGProperty.PropertyTypes.TypeString, Domain = DomainErrorPage)]
    public string LinkFontColorVerbose
    {
      get { return NGColor.ConvertRGBToWebColor(LinkFontColor); }
      set { LinkFontColor = NGColor.ConvertWebColorToRGB(value, Colors.White); }
    }
    [NGObjectMappedProperty("linkbold", NGProperty.PropertyTypes.TypeBool, Domain = DomainErrorPage)]
    public bool LinkBold { get; set; }
    [NGObjectMappedProperty("linkitalic", NGProperty.PropertyTypes.TypeBool, Domain = DomainErrorPage)]
    public bool LinkItalic { get; set; }

    public Color BackgroundLink { get; set; }
    [NGObjectMappedProperty("backgroundlink", NGProperty.PropertyTypes.TypeString, Domain = DomainErrorPage)]
    public string BackgroundLinkVerbose
    {
      get { return NGColor.ConvertRGBToWebColor(BackgroundLink); }
      set { BackgroundLink = NGColor.ConvertWebColorToRGB(value, Colors.SteelBlue); }
    }
    public Color BackgroundLinkHover { get; set; }
    [NGObjectMappedProperty("backgroundlinkhover", NGProperty.PropertyTypes.TypeString, Domain = DomainErrorPage)]
    public string BackgroundLinkHoverVerbose
    {
      get { return NGColor.ConvertRGBToWebColor(BackgroundLinkHover); }
      set { BackgroundLinkHover = NGColor.ConvertWebColorToRGB(value, Colors.LightSteelBlue); }
    }

    [NGObjectMappedProperty("linkpaddingvertical", NGProperty.PropertyTypes.TypeInt, Domain = DomainErrorPage)]
    public int LinkPaddingVertical { get; set; }

    [NGObjectMappedProperty("linkpaddinghorizontal", NGProperty.PropertyTypes.TypeInt, Domain = DomainErrorPage)]
    public int LinkPaddingHorizontal { get; set; }

    [NGObjectMappedProperty("linkroundedcorners", NGProperty.PropertyTypes.TypeInt, Domain = DomainErrorPage)]
    public int LinkRoundedCorners { get; set; }

    /// <summary>
    /// Holds the XML produced by ItemsToString; an empty string means no links.
    /// </summary>
    [NGObjectMappedProperty("links", NGProperty.PropertyTypes.TypeString, Domain = DomainErrorPage, Localized = true)]
    public string Links { get; set; }

    #endregion Properties
    #region Methods

    public override NGObjectMapped Clone()
    {
      // The new instance starts with the constructor defaults, and CloneTo then overwrites it with
      // this object's values.
      NGPluginErrorPageSettings result = new NGPluginErrorPageSettings();
      CloneTo(result);
      return result;
    }

    #endregion Methods
    #region Static Methods

    internal static string ItemsToString(IEnumerable<ListItemLink> links)
    {
      // Each item becomes a link element, and an empty caption or UID is left out rather than
      // written empty. For example, one item with Caption Home and an empty LinkUid gives
      // <links><link><caption>Home</caption></link></links>, and an empty sequence gives <links
      // />.
      XElement root = new XElement("links");
      foreach (ListItemLink item in links)
      {
        XElement nodeLink = new XElement("link");
        if (item.Caption != "")
          nodeLink.Add(new XElement("caption", item.Caption));
        if (item.LinkUid != "")
          nodeLink.Add(new XElement("linkuid", item.LinkUid));
        root.Add(nodeLink);
      }
      // DisableFormatting keeps the result on one line with no indentation.
      return root.ToString(SaveOptions.DisableFormatting);
    }

    internal static IEnumerable<ListItemLink> StringToItems(string value)
    {
      List<ListItemLink> result = new List<ListItemLink>();
      // Null or empty text yields an empty list; text that is not well-formed XML makes
      // XElement.Parse throw.
      if (!string.IsNullOrEmpty(value))
      {
        XElement root = XElement.Parse(value);
        foreach (XElement nodeLink in root.Elements("link"))
        {
          // SafeValue with an empty default turns the caption or linkuid elements that
          // ItemsToString leaves out back into empty strings, so a round trip keeps the values.
          ListItemLink item = new ListItemLink()
          {
            Caption = nodeLink.Element("caption").SafeValue(""),
            LinkUid = nodeLink.Element("linkuid").SafeValue(""),
          };
          result.Add(item);
        }
      }
      return result;
    }

    #endregion Static Methods
  }
}
