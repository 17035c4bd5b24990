/*
 * Loads page-style templates from a read-only package file and reads their images.
 * NGSpecialPageTemplates opens the package, reads each part targeted by a "Template" relationship
 * into an NGSpecialPageTemplate, links each template back to the list, and sorts the templates by
 * caption. A template reaches its picture and preview image through that parent's package under
 * "/Images/", so the package must stay open while images are used. ClosePackage releases the file,
 * and after that the preview returns null. Missing XML values fall back to the same defaults the
 * settings class uses.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using ZalvaRo;

namespace NGPluginUnderConstructionNS
{
    /// <summary>
    /// One template's style values. A template gets them either from a standalone XML file or from
    /// a package part, and its image methods need the parent set by NGSpecialPageTemplates.
    /// </summary>
    public class NGSpecialPageTemplate
    {
        // Names of the XML nodes in a template file.

        internal const string NodeSpecialPageTemplate = "SpecialPageTemplate";
        /// <summary>
        /// TemplateCaption and TemplatePreview are read as attributes of the root element; all
        /// other names are child elements.
        /// </summary>
        internal const string NodeTemplateCaption = "TemplateCaption";
        internal const string NodeTemplatePreview = "TemplatePreview";
        internal const string NodePicture = "Picture";
        internal const string NodeBackground = "Background";
        internal const string NodeCaptionFontFamily = "CaptionFontFamily";
        internal const string NodeCaptionFontSize = "CaptionFontSize";
        internal const string NodeCaptionFontColor = "CaptionFontColor";
        internal const string NodeCaptionBold = "CaptionBold";
        internal const string NodeCaptionItalic = "CaptionItalic";
        internal const string NodeSummaryFontFamily = "SummaryFontFamily";
        internal const string NodeSummaryFontSize = "SummaryFontSize";
        internal const string NodeSummaryFontColor = "SummaryFontColor";
        internal const string NodeSummaryBold = "SummaryBold";
        internal const string NodeSummaryItalic = "SummaryItalic";
        internal const string NodeLinkFontFamily = "LinkFontFamily";
        internal const string NodeLinkFontSize = "LinkFontSize";
        internal const string NodeLinkFontColor = "LinkFontColor";
        internal const string NodeLinkBold = "LinkBold";
        internal const string NodeLinkItalic = "LinkItalic";
        internal const string NodeLinkPaddingHorizontal = "LinkPaddingHorizontal";
        internal const string NodeLinkPaddingVertical = "LinkPaddingVertical";
        internal const string NodeLinkRoundedCorners = "LinkRoundedCorners";
        internal const string NodeBackgroundLink = "BackgroundLink";
        internal const string NodeBackgroundLinkHover = "BackgroundLinkHover";
        internal const string NodeFooterFontFamily = "FooterFontFamily";
        internal const string NodeFooterFontSize = "FooterFontSize";
        internal const string NodeFooterFontColor = "FooterFontColor";
        internal const string NodeFooterBold = "FooterBold";
        internal const string NodeFooterItalic = "FooterItalic";

        /// <summary>
        /// Holds the file name without its directory, and only when the template was loaded through
        /// ReadFromFile.
        /// </summary>
        public string TemplateFilename { get; set; }

        public string TemplateCaption { get; set; }

        /// <summary>
        /// TemplatePreview and Picture are part names that get resolved under "/Images/" inside the
        /// package.
        /// </summary>
        public string TemplatePreview { get; set; }

        public string Picture { get; set; }

        /// <summary>
        /// Only initialized to an empty string here; no reader fills it.
        /// </summary>
        public string PictureUid { get; set; }

        #region Colors

        public Color Background { get; set; }

        #endregion Colors

        #region Caption configuration

        public string CaptionFontFamily { get; set; }

        public int CaptionFontSize { get; set; }

        public Color CaptionFontColor { get; set; }

        public bool CaptionBold { get; set; }

        public bool CaptionItalic { get; set; }

        #endregion Caption configuration

        #region Summary configuration

        public string SummaryFontFamily { get; set; }

        public int SummaryFontSize { get; set; }

        public Color SummaryFontColor { get; set; }

        public bool SummaryBold { get; set; }

        public bool SummaryItalic { get; set; }

        #endregion Summary configuration

        #region Link configuration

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

        #endregion Link configuration

        #region Footer configuration

        public string FooterFontFamily { get; set; }

        public int FooterFontSize { get; set; }

        public Color FooterFontColor { get; set; }

        public bool FooterBold { get; set; }

        public bool FooterItalic { get; set; }

        #endregion

        /// <summary>
        /// Set by GetTemplates after construction; through it the image members reach the open
        /// package.
        /// </summary>
        internal NGSpecialPageTemplates parent { get; set; }

        /// <summary>
        /// Only picture, background, caption and summary values are given here. Link and footer
        /// values keep their type defaults until ReadFromXML runs.
        /// </summary>
        public NGSpecialPageTemplate()
        {
            this.TemplateFilename = string.Empty;
            this.TemplateCaption = string.Empty;
            this.TemplatePreview = string.Empty;
            this.Picture = string.Empty;
            this.PictureUid = string.Empty;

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
        }

        /// <summary>
        /// The chained this() sets the defaults first, then the XML overwrites every value it
        /// reads.
        /// </summary>
        public NGSpecialPageTemplate(XElement root)
            : this()
        {
            this.ReadFromXML(root);
        }

        public NGSpecialPageTemplate(string filename)
            : this()
        {
            this.ReadFromFile(filename);
        }

        /// <summary>
        /// Only the name is kept: dir\Blue.xml gives Blue.xml. XDocument.Load throws if the file is
        /// missing or the XML is malformed.
        /// </summary>
        public void ReadFromFile(string filename)
        {
            this.TemplateFilename = Path.GetFileName(filename);

            var xDoc = XDocument.Load(filename);
            this.ReadFromXML(xDoc.Root);
        }

        public void ReadFromXML(XElement root)
        {
            // The first two values come from root attributes and the picture from a child element,
            // each read with an empty-string fallback.
            this.TemplateCaption = root.SafeAttribute(NodeTemplateCaption, string.Empty);
            this.TemplatePreview = root.SafeAttribute(NodeTemplatePreview, string.Empty);
            this.Picture = root.Element(NodePicture).SafeValue(string.Empty);

            // Colors are read as web color text, and a separate color is passed to the converter
            // for each field. The fallbacks for the other values repeat the defaults: with no
            // CaptionFontSize element, the size is 36.
            this.Background = NGColor.ConvertWebColorToRGB(root.Element(NodeBackground).SafeValue(string.Empty), Colors.White);

            this.CaptionFontFamily = root.Element(NodeCaptionFontFamily).SafeValue("Tahoma");
            this.CaptionFontSize = root.Element(NodeCaptionFontSize).SafeValue(36);
            this.CaptionFontColor = NGColor.ConvertWebColorToRGB(root.Element(NodeCaptionFontColor).SafeValue(string.Empty), Colors.SteelBlue);
            this.CaptionBold = root.Element(NodeCaptionBold).SafeValue(true);
            this.CaptionItalic = root.Element(NodeCaptionItalic).SafeValue(false);

            this.SummaryFontFamily = root.Element(NodeSummaryFontFamily).SafeValue("Tahoma");
            this.SummaryFontSize = root.Element(NodeSummaryFontSize).SafeValue(14);
            this.SummaryFontColor = NGColor.ConvertWebColorToRGB(root.Element(NodeSummaryFontColor).SafeValue(string.Empty), Colors.DimGray);
            this.SummaryBold = root.Element(NodeSummaryBold).SafeValue(false);
            this.SummaryItalic = root.Element(NodeSummaryItalic).SafeValue(false);

            this.FooterFontFamily = root.Element(NodeFooterFontFamily).SafeValue("Tahoma");
            this.FooterFontSize = root.Element(NodeFooterFontSize).SafeValue(13);
            this.FooterFontColor = NGColor.ConvertWebColorToRGB(root.Element(NodeFooterFontColor).SafeValue(string.Empty), Colors.DimGray);
            this.FooterBold = root.Element(NodeFooterBold).SafeValue(false);
            this.FooterItalic = root.Element(NodeFooterItalic).SafeValue(false);

            // Link values are read last, even though they come before the footer in the property
            // list.
            this.LinkFontFamily = root.Element(NodeLinkFontFamily).SafeValue("Tahoma");
            this.LinkFontSize = root.Element(NodeLinkFontSize).SafeValue(14);
            this.LinkFontColor = NGColor.ConvertWebColorToRGB(root.Element(NodeLinkFontColor).SafeValue(string.Empty), Colors.White);
            this.LinkBold = root.Element(NodeLinkBold).SafeValue(false);
            this.LinkItalic = root.Element(NodeLinkItalic).SafeValue(false);
            this.LinkPaddingHorizontal = root.Element(NodeLinkPaddingHorizontal).SafeValue(8);
            this.LinkPaddingVertical = root.Element(NodeLinkPaddingVertical).SafeValue(8);
            this.LinkRoundedCorners = root.Element(NodeLinkRoundedCorners).SafeValue(6);
            this.BackgroundLink = NGColor.ConvertWebColorToRGB(root.Element(NodeBackgroundLink).SafeValue(string.Empty), Colors.SteelBlue);
            this.BackgroundLinkHover = NGColor.ConvertWebColorToRGB(root.Element(NodeBackgroundLinkHover).SafeValue(string.Empty), Colors.LightSteelBlue);
        }

        /// <summary>
        /// Writes the template's picture part to a file. FileMode.Create overwrites an existing
        /// file, and Package.GetPart throws InvalidOperationException when no part has that name.
        /// </summary>
        public void SavePicture(string filename)
        {
            PackagePart sourcePart = this.parent.package.GetPart(new System.Uri("/Images/" + this.Picture, System.UriKind.Relative));

            // Both streams are disposed by the nested using blocks, even if the copy throws.
            using (FileStream targetStream = new FileStream(filename, FileMode.Create, FileAccess.Write))
            {
                using (Stream sourceStream = sourcePart.GetStream())
                {
                    CopyStream(sourceStream, targetStream);
                }
            }
        }

        /// <summary>
        /// Builds a new frozen bitmap on every read, so callers should keep the result rather than
        /// read it repeatedly.
        /// </summary>
        public ImageSource TemplatePreviewBitmap
        {
            get
            {
                // After ClosePackage sets the package to null, this returns null instead of trying
                // to read a part.
                if (this.parent.package == null)
                {
                    return null;
                }

                PackagePart sourcePart = this.parent.package.GetPart(new System.Uri("/Images/" + this.TemplatePreview, System.UriKind.Relative));

                BitmapImage image = new BitmapImage();

                image.BeginInit();

                // OnLoad decodes the whole stream during EndInit, so the image no longer depends
                // on the part stream afterwards.
                image.CacheOption = BitmapCacheOption.OnLoad;

                image.StreamSource = sourcePart.GetStream();

                image.EndInit();

                // Freezing makes the bitmap read-only, and WPF then allows it to be used from
                // other threads.
                image.Freeze();

                return image;
            }
        }

        /// <summary>
        /// Copies in 4096-byte chunks until Read returns 0. Each write uses the byte count actually
        /// read, so a short final chunk is copied exactly.
        /// </summary>
        private static void CopyStream(Stream source, Stream target)
        {
            const int size = 4096;
            byte[] bytes = new byte[4096];
            int numBytes;

            while ((numBytes = source.Read(bytes, 0, size)) > 0)
            {
                target.Write(bytes, 0, numBytes);
            }
        }


    }

    /// <summary>
    /// List of templates taken from one package. It also owns the open Package that the templates'
    /// image members read from.
    /// </summary>
    public class NGSpecialPageTemplates : List<NGSpecialPageTemplate>
    {
        /// <summary>
        /// Stays open between OpenPackage and ClosePackage; it is internal so templates can reach
        /// it through parent.
        /// </summary>
        internal Package package;

        public NGSpecialPageTemplates()
        {
        }

        /// <summary>
        /// Closes any earlier package before opening the new one read-only, then replaces the list
        /// contents with that package's templates.
        /// </summary>
        public void OpenPackage(string packageFilename)
        {
            ClosePackage();

            package = Package.Open(packageFilename, FileMode.Open, FileAccess.Read);
            GetTemplates(package);
        }

        /// <summary>
        /// Templates already in the list stay there, but their image members can no longer read
        /// from the package.
        /// </summary>
        public void ClosePackage()
        {
            if (package != null)
            {
                package.Close();
                package = null;
            }
        }

        /// <summary>
        /// Clears the list first, so reopening a package never mixes in templates from the one
        /// before.
        /// </summary>
        private void GetTemplates(Package package)
        {
            this.Clear();

            foreach (PackageRelationship rel in package.GetRelationshipsByType("Template"))
            {
                using (Stream data = package.GetPart(rel.TargetUri).GetStream())
                {
                    // Each template part is parsed as an XML document, and its root is read in
                    // full before the part stream is disposed.
                    var template = new NGSpecialPageTemplate(XDocument.Load(data).Root);
                    // The parent is set after construction because the constructor only reads XML
                    // and does not touch the package.
                    template.parent = this;
                    this.Add(template);
                }
            }

            // Sorting follows caption order, not the order of the relationships in the package.
            this.Sort(Compare);
        }

        private int Compare(NGSpecialPageTemplate first, NGSpecialPageTemplate second)
        {
            // String.CompareTo compares using the current culture, so the template order can
            // differ between cultures.
            return first.TemplateCaption.CompareTo(second.TemplateCaption);
        }

    }
}
