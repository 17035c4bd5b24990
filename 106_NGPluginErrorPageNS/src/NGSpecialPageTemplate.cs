/*
 * Loads page style templates from a package file opened read-only. OpenPackage closes any earlier
 * package, opens the new one and reads every part reached through a Template relationship into a
 * template, replacing the list and sorting it by caption. Each template reads its caption, preview
 * name, picture name, colors, fonts and link styling from XML, with a fallback for each missing
 * value. Templates keep a reference back to their list so that their preview image and picture can
 * be read from the same package, which must stay open until ClosePackage is called.
 */
using ZalvaRo;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Windows.Media;
using System.Xml.Linq;

namespace NGPluginErrorPageNS
{
  /// <summary>
  /// The list owns the open package; templates it loads reach their images through it.
  /// </summary>
  public class NGSpecialPageTemplates : List<NGSpecialPageTemplate>
  {
    /// <summary>
    /// Package for templates on disk
    /// </summary>
    internal Package package;

    /// <summary>
    /// Initialize 
    /// </summary>
    public NGSpecialPageTemplates()
    : base()
    {
    }

    /// <summary>
    /// Open a package and list the templates in the package
    /// </summary>
    /// <param name="packageFilename">Name of the package to open</param>
    public void OpenPackage(string packageFilename)
    {
      // Make sure the package is closed
      ClosePackage();

      // Open the package and get templates
      package = Package.Open(packageFilename, FileMode.Open, FileAccess.Read);
      // Replaces the current list contents with the templates found in the newly opened package.
      GetTemplates(package);
    }

    /// <summary>
    /// Close the package if open (NOP if already closed)
    /// </summary>
    public void ClosePackage()
    {
      // Does nothing when no package is open, so OpenPackage can call it unconditionally.
      if (package != null)
      {
        package.Close();
        package = null;
      }
    }

    private void GetTemplates(Package package)
    {
      // Clearing first means a reopened package replaces the previous templates rather than adding
      // to them.
      Clear();
      foreach (PackageRelationship relationship in package.GetRelationshipsByType("Template"))
      {
        // Each template part stream is disposed once its XML is loaded, while the package itself
        // stays open.
        using (Stream streamTemplate = package.GetPart(relationship.TargetUri).GetStream())
        {
          NGSpecialPageTemplate item = new NGSpecialPageTemplate(XDocument.Load(streamTemplate).Root);
          // Link back to the list so SavePicture and TemplatePreviewBitmap can reach the package.
          item.parent = this;
          Add(item);
        }
      }
      // Orders templates by caption using string.CompareTo, which compares by the current culture.
      Sort(Compare);
    }

    private int Compare(NGSpecialPageTemplate first, NGSpecialPageTemplate second)
    {
      return first.TemplateCaption.CompareTo(second.TemplateCaption);
    }
  }

  public class NGSpecialPageTemplate
  {
    #region Constants

    /// <summary>
    /// TemplateCaption and TemplatePreview are read as attributes of the root element; all the
    /// other names are child elements.
    /// </summary>
    internal const string NodeSpecialPageTemplate = "SpecialPageTemplate";
    internal const string NodeTemplateCaption = "TemplateCaption";
    internal const string NodeTemplatePreview = "TemplatePreview";

    internal const string NodePicture = "Picture";
    internal const string NodeBackground = "Background"; // Ex E4D7B1
    internal const string NodeCaptionFontFamily = "CaptionFontFamily"; // Ex Tahoma
    internal const string NodeCaptionFontSize = "CaptionFontSize";
    internal const string NodeCaptionFontColor = "CaptionFontColor"; // Ex #0b5396
    internal const string NodeCaptionBold = "CaptionBold"; // Ex true
    internal const string NodeCaptionItalic = "CaptionItalic"; // Ex true
    internal const string NodeSummaryFontFamily = "SummaryFontFamily"; // Ex Tahoma
    internal const string NodeSummaryFontSize = "SummaryFontSize";
    internal const string NodeSummaryFontColor = "SummaryFontColor"; // Ex #434343
    internal const string NodeSummaryBold = "SummaryBold"; // Ex true
    internal const string NodeSummaryItalic = "SummaryItalic"; // Ex true
    internal const string NodeLinkFontFamily = "LinkFontFamily"; // Ex Tahoma
    internal const string NodeLinkFontSize = "LinkFontSize";
    internal const string NodeLinkFontColor = "LinkFontColor"; // Ex #ffffff
    internal const string NodeLinkBold = "LinkBold"; // Ex true
    internal const string NodeLinkItalic = "LinkItalic"; // Ex true
    internal const string NodeLinkPaddingHorizontal = "LinkPaddingHorizontal";
    internal const string NodeLinkPaddingVertical = "LinkPaddingVertical";
    internal const string NodeLinkRoundedCorners = "LinkRoundedCorners";
    internal const string NodeBackgroundLink = "BackgroundLink"; // Ex 3c78d8
    internal const string NodeBackgroundLinkHover = "BackgroundLinkHover"; // Ex 666666

    #endregion Constants
    #region Constructors

    /// <summary>
    /// Defaults for an empty template. ReadFromXML sets every property again except
    /// TemplateFilename and PictureUid, using its own fallbacks.
    /// </summary>
    public NGSpecialPageTemplate()
    {
      this.TemplateFilename = "";
      TemplateCaption = "";
      TemplatePreview = "";
      this.Picture = "";
      this.PictureUid = "";
      this.Background = Colors.White;

      this.CaptionFontFamily = "Tahoma";
      this.CaptionFontSize = 36;
      this.CaptionFontColor = Colors.SteelBlue;
      this.CaptionBold = true;
      this.CaptionItalic = false;
      this.SummaryFontFamily = "Tahoma";
      this.SummaryFontSize = 14;
      this.SummaryFontColor = Colors.DimGray;
      this.SummaryBold = false;
      this.SummaryItalic = false;

      this.LinkFontFamily = "Tahoma";
      this.LinkFontSize = 14;
      this.LinkFontColor = Colors.White;
      this.LinkBold = true;
      this.LinkItalic = false;

      this.LinkPaddingHorizontal = 8;
      this.LinkPaddingVertical = 8;
      this.LinkRoundedCorners = 6;
      this.BackgroundLink = Colors.SteelBlue;
      this.BackgroundLinkHover = Colors.LightSteelBlue;
    }

    public NGSpecialPageTemplate(XElement root) : this()
    {
      ReadFromXML(root);
    }

    /// <summary>
    /// A template read from a loose file gets no parent list and so has no package to read images
    /// from.
    /// </summary>
    public NGSpecialPageTemplate(string filename) : this()
    {
      ReadFromFile(filename);
    }

    #endregion Constructors
    #region Properties

    public string TemplateFilename { get; set; }
    public string TemplateCaption { get; set; }
    public string TemplatePreview { get; set; }

    public string Picture { get; set; }
    public string PictureUid { get; set; }
    public Color Background { get; set; }

    public string CaptionFontFamily { get; set; }
    public int CaptionFontSize { get; set; }
    public Color CaptionFontColor { get; set; }
    public bool CaptionBold { get; set; }
    public bool CaptionItalic { get; set; }

    public string SummaryFontFamily { get; set; }
    public int SummaryFontSize { get; set; }
    public Color SummaryFontColor { get; set; }
    public bool SummaryBold { get; set; }
    public bool SummaryItalic { get; set; }

    public string LinkFontFamily { get; set; }
    public int LinkFontSize { get; set; }
    public Color LinkFontColor { get; set; }
    public bool LinkBold { get; set; }
    public bool LinkItalic { get; set; }

    public int LinkPaddingHorizontal { get; set; }
    public int LinkPaddingVertical { get; set; }
    public int LinkRoundedCorners { get; set; }
    public Color BackgroundLink { get; set; }
    public Color BackgroundLinkHover { get; set; }

    internal NGSpecialPageTemplates parent { get; set; }

    #endregion Properties
    #region Methods

    public void ReadFromFile(string filename)
    {
      // Only the name part of the path is kept; for example, templates\blue.xml gives blue.xml.
      this.TemplateFilename = System.IO.Path.GetFileName(filename);
      XDocument xdoc = XDocument.Load(filename);
      ReadFromXML(xdoc.Root);
    }

    public void ReadFromXML(XElement root)
    {
      TemplateCaption = root.SafeAttribute(NodeTemplateCaption, "");
      TemplatePreview = root.SafeAttribute(NodeTemplatePreview, "");
      // Each missing element takes the fallback passed to SafeValue, and colors are converted from
      // web color text with a default color given for each property.
      Picture = root.Element(NodePicture).SafeValue("");
      Background = NGColor.ConvertWebColorToRGB(root.Element(NodeBackground).SafeValue(""), Colors.White);
      CaptionFontFamily = root.Element(NodeCaptionFontFamily).SafeValue("Tahoma");
      CaptionFontSize = root.Element(NodeCaptionFontSize).SafeValue(36);
      CaptionFontColor = NGColor.ConvertWebColorToRGB(root.Element(NodeCaptionFontColor).SafeValue(""), Colors.SteelBlue);
      CaptionBold = root.Element(NodeCaptionBold).SafeValue(true);
      CaptionItalic = root.Element(NodeCaptionItalic).SafeValue(false);
      SummaryFontFamily = root.Element(NodeSummaryFontFamily).SafeValue("Tahoma");
      SummaryFontSize = root.Element(NodeSummaryFontSize).SafeValue(14);
      SummaryFontColor = NGColor.ConvertWebColorToRGB(root.Element(NodeSummaryFontColor).SafeValue(""), Colors.DimGray);
      SummaryBold = root.Element(NodeSummaryBold).SafeValue(false);
      SummaryItalic = root.Element(NodeSummaryItalic).SafeValue(false);
      LinkFontFamily = root.Element(NodeLinkFontFamily).SafeValue("Tahoma");
      LinkFontSize = root.Element(NodeLinkFontSize).SafeValue(14);
      LinkFontColor = NGColor.ConvertWebColorToRGB(root.Element(NodeLinkFontColor).SafeValue(""), Colors.White);
      LinkBold = root.Element(NodeLinkBold).SafeValue(false);
      LinkItalic = root.Element(NodeLinkItalic).SafeValue(false);
      LinkPaddingHorizontal = root.Element(NodeLinkPaddingHorizontal).SafeValue(8);
      LinkPaddingVertical = root.Element(NodeLinkPaddingVertical).SafeValue(8);
      LinkRoundedCorners = root.Element(NodeLinkRoundedCorners).SafeValue(6);
      BackgroundLink = NGColor.ConvertWebColorToRGB(root.Element(NodeBackgroundLink).SafeValue(""), Colors.SteelBlue);
      BackgroundLinkHover = NGColor.ConvertWebColorToRGB(root.Element(NodeBackgroundLinkHover).SafeValue(""), Colors.LightSteelBlue);
    }

    public void SavePicture(string filename)
    {
      // Picture names a part under /Images/ in the package. The target file is created or
      // overwritten, and then the part is copied into it.
      PackagePart partPicture = parent.package.GetPart(new Uri("/Images/" + Picture, UriKind.Relative));
      using (FileStream streamTarget = new FileStream(filename, FileMode.Create, FileAccess.Write))
        using (Stream streamSource = partPicture.GetStream())
          CopyStream(streamSource, streamTarget);
    }

    public System.Windows.Media.ImageSource TemplatePreviewBitmap
    {
      get
      {
        // Returns null once the package has been closed.
        if (parent.package == null)
          return null;
        else
        {
          // The preview name is looked up as a part under /Images/, the same way as the picture.
          PackagePart partImage = parent.package.GetPart(new Uri("/Images/" + TemplatePreview, UriKind.Relative));
          System.Windows.Media.Imaging.BitmapImage result = new System.Windows.Media.Imaging.BitmapImage();
          result.BeginInit();
          result.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad; // Close file after loading the image
          result.StreamSource = partImage.GetStream();
          result.EndInit();
          // Frozen so the image can be used from threads other than the one that built it.
          result.Freeze();
          return result;
        }
      }
    }

    private static void CopyStream(Stream source, Stream target)
    {
      // Copies in 4096-byte chunks until Read returns 0; for example, a 10000-byte part is written
      // as 4096, 4096 and 1808 bytes.
      const int BufferSize = 4096;
      byte[] data = new byte[BufferSize];
      int length;
      while ((length = source.Read(data, 0, BufferSize)) > 0)
        target.Write(data, 0, length);
    }

    #endregion Methods
  }
}
