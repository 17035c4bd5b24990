using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTileNS;

/// <summary>
/// Paragraph tile plugin.
/// </summary>
[NGObjectMapped("NGPluginParagraph")]
public class NGPluginParagraphTileOne : NGPluginParagraph
{
    //--- DOMAINS ----------------------------------------------------------------------------------

    /// <summary>
    /// Tile name.
    /// </summary>
    public const string DomainParagraphTile = "paragraphtile";

    //--- TILE ONE ---------------------------------------------------------------------------------

    /// <summary>
    /// Implicit aspect ratio for 'tile'
    /// </summary>
    public NGPicture.CropSetting.CropRatios TileRatioMobile;

    /// <summary>
    /// UID of picture one.
    /// </summary>
    [NGObjectMappedProperty("pictureuidone", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTile)]
    public string PictureUIDOne { get; set; }

    /// <summary>
    /// Caption one
    /// </summary>
    [NGObjectMappedProperty("captionone", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphTile,
        Localized = true)]
    public string CaptionOne { get; set; }

    /// <summary>
    /// Summary one
    /// </summary>
    [NGObjectMappedProperty("summaryone", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphTile,
        Localized = true)]
    public string SummaryOne { get; set; }

    /// <summary>
    /// Buttons one
    /// </summary>
    [NGObjectMappedProperty("buttonsone", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphTile,
        Localized = true)]
    public string ButtonsOne { get; set; }

    /// <summary>
    /// Tile layout.
    /// </summary>
    public Layouts LayoutOne { get; set; }

    /// <summary>
    /// Layout as string.
    /// </summary>
    [NGObjectMappedProperty("layoutone", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTile)]
    public string LayoutVerboseOne { get => NG.EnumToString(LayoutOne); set => LayoutOne = NG.StringToEnum(value, Layouts.Text); }

    /// <summary>
    /// Target of link one.
    /// </summary>
    public NGLink LinkOne { get; set; }

    /// <summary>
    /// Target of link one as string.
    /// </summary>
    [NGObjectMappedProperty("linkone", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTile)]
    public string LinkOneVerboseOne { get => LinkOne.ToString(); set => LinkOne = new NGLink(value); }

    /// <summary>
    /// Rounded corners of tile.
    /// </summary>
    [NGObjectMappedProperty("tileroundedcorners", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTile)]
    public int TileRoundedCorners { get; set; }

    /// <summary>
    /// Padding of tile.
    /// </summary>
    [NGObjectMappedProperty("tilepadding", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTile)]
    public int TilePadding { get; set; }

    /// <summary>
    /// Shadow of tile.
    /// </summary>
    [NGObjectMappedProperty("tileshadow", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTile)]
    public int TileShadow { get; set; }

    /// <summary>
    /// True if tile is panorama.
    /// </summary>
    [NGObjectMappedProperty("panorama", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTile)]
    public bool Panorama { get; set; }

    /// <summary>
    /// Hover animation of tile.
    /// </summary>
    [NGObjectMappedProperty("tilehover", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTile)]
    public bool TileHover { get; set; }

    /// <summary>
    /// Mobile aspect ratio of tile.
    /// </summary>
    [NGObjectMappedProperty("tileratiomobile", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTile)]
    public string TileRatioMobileVerbose
    {
        // The enum is stored by name, so renaming a CropRatios member changes what is written and
        // what older stored names map to.
        get => NG.EnumToString(TileRatioMobile);
        // An unknown or empty stored ratio falls back to SixteenToNine, the same value the
        // constructor sets.
        set => TileRatioMobile = NG.StringToEnum(value, NGPicture.CropSetting.CropRatios.Ratio16by9);
    }

    /// <summary>
    /// Height of tile.
    /// </summary>
    public Heights TileHeight { get; set; }

    /// <summary>
    /// Height of tile as string.
    /// </summary>
    [NGObjectMappedProperty("tileheight", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTile)]
    public string TileHeightVerbose { get => NG.EnumToString(TileHeight); set => TileHeight = NG.StringToEnum(value, Heights.Height3by1); }

    /// <summary>
    /// Backgrounds color of tile.
    /// </summary>
    public Color TileBackgroundColor { get; set; }

    /// <summary>
    /// Background color of tile as string.
    /// </summary>
    [NGObjectMappedProperty("tilebackgroundcolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTile)]
    public string TileBackgroundColorVerbose
    {
        get => NGColor.ConvertRGBToWebColor(TileBackgroundColor);
        // An unreadable stored colour falls back to RGB 31, 73, 125, the same value the
        // constructor sets, so a bad value and a new tile look alike.
        set => TileBackgroundColor = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(31, 73, 125));
    }

    /// <summary>
    /// Background fade color of tile.
    /// </summary>
    public Color TileBackgroundColorFade { get; set; }

    /// <summary>
    /// Background fade color of tile as string.
    /// </summary>
    [NGObjectMappedProperty("tilebackgroundcolorfade", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTile)]
    public string TileBackgroundColorFadeVerbose
    {
        get => NGColor.ConvertRGBToWebColor(TileBackgroundColorFade);
        // An unreadable fade colour falls back to Transparent, which matches the constructor
        // default.
        set => TileBackgroundColorFade = NGColor.ConvertWebColorToRGB(value, Colors.Transparent);
    }

    /// <summary>
    /// Vertical alignment of tile text.
    /// </summary>
    public VAlignments TileTextAlignment { get; set; }

    /// <summary>
    /// Vertical alignment of tile text as string.
    /// </summary>
    [NGObjectMappedProperty("tiletextalignment", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTile)]
    public string TileTextAlignmentVerbose { get => NG.EnumToString(TileTextAlignment); set => TileTextAlignment = NG.StringToEnum(value, VAlignments.Middle); }

    /// <summary>
    /// Caption color of tile.
    /// </summary>
    public Color TileCaptionColor { get; set; }

    /// <summary>
    /// Caption color of tile as string.
    /// </summary>
    [NGObjectMappedProperty("tilecaptioncolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTile)]
    public string TileCaptionColorVerbose
    {
        get => NGColor.ConvertRGBToWebColor(TileCaptionColor);
        // An unreadable caption colour falls back to White, the constructor default.
        set => TileCaptionColor = NGColor.ConvertWebColorToRGB(value, Colors.White);
    }

    /// <summary>
    /// Caption size of tile.
    /// </summary>
    [NGObjectMappedProperty("tilecaptionsize", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTile)]
    public int TileCaptionSize { get; set; }

    /// <summary>
    /// Caption bold in tile.
    /// </summary>
    [NGObjectMappedProperty("tilecaptionbold", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTile)]
    public bool TileCaptionBold { get; set; }

    /// <summary>
    /// Caption upper case letters in tile.
    /// </summary>
    [NGObjectMappedProperty("tilecaptionuppercase", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTile)]
    public bool TileCaptionUppercase { get; set; }

    /// <summary>
    /// Caption alignment of tile.
    /// </summary>
    public Alignments TileCaptionAlignment { get; set; }

    /// <summary>
    /// Caption alignment of tile as string.
    /// </summary>
    [NGObjectMappedProperty("tilecaptionalignment", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTile)]
    public string TileCaptionAlignmentVerbose { get => NG.EnumToString(TileCaptionAlignment); set => TileCaptionAlignment = NG.StringToEnum(value, Alignments.Left); }

    /// <summary>
    /// Link color of tile.
    /// </summary>
    public Color TileLinkColor { get; set; }

    /// <summary>
    /// Link color of tile as string.
    /// </summary>
    [NGObjectMappedProperty("tilelinkcolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTile)]
    public string TileLinkColorVerbose
    {
        get => NGColor.ConvertRGBToWebColor(TileLinkColor);
        // An unreadable link colour falls back to White, the constructor default.
        set => TileLinkColor = NGColor.ConvertWebColorToRGB(value, Colors.White);
    }

    /// <summary>
    /// Background of link in tile.
    /// </summary>
    public Color TileLinkBackground { get; set; }

    /// <summary>
    /// Background of link in tile as string.
    /// </summary>
    [NGObjectMappedProperty("tilelinkbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTile)]
    public string TileLinkBackgroundVerbose
    {
        get => NGColor.ConvertRGBToWebColor(TileLinkBackground);
        // An unreadable link background falls back to Transparent, the constructor default.
        set => TileLinkBackground = NGColor.ConvertWebColorToRGB(value, Colors.Transparent);
    }

    /// <summary>
    /// Size of font in tile.
    /// </summary>
    [NGObjectMappedProperty("tilelinksize", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTile)]
    public int TileLinkSize { get; set; }

    /// <summary>
    /// Tile link bold.
    /// </summary>
    [NGObjectMappedProperty("tilelinkbold", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTile)]
    public bool TileLinkBold { get; set; }

    /// <summary>
    /// Make link in tile uppercase.
    /// </summary>
    [NGObjectMappedProperty("tilelinkuppercase", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTile)]
    public bool TileLinkUppercase { get; set; }

    /// <summary>
    /// Link alignment of tile.
    /// </summary>
    public Alignments TileLinkAlignment { get; set; }

    /// <summary>
    /// Link alignment of tile as string.
    /// </summary>
    [NGObjectMappedProperty("tilelinkalignment", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTile)]
    public string TileLinkAlignmentVerbose { get => NG.EnumToString(TileLinkAlignment); set => TileLinkAlignment = NG.StringToEnum(value, Alignments.Left); }

    /// <summary>
    /// Summary color of tile.
    /// </summary>
    public Color TileSummaryColor { get; set; }

    /// <summary>
    /// Summary color of tile as string.
    /// </summary>
    [NGObjectMappedProperty("tilesummarycolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTile)]
    public string TileSummaryColorVerbose { get => NGColor.ConvertRGBToWebColor(TileSummaryColor); set => TileSummaryColor = NGColor.ConvertWebColorToRGB(value, Colors.White); }

    /// <summary>
    /// Summary font size of tile.
    /// </summary>
    [NGObjectMappedProperty("tilesummarysize", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTile)]
    public int TileSummarySize { get; set; }

    /// <summary>
    /// Summary font bold of tile.
    /// </summary>
    [NGObjectMappedProperty("tilesummarybold", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTile)]
    public bool TileSummaryBold { get; set; }

    /// <summary>
    /// Tile summary font uppercase.
    /// </summary>
    [NGObjectMappedProperty("tilesummaryuppercase", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphTile)]
    public bool TileSummaryUppercase { get; set; }

    /// <summary>
    /// Tile summary alignment.
    /// </summary>
    public Alignments TileSummaryAlignment { get; set; }

    /// <summary>
    /// Tile summary alignment as string.
    /// </summary>
    [NGObjectMappedProperty("tilesummaryalignment", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphTile)]
    public string TileSummaryAlignmentVerbose { get => NG.EnumToString(TileSummaryAlignment); set => TileSummaryAlignment = NG.StringToEnum(value, Alignments.Left); }

    /// <summary>
    /// Gutter between Picture and Text
    /// </summary>
    [NGObjectMappedProperty("tilegutter", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphTile)]
    public int TileGutter { get; set; }

    /// <summary>
    /// Alignments of text in tile.
    /// </summary>
    public enum Alignments { Left = 0, Center = 1, Right = 2, Justify = 3 };

    /// <summary>
    /// Height of tile.
    /// </summary>
    public enum Heights { Height3by1 = 0, Height3by2 = 2, Height2by1 = 4, Height1by1 = 5 };

    /// <summary>
    /// Layout of tile.
    /// </summary>
    public enum Layouts { Text = 0, Picture, PictureLeftTextRight, TextLeftPictureRight, PictureTopTextBottom, TextTopPictureBottom };

    /// <summary>
    /// Vertical alignments.
    /// </summary>
    public enum VAlignments { Top = 0, Middle = 1, Bottom = 2 };

    /// <summary>
    /// Creates plugin.
    /// </summary>
    public NGPluginParagraphTileOne()
    {

        // The plugin name is set to the class name as a literal, so renaming the class does not
        // change it.
        PluginName = "NGPluginParagraphTileOne";

        // Tiles
        //Layout
        LayoutOne = Layouts.Text;
        //Content
        CaptionOne = "";
        // Empty strings rather than null keep the localized text mappings from starting with null
        // values.
        SummaryOne = "";
        ButtonsOne = "";
        //Link
        PictureUIDOne = "";
        // LinkOne must never be null, because the "linkone" getter calls LinkOne.ToString()
        // directly.
        LinkOne = new NGLink();

        //Size
        TileRoundedCorners = 15;
        // Padding, corners, gutter and the font sizes are plain integers with no range check here;
        // whatever is stored is kept as is.
        TilePadding = 30;
        // Height3by1 is also the fallback in TileHeightVerbose, so a new tile and an unreadable
        // stored height give the same result.
        TileHeight = Heights.Height3by1;
        // This field is not mapped itself; it is saved through TileRatioMobileVerbose.
        TileRatioMobile = NGPicture.CropSetting.CropRatios.Ratio16by9;

        //Background
        TileBackgroundColor = Color.FromRgb(31, 73, 125);
        // A transparent fade colour means the tile starts with a flat background colour.
        TileBackgroundColorFade = Colors.Transparent;

        //Text
        TileTextAlignment = VAlignments.Middle;
        TileCaptionColor = Colors.White;
        TileCaptionSize = 20;
        TileCaptionBold = true;
        TileCaptionUppercase = false;
        TileCaptionAlignment = Alignments.Left;
        TileSummaryColor = Colors.White;
        TileSummarySize = 16;
        TileSummaryBold = false;
        TileSummaryUppercase = false;
        TileSummaryAlignment = Alignments.Left;
        TileLinkColor = Colors.White;
        TileLinkBackground = Colors.Transparent;
        TileLinkSize = 16;
        TileLinkBold = false;
        // Link text starts in upper case while caption and summary do not, so changing one default
        // does not change the others.
        TileLinkUppercase = true;
        TileLinkAlignment = Alignments.Left;

        //Interaction
        TileShadow = 0;
        // The gutter is the space between picture and text, so it only matters for layouts that
        // show both.
        TileGutter = 30;
        // Panorama starts off.
        Panorama = false;
        // Hover starts on and shadow starts at 0, so a new tile animates on hover without a
        // shadow.
        TileHover = true;

        //Preview
        PreviewData = NG.EnumToString(Layouts.Text);

    }

    /// <summary>
    /// Clones this plugin.
    /// </summary>
    /// <returns>New instance of plugin.</returns>
    public override NGObjectMapped Clone()
    {
        // A fresh instance runs the constructor first, so any property CloneTo does not copy keeps
        // its constructor default.
        var c = new NGPluginParagraphTileOne();
        // CloneTo must run after construction so copied values overwrite the defaults and not the
        // other way round.
        CloneTo(c);
        return c;
    }

    /// <summary>
    /// Creates preview.
    /// </summary>
    /// <returns>Framework element.</returns>
    public override FrameworkElement CreatePreview()
    {
        // Each call builds a new preview control; nothing here caches or reuses one.
        var preview = new PreviewOne();
        // The preview follows PreviewData through a binding with this plugin as source, so it
        // updates when PreviewData changes rather than being filled once here.
        preview.SetBinding(PreviewOne.PreviewDataProperty, new System.Windows.Data.Binding("PreviewData") { Source = this });
        return preview;
    }

    /// <summary>
    /// Applies dragged and dropped data.
    /// </summary>
    /// <param name="draggedObject">Dragged data.</param>
    public override void ApplyDraggedData(IDataObject draggedObject)
    {
        // Only a drag carrying exactly one moved object that is an NGPicture changes the tile; any
        // other payload, several objects, or a non-picture leaves every property untouched.
        if (draggedObject.GetData(typeof(DragDataMovableMulti)) is DragDataMovableMulti dataMovedMulti)
        {
            if (dataMovedMulti.MovedObjects.Count == 1)
            {
                if (dataMovedMulti.MovedObjects[0] is NGPicture picture)
                {
                    // The tile keeps only the picture's UID, not the picture object, so the stored
                    // value is what the "pictureuidone" mapping persists.
                    PictureUIDOne = picture.ObjectUID;
                    // Dropping a picture switches the layout to Picture even if another layout was
                    // chosen, because a Text layout would not show the dropped picture.
                    LayoutOne = Layouts.Picture;
                    PreviewData = NG.EnumToString(LayoutOne);
                }
            }
        }
    }

    /// <summary>
    /// Gets related data.
    /// </summary>
    /// <returns>Related data.</returns>
    public override IDataObject GetRelatedData()
    {
        var data = new DataObject();
        // The key is the class name, so a receiver must ask for that exact string; the stored
        // value is this instance itself, not a copy.
        data.SetData(typeof(NGPluginParagraphTileOne).Name, this);
        return data;
    }

}
