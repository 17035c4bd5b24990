/*
 * Defines the stored style settings for a phone page layout, plus an integer-valued property item
 * with its own edit control. NGPluginLayoutPhoneSettings is an NGSetting whose constructor sets
 * its Id and gives a default to every property. Each property carries an attribute that ties it to
 * a lowercase key, a property type and the LayoutPhone domain. The properties fall into groups by
 * prefix (choose, nav, eyecatcher, header, content, left, right, search, footer, common), and most
 * groups repeat the same background, border, margin, padding, corner, shadow and visibility
 * entries. PropertyItemResolution wraps one int, signals a change only when the number really
 * changes, and builds its edit control lazily on first access.
 */
using System;
using System.Windows;
using System.Windows.Controls;


using ZalvaRo;
using ZalvaRo.UI;


namespace NGPluginLayoutPhoneNS
{
  /// <summary>
  /// The class is mapped under its own name, while each property below names DomainLayoutPhone as
  /// its Domain, so the class name and the domain string are separate keys.
  /// </summary>
  [NGObjectMapped("NGPluginLayoutPhoneSettings")]
  public class NGPluginLayoutPhoneSettings : NGSetting
  {

    /// <summary>
    /// This one constant serves both as this setting's Id in the constructor and as the Domain of
    /// every mapped property, so changing it changes both together.
    /// </summary>
    public const string DomainLayoutPhone = "LayoutPhone";

    /// <summary>
    /// Assigns every mapped property, so no string property of a new instance is null; several
    /// start as the empty string instead, and every bool and the int get an explicit value too.
    /// </summary>
    public NGPluginLayoutPhoneSettings()
    {
      // Id is inherited from NGSetting; giving it the domain constant makes the instance's Id the
      // same string its properties use as Domain.
      Id = DomainLayoutPhone;
      // Fill values are a keyword followed by six hex digits, as here, while colour-only entries
      // such as the border colours hold just the six hex digits without the keyword.
      Background = "solid ffffff";
      // This is the only integer setting, and its attribute declares PropertyTypes.TypeInt to
      // match. The type in each attribute must agree with the C# type of its property.
      Width = 320;
      // Spacing values are strings, so they can hold one number or several space-separated
      // numbers; both forms appear below, for example "0" here and "10 10 0 10" for LeftPadding.
      Padding = "0";
      ChooseBackground = "solid fcfceb";
      ChooseBorderColor = "d3d3d3";
      // Border widths also take either one number or four space-separated numbers: the choose box
      // uses "0 0 1 0" while its link border uses the single value "2".
      ChooseBorderWidth = "0 0 1 0";
      ChooseMargin = "0";
      ChoosePadding = "10";
      ChooseRoundedCorners = "0";
      // Every shadow default in this constructor is the same four-part string; the parts are
      // separated by spaces, and any new default follows the same layout.
      ChooseShadow = "3 3 0 SE";
      ChooseVisible = true;
      // Font settings pack six comma-separated fields into one string: a family name, a number,
      // three true/false flags and six hex digits. The text and link fonts here differ only in the
      // first flag and in the final hex field.
      ChooseFontText = "Arial,14,false,false,false,333333";
      ChooseFontLink = "Arial,14,true,false,false,ca5e5d";
      ChooseMarginLink = "10 0 0 0";
      ChoosePaddingLink = "10";
      ChooseBackgroundLink = "solid faf2f2";
      ChooseBorderColorLink = "ca5e5d";
      ChooseBorderWidthLink = "2";
      ChooseRoundedCornersLink = "0";
      // The content, left, right, header and footer backgrounds all start empty, while the choose,
      // eyecatcher, nav, search and common backgrounds start with a solid fill string.
      ContentBackground = "";
      ContentBorderColor = "d3d3d3";
      ContentBorderWidth = "0";
      ContentMargin = "0";
      ContentPadding = "10";
      ContentRoundedCorners = "0";
      ContentShadow = "3 3 0 SE";
      ContentSubNav = "";
      // Breadcrumbs start switched off, and their border string starts empty to match.
      ContentShowBreadcrumbs = false;
      ContentBorderBreadcrumbs = "";
      LeftBackground = "";
      LeftBorderColor = "d3d3d3";
      LeftBorderWidth = "0";
      LeftMargin = "0";
      LeftPadding = "10 10 0 10";
      LeftRoundedCorners = "0";
      LeftShadow = "3 3 0 SE";
      // Only the left, right, search and common regions start hidden. The choose, eyecatcher,
      // footer, header and nav regions start visible, and the content group has no visibility flag
      // at all.
      LeftVisible = false;
      RightBackground = "";
      RightBorderColor = "d3d3d3";
      RightBorderWidth = "0";
      RightMargin = "0";
      RightPadding = "0 10 10 10";
      RightRoundedCorners = "0";
      RightShadow = "3 3 0 SE";
      RightVisible = false;
      EyecatcherBackground = "solid ffffff";
      EyecatcherBorderColor = "d3d3d3";
      EyecatcherBorderWidth = "0 0 1 0";
      EyecatcherMargin = "0";
      EyecatcherPadding = "0";
      EyecatcherRoundedCorners = "0";
      EyecatcherShadow = "3 3 0 SE";
      EyecatcherVisible = true;
      EyecatcherPicture = "";
      FooterBackground = "";
      FooterBorderColor = "d3d3d3";
      FooterBorderWidth = "0";
      FooterMargin = "0";
      FooterPadding = "0 10 10 10";
      FooterRoundedCorners = "0";
      FooterShadow = "3 3 0 SE";
      FooterVisible = true;
      HeaderBackground = "";
      HeaderBorderColor = "d3d3d3";
      HeaderBorderWidth = "0";
      HeaderMargin = "0";
      HeaderPadding = "10 10 0 10";
      HeaderRoundedCorners = "0";
      HeaderShadow = "3 3 0 SE";
      HeaderVisible = true;
      NavBackground = "solid f7f7f7";
      NavBorderColor = "d3d3d3";
      NavBorderWidth = "0 0 1 0";
      NavMargin = "0";
      NavPadding = "0";
      NavRoundedCorners = "0";
      NavShadow = "3 3 0 SE";
      NavVisible = true;
      // Style entries such as this one, NavShowNavStyle and CommonStyle are free strings with no
      // checking here, so whatever value is assigned is stored as given.
      NavStyle = "default";
      NavFont = "Arial,16,true,false,false,666666";
      // NavNavPadding is a separate value from NavPadding: the nav box itself starts with "0"
      // while this one starts with "10".
      NavNavPadding = "10";
      // The separator packs a number and six hex digits into one space-separated string.
      NavSeparator = "1 d3d3d3";
      NavShowNavStyle = "navigation";
      NavShowNav = true;
      SearchBackground = "solid ffffff";
      SearchBorderColor = "d3d3d3";
      SearchBorderWidth = "0 0 1 0";
      SearchMargin = "0";
      SearchPadding = "0";
      SearchRoundedCorners = "0";
      SearchShadow = "3 3 0 SE";
      SearchVisible = false;
      SearchSearchColor = "444444";
      SearchSearchBorderColor = "eeeeee";
      SearchSearchBackground = "solid ffffff";
      SearchSearchBorderWidth = "0";
      SearchSearchRoundedCorners = "0";
      SearchSearchStyle = "default";
      CommonBackground = "solid 666666";
      CommonBorderColor = "666666";
      CommonBorderWidth = "0 0 0 0";
      CommonMargin = "0";
      CommonPadding = "0";
      CommonRoundedCorners = "0";
      CommonShadow = "3 3 0 SE";
      CommonVisible = false;
      CommonFontPages = "Arial,16,false,false,false,f0f0f0";
      CommonFontFolders = "Arial,16,true,false,false,f0f0f0";
      CommonNavPadding = "10";
      CommonStyle = "pages";

    }

    /// <summary>
    /// Each attribute's first argument is the property name in lower case, for example "background"
    /// here and "choosebackgroundlink" for ChooseBackgroundLink. Every property in this class
    /// follows that pattern and sets Domain to DomainLayoutPhone.
    /// </summary>
    [NGObjectMappedPropertyAttribute("background",NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string Background { get; set; }

    /// <summary>
    /// Width is the only value type here apart from the bools, so it can never be null or empty;
    /// the constructor gives it 320.
    /// </summary>
    [NGObjectMappedPropertyAttribute("width", NGProperty.PropertyTypes.TypeInt, Domain = DomainLayoutPhone)]
    public int Width { get; set; }

    [NGObjectMappedPropertyAttribute("padding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string Padding { get; set; }

    /// <summary>
    /// Besides its own box entries, the choose group has a second set with a Link suffix (margin,
    /// padding, background, border colour, border width, corners). Their defaults differ from the
    /// box, for example a fill of "solid faf2f2" against "solid fcfceb".
    /// </summary>
    [NGObjectMappedPropertyAttribute("choosebackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string ChooseBackground { get; set; }

    [NGObjectMappedPropertyAttribute("choosebordercolor", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string ChooseBorderColor { get; set; }

    [NGObjectMappedPropertyAttribute("chooseborderwidth", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string ChooseBorderWidth { get; set; }

    [NGObjectMappedPropertyAttribute("choosemargin", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string ChooseMargin { get; set; }

    [NGObjectMappedPropertyAttribute("choosepadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string ChoosePadding { get; set; }

    [NGObjectMappedPropertyAttribute("chooseroundedcorners", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string ChooseRoundedCorners { get; set; }

    [NGObjectMappedPropertyAttribute("chooseshadow", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string ChooseShadow { get; set; }

    /// <summary>
    /// ChooseVisible is mapped as TypeBool to match its bool property, like every other Visible
    /// flag in this class.
    /// </summary>
    [NGObjectMappedPropertyAttribute("choosevisible", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutPhone)]
    public bool ChooseVisible { get; set; }

    [NGObjectMappedPropertyAttribute("choosefonttext", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string ChooseFontText { get; set; }

    [NGObjectMappedPropertyAttribute("choosefontlink", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string ChooseFontLink { get; set; }

    [NGObjectMappedPropertyAttribute("choosemarginlink", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string ChooseMarginLink { get; set; }

    [NGObjectMappedPropertyAttribute("choosepaddinglink", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string ChoosePaddingLink { get; set; }

    [NGObjectMappedPropertyAttribute("choosebackgroundlink", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string ChooseBackgroundLink { get; set; }

    [NGObjectMappedPropertyAttribute("choosebordercolorlink", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string ChooseBorderColorLink { get; set; }

    [NGObjectMappedPropertyAttribute("chooseborderwidthlink", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string ChooseBorderWidthLink { get; set; }

    [NGObjectMappedPropertyAttribute("chooseroundedcornerslink", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string ChooseRoundedCornersLink { get; set; }

    /// <summary>
    /// The nav group adds style, font, inner padding, separator and two show-nav entries on top of
    /// the shared box entries.
    /// </summary>
    [NGObjectMappedPropertyAttribute("navbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string NavBackground { get; set; }

    [NGObjectMappedPropertyAttribute("navbordercolor", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string NavBorderColor { get; set; }

    [NGObjectMappedPropertyAttribute("navborderwidth", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string NavBorderWidth { get; set; }

    [NGObjectMappedPropertyAttribute("navmargin", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string NavMargin { get; set; }

    [NGObjectMappedPropertyAttribute("navpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string NavPadding { get; set; }

    [NGObjectMappedPropertyAttribute("navroundedcorners", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string NavRoundedCorners { get; set; }

    [NGObjectMappedPropertyAttribute("navshadow", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string NavShadow { get; set; }

    [NGObjectMappedPropertyAttribute("navvisible", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutPhone)]
    public bool NavVisible { get; set; }

    [NGObjectMappedPropertyAttribute("navstyle", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string NavStyle { get; set; }

    [NGObjectMappedPropertyAttribute("navfont", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string NavFont { get; set; }

    [NGObjectMappedPropertyAttribute("navnavpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string NavNavPadding { get; set; }

    [NGObjectMappedPropertyAttribute("navseparator", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string NavSeparator { get; set; }

    /// <summary>
    /// NavShowNav is a bool switch, while NavShowNavStyle just below is a separate string that
    /// starts as "navigation"; the two are stored under different keys.
    /// </summary>
    [NGObjectMappedPropertyAttribute("navshownav", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutPhone)]
    public bool NavShowNav { get; set; }

    [NGObjectMappedPropertyAttribute("navshownavstyle", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string NavShowNavStyle { get; set; }

    /// <summary>
    /// The eyecatcher group has one extra entry, EyecatcherPicture, which starts as an empty
    /// string.
    /// </summary>
    [NGObjectMappedPropertyAttribute("eyecatcherbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string EyecatcherBackground { get; set; }

    [NGObjectMappedPropertyAttribute("eyecatcherbordercolor", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string EyecatcherBorderColor { get; set; }

    [NGObjectMappedPropertyAttribute("eyecatcherborderwidth", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string EyecatcherBorderWidth { get; set; }

    [NGObjectMappedPropertyAttribute("eyecatchermargin", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string EyecatcherMargin { get; set; }

    [NGObjectMappedPropertyAttribute("eyecatcherpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string EyecatcherPadding { get; set; }

    [NGObjectMappedPropertyAttribute("eyecatcherroundedcorners", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string EyecatcherRoundedCorners { get; set; }

    [NGObjectMappedPropertyAttribute("eyecatchershadow", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string EyecatcherShadow { get; set; }

    [NGObjectMappedPropertyAttribute("eyecatchervisible", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutPhone)]
    public bool EyecatcherVisible { get; set; }

    [NGObjectMappedPropertyAttribute("eyecatcherpicture", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string EyecatcherPicture { get; set; }

    /// <summary>
    /// The header group has only the shared set of eight box entries, with no extras.
    /// </summary>
    [NGObjectMappedPropertyAttribute("headerbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string HeaderBackground { get; set; }

    [NGObjectMappedPropertyAttribute("headerbordercolor", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string HeaderBorderColor { get; set; }

    [NGObjectMappedPropertyAttribute("headerborderwidth", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string HeaderBorderWidth { get; set; }

    [NGObjectMappedPropertyAttribute("headermargin", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string HeaderMargin { get; set; }

    [NGObjectMappedPropertyAttribute("headerpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string HeaderPadding { get; set; }

    [NGObjectMappedPropertyAttribute("headerroundedcorners", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string HeaderRoundedCorners { get; set; }

    [NGObjectMappedPropertyAttribute("headershadow", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string HeaderShadow { get; set; }

    [NGObjectMappedPropertyAttribute("headervisible", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutPhone)]
    public bool HeaderVisible { get; set; }

    /// <summary>
    /// Unlike most groups, content has no Visible entry; in its place come ContentSubNav and the
    /// two breadcrumb entries.
    /// </summary>
    [NGObjectMappedPropertyAttribute("contentbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string ContentBackground { get; set; }

    [NGObjectMappedPropertyAttribute("contentbordercolor", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string ContentBorderColor { get; set; }

    [NGObjectMappedPropertyAttribute("contentborderwidth", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string ContentBorderWidth { get; set; }

    [NGObjectMappedPropertyAttribute("contentmargin", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string ContentMargin { get; set; }

    [NGObjectMappedPropertyAttribute("contentpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string ContentPadding { get; set; }

    [NGObjectMappedPropertyAttribute("contentroundedcorners", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string ContentRoundedCorners { get; set; }

    [NGObjectMappedPropertyAttribute("contentshadow", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string ContentShadow { get; set; }

    [NGObjectMappedPropertyAttribute("contentsubnav", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string ContentSubNav { get; set; }

    [NGObjectMappedPropertyAttribute("contentshowbreadcrumbs", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutPhone)]
    public bool ContentShowBreadcrumbs { get; set; }

    [NGObjectMappedPropertyAttribute("contentborderbreadcrumbs", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string ContentBorderBreadcrumbs { get; set; }

    /// <summary>
    /// The left and right groups mirror each other, apart from their padding defaults ("10 10 0 10"
    /// against "0 10 10 10").
    /// </summary>
    [NGObjectMappedPropertyAttribute("leftbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string LeftBackground { get; set; }

    [NGObjectMappedPropertyAttribute("leftbordercolor", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string LeftBorderColor { get; set; }

    [NGObjectMappedPropertyAttribute("leftborderwidth", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string LeftBorderWidth { get; set; }

    [NGObjectMappedPropertyAttribute("leftmargin", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string LeftMargin { get; set; }

    [NGObjectMappedPropertyAttribute("leftpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string LeftPadding { get; set; }

    [NGObjectMappedPropertyAttribute("leftroundedcorners", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string LeftRoundedCorners { get; set; }

    [NGObjectMappedPropertyAttribute("leftshadow", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string LeftShadow { get; set; }

    [NGObjectMappedPropertyAttribute("leftvisible", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutPhone)]
    public bool LeftVisible { get; set; }

    [NGObjectMappedPropertyAttribute("rightbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string RightBackground { get; set; }

    [NGObjectMappedPropertyAttribute("rightbordercolor", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string RightBorderColor { get; set; }

    [NGObjectMappedPropertyAttribute("rightborderwidth", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string RightBorderWidth { get; set; }

    [NGObjectMappedPropertyAttribute("rightmargin", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string RightMargin { get; set; }

    [NGObjectMappedPropertyAttribute("rightpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string RightPadding { get; set; }

    [NGObjectMappedPropertyAttribute("rightroundedcorners", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string RightRoundedCorners { get; set; }

    [NGObjectMappedPropertyAttribute("rightshadow", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string RightShadow { get; set; }

    [NGObjectMappedPropertyAttribute("rightvisible", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutPhone)]
    public bool RightVisible { get; set; }

    /// <summary>
    /// The search group has a second set with a doubled Search prefix (colour, background, border
    /// colour, border width, corners, style), kept separate from the region's own box entries.
    /// </summary>
    [NGObjectMappedPropertyAttribute("searchbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string SearchBackground { get; set; }

    [NGObjectMappedPropertyAttribute("searchbordercolor", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string SearchBorderColor { get; set; }

    [NGObjectMappedPropertyAttribute("searchborderwidth", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string SearchBorderWidth { get; set; }

    [NGObjectMappedPropertyAttribute("searchmargin", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string SearchMargin { get; set; }

    [NGObjectMappedPropertyAttribute("searchpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string SearchPadding { get; set; }

    [NGObjectMappedPropertyAttribute("searchroundedcorners", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string SearchRoundedCorners { get; set; }

    [NGObjectMappedPropertyAttribute("searchshadow", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string SearchShadow { get; set; }

    [NGObjectMappedPropertyAttribute("searchvisible", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutPhone)]
    public bool SearchVisible { get; set; }

    [NGObjectMappedPropertyAttribute("searchsearchcolor", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string SearchSearchColor { get; set; }

    [NGObjectMappedPropertyAttribute("searchsearchbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string SearchSearchBackground { get; set; }

    [NGObjectMappedPropertyAttribute("searchsearchbordercolor", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string SearchSearchBorderColor { get; set; }

    [NGObjectMappedPropertyAttribute("searchsearchborderwidth", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string SearchSearchBorderWidth { get; set; }

    [NGObjectMappedPropertyAttribute("searchsearchroundedcorners", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string SearchSearchRoundedCorners { get; set; }

    [NGObjectMappedPropertyAttribute("searchsearchstyle", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string SearchSearchStyle { get; set; }

    /// <summary>
    /// The footer group has only the shared set of eight box entries and starts visible.
    /// </summary>
    [NGObjectMappedPropertyAttribute("footerbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string FooterBackground { get; set; }

    [NGObjectMappedPropertyAttribute("footerbordercolor", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string FooterBorderColor { get; set; }

    [NGObjectMappedPropertyAttribute("footerborderwidth", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string FooterBorderWidth { get; set; }

    [NGObjectMappedPropertyAttribute("footermargin", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string FooterMargin { get; set; }

    [NGObjectMappedPropertyAttribute("footerpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string FooterPadding { get; set; }

    [NGObjectMappedPropertyAttribute("footerroundedcorners", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string FooterRoundedCorners { get; set; }

    [NGObjectMappedPropertyAttribute("footershadow", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string FooterShadow { get; set; }

    [NGObjectMappedPropertyAttribute("footervisible", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutPhone)]
    public bool FooterVisible { get; set; }

    /// <summary>
    /// The common group adds two fonts, for pages and for folders, whose defaults differ only in
    /// the first flag, plus its own nav padding and a style string that starts as "pages".
    /// </summary>
    [NGObjectMappedPropertyAttribute("commonbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string CommonBackground { get; set; }

    [NGObjectMappedPropertyAttribute("commonbordercolor", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string CommonBorderColor { get; set; }

    [NGObjectMappedPropertyAttribute("commonborderwidth", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string CommonBorderWidth { get; set; }

    [NGObjectMappedPropertyAttribute("commonmargin", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string CommonMargin { get; set; }

    [NGObjectMappedPropertyAttribute("commonpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string CommonPadding { get; set; }

    [NGObjectMappedPropertyAttribute("commonroundedcorners", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string CommonRoundedCorners { get; set; }

    [NGObjectMappedPropertyAttribute("commonshadow", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string CommonShadow { get; set; }

    [NGObjectMappedPropertyAttribute("commonvisible", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutPhone)]
    public bool CommonVisible { get; set; }

    [NGObjectMappedPropertyAttribute("commonfontpages", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string CommonFontPages { get; set; }

    [NGObjectMappedPropertyAttribute("commonfontfolders", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string CommonFontFolders { get; set; }

    [NGObjectMappedPropertyAttribute("commonnavpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string CommonNavPadding { get; set; }

    [NGObjectMappedPropertyAttribute("commonstyle", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutPhone)]
    public string CommonStyle { get; set; }

  }

  /// <summary>
  /// Property item holding a single int. It uses the id, caption, category and editControl members
  /// and the ValueChanged and OnValueChanged members that come from PropertyItem.
  /// </summary>
  public class PropertyItemResolution : PropertyItem
  {

    /// <summary>
    /// Backing store for Value. It is 0 until the constructor assigns the default, and that
    /// starting 0 decides whether the first assignment signals a change.
    /// </summary>
    private int value;
    
    /// <summary>
    /// A public field that Reset reads at call time, so changing it after construction changes what
    /// Reset restores.
    /// </summary>
    public int DefaultValue;
    public int Value
    {
      get
      {
        return value;
      }
      set
      {
        // Inside this setter, value is the incoming argument and this.value is the backing field.
        // The equality test means that assigning the current number does nothing: setting 320
        // twice in a row calls OnValueChanged only once.
        if (value != this.value)
        {
          this.value = value;
          OnValueChanged();
        }
      }
    }

    public PropertyItemResolution(string id, string caption, string category, int defaultValue, PropertyItem.ValueChangedDelegate valueChanged)
    {
      this.id = id; this.caption = caption; this.category = category; this.DefaultValue = defaultValue;
      // The default is assigned through the property rather than the field. Because the field
      // starts at 0, a default of 320 calls OnValueChanged once here, while a default of 0 calls
      // nothing.
      Value = defaultValue;
      // The caller's handler is attached only after the initial assignment, so that assignment
      // cannot reach it; a null handler is simply not attached.
      if (valueChanged != null)
      {
        ValueChanged += valueChanged;
      }

    }

    /// <summary>
    /// Creates the control on first read and keeps it in editControl, so every later read returns
    /// the same control, built around this item.
    /// </summary>
    public override Control EditControl
    {
      get
      {
        if (editControl == null)
        {
          editControl = new PropertyItemResolutionControl(this);
        }
        return editControl;
      }
    }

    /// <summary>
    /// Goes through the Value setter, so a change is signalled only when the current value differs
    /// from DefaultValue: resetting 480 to 320 signals once, and resetting 320 to 320 signals
    /// nothing.
    /// </summary>
    public override void Reset()
    {
      Value = DefaultValue;
    }

    /// <summary>
    /// Copies only Value from the other item; its DefaultValue, id, caption and category stay as
    /// they were on this item.
    /// </summary>
    public override void CloneFrom(PropertyItem propertyItem)
    {
      // The cast throws InvalidCastException when the item is another PropertyItem subtype. A null
      // argument passes the cast and then throws NullReferenceException on the next line.
      PropertyItemResolution pi = (PropertyItemResolution)propertyItem;
      // Uses the setter, so copying an equal value signals nothing, and copying a different one
      // calls OnValueChanged once.
      Value = pi.Value;
    }

  }
  
}
