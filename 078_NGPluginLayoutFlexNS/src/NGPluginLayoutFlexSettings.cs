/*
 * Holds the default look of a flexible page layout in one settings object. Each public property is
 * bound by an NGObjectMappedProperty attribute to a lowercase key, a property type and the
 * LayoutFlex domain. The constructor gives every property the value written as its 0= default
 * above the declaration, so a new instance has a value for every key. The settings are grouped
 * into regions: page, nav, eyecatcher, header, left and right columns with their logo, navigation
 * and search panels, content, footer, three containers and a common region. Most regions repeat
 * one set of box values: background, border colour and width, margin, padding, rounded corners,
 * shadow and visibility. The properties are plain auto-properties without logic, so apart from
 * construction no call order matters.
 */
using ZalvaRo;

namespace NGPluginLayoutFlexNS
{
    /// <summary>
    /// The mapped name is a string literal that currently equals the class name. Renaming the class
    /// does not change this name, so the two must be edited together if they are to stay equal.
    /// </summary>
    [NGObjectMapped("NGPluginLayoutFlexSettings")]
    public class NGPluginLayoutFlexSettings : NGSetting
    {
        /// <summary>
        /// This constant is used in two places: as the Domain argument of every mapped property
        /// attribute below, and as the instance Id set in the constructor. It has to stay a const,
        /// because attribute arguments must be compile-time constants; a static readonly field
        /// would not compile inside the attributes.
        /// </summary>
        public const string DomainLayoutFlex = "LayoutFlex";
        
        // Constructor
        public NGPluginLayoutFlexSettings()
        {
            // Id is inherited from NGSetting. It gets the same string that every property uses as
            // its Domain, so the identifier of the instance and the domain of its properties
            // cannot drift apart while both read the constant.
            Id = DomainLayoutFlex;
            // The page background is two space-separated tokens: a word, then six hex digits.
            // Colours in this class are always written as bare hex digits without a leading '#'.
            // Only the page, the nav bar, the two search fields and the common region start with
            // this solid form; every other background and fill starts empty. The property carries
            // the Background style dependency.
            Background = "solid ffffff";
            // Center is a real bool, not a string. Its property comment writes the default as 0=1,
            // and true is the matching value.
            Center = true;
            // Width is one of the few int-typed values (TypeInt); margins, paddings and border
            // widths are strings even when they hold a single number. For scale, the left and
            // right columns, their logo, navigation and search panels each default to an int width
            // of 200.
            Width = 960;
            // The page margin is a single "0", while most region margins are four space-separated
            // numbers. Because the property is a string, either form can be stored, and nothing in
            // this class checks which one is used.
            Margin = "0";
            // CaptionPosition is a free string with no style dependency. No code in this class
            // limits it to a fixed set of words, so any value assigned later is kept as given.
            CaptionPosition = "content";

            // The content group is declared in the middle of the property list but set first here.
            // Each assignment is an independent auto-property set, so the order of these lines can
            // change without affecting the result. The empty background carries the Background
            // style dependency.
            ContentBackground = "";
            // d3d3d3 is the border colour shared by almost every region and panel. The nested
            // search-field borders are the exception and use eeeeee. Like all border colours here,
            // the property carries the Color style dependency.
            ContentBorderColor = "d3d3d3";
            // Content starts with border width "0", like the three containers and the common
            // region, whereas header, footer, eyecatcher, nav and the side panels start at "1".
            // The width is held as a string.
            ContentBorderWidth = "0";
            // Content margin, padding and rounded corners all start at the single value "0". They
            // have no style dependency, so only their key and string type describe them to the
            // mapping.
            ContentMargin = "0";
            ContentPadding = "0";
            ContentRoundedCorners = "0";
            // The shadow string "3 3 0 SE" is the same four-token default in every region. Shadows
            // carry no style dependency, so changing this format affects only the code that reads
            // the string, not the style-dependency grouping.
            ContentShadow= "3 3 0 SE";
            // ContentSubNav is a plain TypeString with no style dependency. The navigation-type
            // values elsewhere (NavNavigationHorizontal, the vertical navigation panels and
            // CommonNavigationCommon) are TypeText with the Navigation dependency instead, so the
            // two kinds are mapped differently.
            ContentSubNav = "";
            // Breadcrumbs start switched off. The related ContentBorderBreadcrumbs colour is still
            // given a value below, so it exists even while the flag is false.
            ContentShowBreadcrumbs = false;
            // The breadcrumb border starts empty and is marked with the Color style dependency,
            // like the other colour values.
            ContentBorderBreadcrumbs = "";

            // The eyecatcher block follows the common box pattern and adds fill and top and bottom
            // line values. The header, footer, nav, main container and common region have the same
            // extras.
            EyecatcherBackground = "";
            EyecatcherBorderColor = "d3d3d3";
            // The eyecatcher border starts at "1", unlike the content border at "0". Border widths
            // stay strings, so "1" and "0" here are text, not numbers.
            EyecatcherBorderWidth = "1";
            // "0 0 10 0" gives a non-zero value only in the third of the four slots. HeaderMargin
            // uses the same string, while footer, nav and common use "10 0 10 0" with the first
            // slot set as well.
            EyecatcherMargin = "0 0 10 0";
            // Regions with a visible border (eyecatcher, header, footer, columns and panels)
            // default to padding "10". The nav bar, content, containers and common region default
            // to "0".
            EyecatcherPadding = "10";
            EyecatcherRoundedCorners = "0";
            EyecatcherShadow = "3 3 0 SE";
            // The eyecatcher starts visible. The main regions (eyecatcher, header, nav, footer,
            // left and right columns and common) default to true, while all six side panels (logo,
            // navigation and search on each side) default to false.
            EyecatcherVisible = true;
            // EyecatcherEyecatcher is the only property in this class marked Localized = true. It
            // is TypeText with the Eyecatcher style dependency, the only use of that dependency
            // here. Its default is a type-name string, held as text.
            EyecatcherEyecatcher = "NGPluginEyecatcherPicture";
            // The fill carries the Background dependency, the same kind as EyecatcherBackground.
            // So the two strings are grouped alike by the mapping even though both start empty.
            EyecatcherFill = "";
            // Line values pair a leading number token with a colour, here 0 and the shared border
            // grey. Top and bottom lines always start identical and carry the Line style
            // dependency.
            EyecatcherLineTop = "0 d3d3d3";
            EyecatcherLineBottom = "0 d3d3d3";

            // The footer repeats the eyecatcher and header structure: box values, a visibility
            // flag, then fill and the two line strings.
            FooterBackground = "";
            FooterBorderColor = "d3d3d3";
            FooterBorderWidth = "1";
            // "10 0 10 0" sets the first and third slots. The nav bar and the common region use
            // the same string, while header and eyecatcher set only the third slot.
            FooterMargin = "10 0 10 0";
            FooterPadding = "10";
            FooterRoundedCorners = "0";
            FooterShadow = "3 3 0 SE";
            // The footer starts visible, like the other main regions.
            FooterVisible = true;
            // The footer fill starts empty and is marked Background, matching FooterBackground
            // rather than the Color marking used by the left and right container fills.
            FooterFill = "";
            FooterLineTop = "0 d3d3d3";
            FooterLineBottom = "0 d3d3d3";

            // The header group matches the eyecatcher group entry for entry, margin included,
            // minus the eyecatcher type selection.
            HeaderBackground = "";
            HeaderBorderColor = "d3d3d3";
            HeaderBorderWidth = "1";
            // The header margin is the same "0 0 10 0" as the eyecatcher margin.
            HeaderMargin = "0 0 10 0";
            HeaderPadding = "10";
            HeaderRoundedCorners = "0";
            HeaderShadow = "3 3 0 SE";
            // HeaderVisible is a bool mapped as TypeBool; its property comment writes the default
            // as yes.
            HeaderVisible = true;
            // The header fill starts empty and carries the Background dependency; its two line
            // strings follow with the shared "0 d3d3d3".
            HeaderFill = "";
            HeaderLineTop = "0 d3d3d3";
            HeaderLineBottom = "0 d3d3d3";

            // The left column has the box values, a visibility flag and an int width, but no fill
            // or line strings.
            LeftBackground = "";
            LeftBorderColor = "d3d3d3";
            LeftBorderWidth = "1";
            // LeftMargin "0 10 0 0" puts its 10 in the second slot, and RightMargin "0 0 0 10"
            // puts it in the fourth. The two columns mirror each other, and changing one side
            // usually means changing the other.
            LeftMargin = "0 10 0 0";
            LeftPadding = "10";
            LeftRoundedCorners = "0";
            LeftShadow = "3 3 0 SE";
            // The left column starts visible, while the three left panels below (logo, navigation,
            // search) start hidden.
            LeftVisible = true;
            // The column width is an int (TypeInt), so only whole numbers can be stored, unlike
            // the string-typed margins.
            LeftWidth = 200;

            // An empty logo is the default. The property is marked with the Picture style
            // dependency, which no other property in this class uses.
            LogoLeftLogo = "";
            // The left logo panel repeats the left column's box values. LogoLeftLogo, set just
            // above, is the value that sets this panel apart, and it carries the Picture style
            // dependency.
            LogoLeftBackground = "";
            LogoLeftBorderColor = "d3d3d3";
            LogoLeftBorderWidth = "1";
            // "0 10 10 0" combines the left column's second-slot 10 with a third-slot 10. The left
            // navigation and left search panels use the same string.
            LogoLeftMargin = "0 10 10 0";
            LogoLeftPadding = "10";
            LogoLeftRoundedCorners = "0";
            LogoLeftShadow = "3 3 0 SE";
            // The left logo panel starts hidden. The other five side panels also default to false,
            // so a fresh instance shows none of them.
            LogoLeftVisible = false;
            // The panel width matches the left column's default of 200. The two are separate
            // properties, so changing one does not change the other.
            LogoLeftWidth = 200;

            // The left navigation panel follows the same box pattern as the logo panel and adds
            // the vertical navigation selection at the end.
            NavLeftBackground = "";
            NavLeftBorderColor = "d3d3d3";
            NavLeftBorderWidth = "1";
            // This margin is identical to the left logo and left search panel margins, keeping the
            // three left panels consistent.
            NavLeftMargin = "0 10 10 0";
            NavLeftPadding = "10";
            NavLeftRoundedCorners = "0";
            NavLeftShadow = "3 3 0 SE";
            // The panel starts hidden, like every side panel.
            NavLeftVisible = false;
            NavLeftWidth = 200;
            // This TypeText value carries the Navigation style dependency.
            // NavRightNavigationVertical holds the same default string, so both side navigation
            // panels start with the same choice.
            NavLeftNavigationVertical = "NGPluginNavigationVertical";

            // NavPosition is a free string. It is declared near the top of the property list but
            // set here; the order of assignments has no effect because each is an independent set.
            NavPosition = "above";
            // The nav bar is one of the few regions with a non-empty default background, using the
            // same solid white form as the page background.
            NavBackground = "solid ffffff";
            NavBorderColor = "d3d3d3";
            NavBorderWidth = "1";
            // The nav margin matches the footer and common margins, "10 0 10 0".
            NavMargin = "10 0 10 0";
            // The nav bar's padding starts at "0", although its border width starts at "1". The
            // header and footer use padding "10" with the same border width.
            NavPadding = "0";
            NavRoundedCorners = "0";
            NavShadow = "3 3 0 SE";
            // The nav bar starts visible.
            NavVisible = true;
            // The horizontal navigation defaults to a different type-name string than the vertical
            // side panels. It is TypeText with the Navigation dependency.
            NavNavigationHorizontal = "NGPluginNavigationDropDown";
            // The nav fill starts empty and is marked Background, the same kind as NavBackground.
            NavFill = "";
            // The nav line strings repeat the shared "0 d3d3d3" default and carry the Line
            // dependency.
            NavLineTop = "0 d3d3d3";
            NavLineBottom = "0 d3d3d3";

            // The right column mirrors the left column value for value, except for the margin.
            RightBackground = "";
            RightBorderColor = "d3d3d3";
            RightBorderWidth = "1";
            // The 10 sits in the fourth slot here and in the second slot for the left column; see
            // LeftMargin.
            RightMargin = "0 0 0 10";
            RightPadding = "10";
            RightRoundedCorners = "0";
            RightShadow = "3 3 0 SE";
            // The right column starts visible, while its three panels start hidden.
            RightVisible = true;
            // This is an int width of 200, equal to LeftWidth, so the two columns start symmetric.
            RightWidth = 200;

            // The right logo string starts empty and, like LogoLeftLogo, carries the Picture style
            // dependency. These two are the only Picture-marked properties in the class.
            LogoRightLogo = "";
            LogoRightBackground = "";
            LogoRightBorderColor = "d3d3d3";
            LogoRightBorderWidth = "1";
            // "0 0 10 10" mirrors the left logo margin "0 10 10 0" by moving the side 10 from the
            // second slot to the fourth. The right navigation and right search panels share this
            // string.
            LogoRightMargin = "0 0 10 10";
            LogoRightPadding = "10";
            LogoRightRoundedCorners = "0";
            LogoRightShadow = "3 3 0 SE";
            // The right logo panel starts hidden.
            LogoRightVisible = false;
            // This panel width is independent of RightWidth, although both start at 200.
            LogoRightWidth = 200;

            // The right navigation panel mirrors the left navigation panel, with the right-side
            // margin.
            NavRightBackground = "";
            NavRightBorderColor = "d3d3d3";
            NavRightBorderWidth = "1";
            // This margin is the same as the right logo and right search panel margins.
            NavRightMargin = "0 0 10 10";
            NavRightPadding = "10";
            NavRightRoundedCorners = "0";
            NavRightShadow = "3 3 0 SE";
            // The panel starts hidden, like its left counterpart.
            NavRightVisible = false;
            NavRightWidth = 200;
            // This vertical navigation default is the same type-name string as the left panel's,
            // with the same TypeText type and Navigation dependency.
            NavRightNavigationVertical = "NGPluginNavigationVertical";

            // The left search panel has two layers of settings. The outer SearchLeft* box values
            // match the other side panels, and the nested SearchLeftSearch* values form a second,
            // separate set with their own colour, border, background, corners and style.
            SearchLeftBackground = "";
            SearchLeftBorderColor = "d3d3d3";
            SearchLeftBorderWidth = "1";
            // This margin is the same as the other two left panels.
            SearchLeftMargin = "0 10 10 0";
            SearchLeftPadding = "10";
            SearchLeftRoundedCorners = "0";
            SearchLeftShadow = "3 3 0 SE";
            // The left search panel starts hidden.
            SearchLeftVisible = false;
            SearchLeftWidth = 200;
            // This is the only default colour in the class that is neither d3d3d3, ffffff nor
            // eeeeee; both search colour properties share it. It carries the Color style
            // dependency.
            SearchLeftSearchColor = "444444";
            // The nested search border uses eeeeee rather than the d3d3d3 of the outer panel
            // border just above, so the two borders can differ.
            SearchLeftSearchBorderColor = "eeeeee";
            // The nested search background uses the same solid white form as the page background
            // and carries the Background dependency.
            SearchLeftSearchBackground = "solid ffffff";
            // The nested border width and corners are strings, like the outer box values, and
            // carry no style dependency.
            SearchLeftSearchBorderWidth = "1";
            SearchLeftSearchRoundedCorners = "0";
            // SearchLeftSearchStyle is a free string with no style dependency, defaulting to
            // "default". No code in this class restricts its values.
            SearchLeftSearchStyle = "default";

            // The right search panel repeats the left search panel's values; only the outer margin
            // is mirrored.
            SearchRightBackground = "";
            SearchRightBorderColor = "d3d3d3";
            SearchRightBorderWidth = "1";
            // This is the right-side margin form shared by all three right panels.
            SearchRightMargin = "0 0 10 10";
            SearchRightPadding = "10";
            SearchRightRoundedCorners = "0";
            SearchRightShadow = "3 3 0 SE";
            // The right search panel starts hidden.
            SearchRightVisible = false;
            SearchRightWidth = 200;
            // The right search colour matches SearchLeftSearchColor, so both search panels start
            // alike.
            SearchRightSearchColor = "444444";
            // The nested border colour, background, width and corners below match the left search
            // panel exactly.
            SearchRightSearchBorderColor = "eeeeee";
            SearchRightSearchBackground = "solid ffffff";
            SearchRightSearchBorderWidth = "1";
            SearchRightSearchRoundedCorners = "0";
            // The search style string starts at "default" on both sides.
            SearchRightSearchStyle = "default";

            // The main container has no visibility flag or width. Besides the box values it holds
            // a fill and the two line strings.
            ContainerMainBackground = "";
            ContainerMainBorderColor = "d3d3d3";
            // All three containers start with border width "0" and margin, padding and corners
            // "0", so they add no spacing by default.
            ContainerMainBorderWidth = "0";
            ContainerMainMargin = "0";
            ContainerMainPadding = "0";
            ContainerMainRoundedCorners = "0";
            // The containers share the same shadow default as every other region.
            ContainerMainShadow = "3 3 0 SE";
            // ContainerMainFill is marked Background, while the left and right container fills
            // are marked Color. The two groups are mapped differently.
            ContainerMainFill = "";
            // The main container gets the two line strings; the left and right containers have an
            // Edge value instead.
            ContainerMainLineTop = "0 d3d3d3";
            ContainerMainLineBottom = "0 d3d3d3";

            // The left container has no line strings. Its fill and edge below are both marked
            // Color.
            ContainerLeftBackground = "";
            ContainerLeftBorderColor = "d3d3d3";
            // Same as the main container, border width "0" here gives no visible border even
            // though a border colour is set.
            ContainerLeftBorderWidth = "0";
            ContainerLeftMargin = "0";
            ContainerLeftPadding = "0";
            ContainerLeftRoundedCorners = "0";
            // This shadow repeats the shared default.
            ContainerLeftShadow = "3 3 0 SE";
            // This fill and the edge below are marked Color, unlike ContainerMainFill.
            ContainerLeftFill = "";
            // The Edge value exists only on the left and right containers, starts empty and
            // carries the Color style dependency.
            ContainerLeftEdge = "";

            // The right container repeats the left container value for value.
            ContainerRightBackground = "";
            ContainerRightBorderColor = "d3d3d3";
            // This border width is "0", like the other two containers.
            ContainerRightBorderWidth = "0";
            ContainerRightMargin = "0";
            ContainerRightPadding = "0";
            ContainerRightRoundedCorners = "0";
            ContainerRightShadow = "3 3 0 SE";
            // Like ContainerLeftFill, this fill is marked Color, not Background as
            // ContainerMainFill is.
            ContainerRightFill = "";
            // The right edge mirrors the left edge: empty by default and marked Color.
            ContainerRightEdge = "";

            // The common region is one of the few with a solid white default background, like the
            // page and nav bar.
            CommonBackground = "solid ffffff";
            CommonBorderColor = "d3d3d3";
            // The common border width starts at "0", although the region sits between the
            // zero-width containers and the one-width header and footer in the list.
            CommonBorderWidth = "0";
            // The common margin matches the nav and footer margins.
            CommonMargin = "10 0 10 0";
            CommonPadding = "0";
            CommonRoundedCorners = "0";
            CommonShadow = "3 3 0 SE";
            // The common region starts visible.
            CommonVisible = true;
            // CommonNavigationCommon is the third navigation selection, next to the horizontal and
            // vertical ones. It is TypeText with the Navigation dependency.
            CommonNavigationCommon = "NGPluginNavigationCommon";
            // The common fill starts empty and is marked Background.
            CommonFill = "";
            // The common line strings use the shared "0 d3d3d3" default, completing the set of
            // mapped properties this constructor initialises.
            CommonLineTop = "0 d3d3d3";
            CommonLineBottom = "0 d3d3d3";
            
        }
        
        #region Properties
        
        // background
        // 0=solid ffffff
        [NGObjectMappedProperty("background", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string Background { get; set; }
        
        // center
        // 0=1
        // e=boolean
        [NGObjectMappedProperty("center", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlex)]
        public bool Center { get; set; }
        
        // width
        // 0=960
        // e=numeric
        [NGObjectMappedProperty("width", NGProperty.PropertyTypes.TypeInt, Domain = DomainLayoutFlex)]
        public int Width { get; set; }
        
        // margin
        // 0=0
        [NGObjectMappedProperty("margin", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string Margin { get; set; }
        
        // captionposition
        // 0=content
        [NGObjectMappedProperty("captionposition", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string CaptionPosition { get; set; }
        
        // navposition
        // 0=above
        [NGObjectMappedProperty("navposition", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string NavPosition { get; set; }
        
        // navbackground
        // 0=solid ffffff
        [NGObjectMappedProperty("navbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string NavBackground { get; set; }
        
        // navbordercolor
        // 0=d3d3d3
        [NGObjectMappedProperty("navbordercolor", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string NavBorderColor { get; set; }
        
        // navborderwidth
        // 0=1
        [NGObjectMappedProperty("navborderwidth", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string NavBorderWidth { get; set; }
        
        // navmargin
        // 0=10 0 10 0
        [NGObjectMappedProperty("navmargin", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string NavMargin { get; set; }
        
        // navpadding
        // 0=0
        [NGObjectMappedProperty("navpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string NavPadding { get; set; }
        
        // navroundedcorners
        // 0=0
        [NGObjectMappedProperty("navroundedcorners", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string NavRoundedCorners { get; set; }
        
        // navshadow
        // 0=3 3 0 SE
        [NGObjectMappedProperty("navshadow", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string NavShadow { get; set; }
        
        // navvisible
        // 0=yes
        [NGObjectMappedProperty("navvisible", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlex)]
        public bool NavVisible { get; set; }
        
        // navnavigationhorizontal
        // 0=NGPluginNavigationDropDown
        [NGObjectMappedProperty("navnavigationhorizontal", NGProperty.PropertyTypes.TypeText, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Navigation)]
        public string NavNavigationHorizontal { get; set; }
        
        // navfill
        // 0=
        [NGObjectMappedProperty("navfill", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string NavFill { get; set; }
        
        // navlinetop
        // 0=0 d3d3d3
        [NGObjectMappedProperty("navlinetop", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Line)]
        public string NavLineTop { get; set; }
        
        // navlinebottom
        // 0=0 d3d3d3
        [NGObjectMappedProperty("navlinebottom", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Line)]
        public string NavLineBottom { get; set; }
        
        // eyecatcherbackground
        // 0=
        [NGObjectMappedProperty("eyecatcherbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string EyecatcherBackground { get; set; }
        
        // eyecatcherbordercolor
        // 0=d3d3d3
        [NGObjectMappedProperty("eyecatcherbordercolor", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string EyecatcherBorderColor { get; set; }
        
        // eyecatcherborderwidth
        // 0=1
        [NGObjectMappedProperty("eyecatcherborderwidth", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string EyecatcherBorderWidth { get; set; }
        
        // eyecatchermargin
        // 0=0 0 10 0
        [NGObjectMappedProperty("eyecatchermargin", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string EyecatcherMargin { get; set; }
        
        // eyecatcherpadding
        // 0=10
        [NGObjectMappedProperty("eyecatcherpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string EyecatcherPadding { get; set; }
        
        // eyecatcherroundedcorners
        // 0=0
        [NGObjectMappedProperty("eyecatcherroundedcorners", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string EyecatcherRoundedCorners { get; set; }
        
        // eyecatchershadow
        // 0=3 3 0 SE
        [NGObjectMappedProperty("eyecatchershadow", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string EyecatcherShadow { get; set; }
        
        // eyecatchervisible
        // 0=yes
        [NGObjectMappedProperty("eyecatchervisible", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlex)]
        public bool EyecatcherVisible { get; set; }
        
        // eyecatchereyecatcher
        // 0=NGPluginEyecatcherPicture
        [NGObjectMappedProperty("eyecatchereyecatcher", NGProperty.PropertyTypes.TypeText, Domain = DomainLayoutFlex, Localized = true, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Eyecatcher)]
        public string EyecatcherEyecatcher { get; set; }
        
        // eyecatcherfill
        // 0=
        [NGObjectMappedProperty("eyecatcherfill", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string EyecatcherFill { get; set; }
        
        // eyecatcherlinetop
        // 0=0 d3d3d3
        [NGObjectMappedProperty("eyecatcherlinetop", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Line)]
        public string EyecatcherLineTop { get; set; }
        
        // eyecatcherlinebottom
        // 0=0 d3d3d3
        [NGObjectMappedProperty("eyecatcherlinebottom", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Line)]
        public string EyecatcherLineBottom { get; set; }
        
        // headerbackground
        // 0=
        [NGObjectMappedProperty("headerbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string HeaderBackground { get; set; }
        
        // headerbordercolor
        // 0=d3d3d3
        [NGObjectMappedProperty("headerbordercolor", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string HeaderBorderColor { get; set; }
        
        // headerborderwidth
        // 0=1
        [NGObjectMappedProperty("headerborderwidth", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string HeaderBorderWidth { get; set; }
        
        // headermargin
        // 0=0 0 10 0
        [NGObjectMappedProperty("headermargin", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string HeaderMargin { get; set; }
        
        // headerpadding
        // 0=10
        [NGObjectMappedProperty("headerpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string HeaderPadding { get; set; }
        
        // headerroundedcorners
        // 0=0
        [NGObjectMappedProperty("headerroundedcorners", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string HeaderRoundedCorners { get; set; }
        
        // headershadow
        // 0=3 3 0 SE
        [NGObjectMappedProperty("headershadow", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string HeaderShadow { get; set; }
        
        // headervisible
        // 0=yes
        // e=boolean
        [NGObjectMappedProperty("headervisible", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlex)]
        public bool HeaderVisible { get; set; }
        
        // headerfill
        // 0=
        [NGObjectMappedProperty("headerfill", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string HeaderFill { get; set; }
        
        // headerlinetop
        // 0=0 d3d3d3
        [NGObjectMappedProperty("headerlinetop", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Line)]
        public string HeaderLineTop { get; set; }
        
        // headerlinebottom
        // 0=0 d3d3d3
        [NGObjectMappedProperty("headerlinebottom", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Line)]
        public string HeaderLineBottom { get; set; }
        
        // leftbackground
        // 0=
        [NGObjectMappedProperty("leftbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string LeftBackground { get; set; }
        
        // leftbordercolor
        // 0=d3d3d3
        [NGObjectMappedProperty("leftbordercolor", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string LeftBorderColor { get; set; }
        
        // leftborderwidth
        // 0=1
        [NGObjectMappedProperty("leftborderwidth", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string LeftBorderWidth { get; set; }
        
        // leftmargin
        // 0=0 10 0 0
        [NGObjectMappedProperty("leftmargin", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string LeftMargin { get; set; }
        
        // leftpadding
        // 0=10
        [NGObjectMappedProperty("leftpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string LeftPadding { get; set; }
        
        // leftroundedcorners
        // 0=0
        [NGObjectMappedProperty("leftroundedcorners", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string LeftRoundedCorners { get; set; }
        
        // leftshadow
        // 0=3 3 0 SE
        [NGObjectMappedProperty("leftshadow", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string LeftShadow { get; set; }
        
        // leftvisible
        // 0=yes
        [NGObjectMappedProperty("leftvisible", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlex)]
        public bool LeftVisible { get; set; }
        
        // leftwidth
        // 0=200
        [NGObjectMappedProperty("leftwidth", NGProperty.PropertyTypes.TypeInt, Domain = DomainLayoutFlex)]
        public int LeftWidth { get; set; }
        
        // logoleftlogo
        // 0=
        [NGObjectMappedProperty("logoleftlogo", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Picture)]
        public string LogoLeftLogo { get; set; }
        
        // logoleftbackground
        // 0=
        [NGObjectMappedProperty("logoleftbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string LogoLeftBackground { get; set; }
        
        // logoleftbordercolor
        // 0=d3d3d3
        [NGObjectMappedProperty("logoleftbordercolor", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string LogoLeftBorderColor { get; set; }
        
        // logoleftborderwidth
        // 0=1
        [NGObjectMappedProperty("logoleftborderwidth", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string LogoLeftBorderWidth { get; set; }
        
        // logoleftmargin
        // 0=0 10 10 0
        [NGObjectMappedProperty("logoleftmargin", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string LogoLeftMargin { get; set; }
        
        // logoleftpadding
        // 0=10
        [NGObjectMappedProperty("logoleftpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string LogoLeftPadding { get; set; }
        
        // logoleftroundedcorners
        // 0=0
        [NGObjectMappedProperty("logoleftroundedcorners", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string LogoLeftRoundedCorners { get; set; }
        
        // logoleftshadow
        // 0=3 3 0 SE
        [NGObjectMappedProperty("logoleftshadow", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string LogoLeftShadow { get; set; }
        
        // logoleftvisible
        // 0=no
        [NGObjectMappedProperty("logoleftvisible", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlex)]
        public bool LogoLeftVisible { get; set; }
        
        // logoleftwidth
        // 0=200
        [NGObjectMappedProperty("logoleftwidth", NGProperty.PropertyTypes.TypeInt, Domain = DomainLayoutFlex)]
        public int LogoLeftWidth { get; set; }
        
        // navleftbackground
        // 0=
        [NGObjectMappedProperty("navleftbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string NavLeftBackground { get; set; }
        
        // navleftbordercolor
        // 0=d3d3d3
        [NGObjectMappedProperty("navleftbordercolor", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string NavLeftBorderColor { get; set; }
        
        // navleftborderwidth
        // 0=1
        [NGObjectMappedProperty("navleftborderwidth", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string NavLeftBorderWidth { get; set; }
        
        // navleftmargin
        // 0=0 10 10 0
        [NGObjectMappedProperty("navleftmargin", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string NavLeftMargin { get; set; }
        
        // navleftpadding
        // 0=10
        [NGObjectMappedProperty("navleftpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string NavLeftPadding { get; set; }
        
        // navleftroundedcorners
        // 0=0
        [NGObjectMappedProperty("navleftroundedcorners", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string NavLeftRoundedCorners { get; set; }
        
        // navleftshadow
        // 0=3 3 0 SE
        [NGObjectMappedProperty("navleftshadow", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string NavLeftShadow { get; set; }
        
        // navleftvisible
        // 0=no
        [NGObjectMappedProperty("navleftvisible", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlex)]
        public bool NavLeftVisible { get; set; }
        
        // navleftwidth
        // 0=200
        [NGObjectMappedProperty("navleftwidth", NGProperty.PropertyTypes.TypeInt, Domain = DomainLayoutFlex)]
        public int NavLeftWidth { get; set; }
        
        // navleftnavigationvertical
        // 0=NGPluginNavigationVertical
        [NGObjectMappedProperty("navleftnavigationvertical", NGProperty.PropertyTypes.TypeText, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Navigation)]
        public string NavLeftNavigationVertical { get; set; }
        
        // searchleftbackground
        // 0=
        [NGObjectMappedProperty("searchleftbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string SearchLeftBackground { get; set; }
        
        // searchleftbordercolor
        // 0=d3d3d3
        [NGObjectMappedProperty("searchleftbordercolor", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string SearchLeftBorderColor { get; set; }
        
        // searchleftborderwidth
        // 0=1
        [NGObjectMappedProperty("searchleftborderwidth", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string SearchLeftBorderWidth { get; set; }
        
        // searchleftmargin
        // 0=0 10 10 0
        [NGObjectMappedProperty("searchleftmargin", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string SearchLeftMargin { get; set; }
        
        // searchleftpadding
        // 0=10
        [NGObjectMappedProperty("searchleftpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string SearchLeftPadding { get; set; }
        
        // searchleftroundedcorners
        // 0=0
        [NGObjectMappedProperty("searchleftroundedcorners", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string SearchLeftRoundedCorners { get; set; }
        
        // searchleftshadow
        // 0=3 3 0 SE
        [NGObjectMappedProperty("searchleftshadow", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string SearchLeftShadow { get; set; }
        
        // searchleftvisible
        // 0=no
        [NGObjectMappedProperty("searchleftvisible", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlex)]
        public bool SearchLeftVisible { get; set; }
        
        // searchleftwidth
        // 0=200
        [NGObjectMappedProperty("searchleftwidth", NGProperty.PropertyTypes.TypeInt, Domain = DomainLayoutFlex)]
        public int SearchLeftWidth { get; set; }
        
        // searchleftsearchborderwidth
        // 0=1
        [NGObjectMappedProperty("searchleftsearchborderwidth", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string SearchLeftSearchBorderWidth { get; set; }
        
        // searchleftsearchroundedcorners
        // 0=0
        [NGObjectMappedProperty("searchleftsearchroundedcorners", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string SearchLeftSearchRoundedCorners { get; set; }
        
        // searchleftsearchcolor
        // 0=444444
        [NGObjectMappedProperty("searchleftsearchcolor", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string SearchLeftSearchColor { get; set; }
        
        // searchleftsearchbackground
        // 0=solid ffffff
        [NGObjectMappedProperty("searchleftsearchbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string SearchLeftSearchBackground { get; set; }
        
        // searchleftsearchbordercolor
        // 0=eeeeee
        [NGObjectMappedProperty("searchleftsearchbordercolor", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string SearchLeftSearchBorderColor { get; set; }
        
        // searchleftsearchstyle
        // 0=default
        [NGObjectMappedProperty("searchleftsearchstyle", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string SearchLeftSearchStyle { get; set; }
        
        // contentbackground
        // 0=
        [NGObjectMappedProperty("contentbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string ContentBackground { get; set; }
        
        // contentbordercolor
        // 0=d3d3d3
        [NGObjectMappedProperty("contentbordercolor", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string ContentBorderColor { get; set; }
        
        // contentborderwidth
        // 0=0
        [NGObjectMappedProperty("contentborderwidth", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string ContentBorderWidth { get; set; }
        
        // contentmargin
        // 0=0
        [NGObjectMappedProperty("contentmargin", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string ContentMargin { get; set; }
        
        // contentpadding
        // 0=0
        [NGObjectMappedProperty("contentpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string ContentPadding { get; set; }
        
        // contentroundedcorners
        // 0=0
        [NGObjectMappedProperty("contentroundedcorners", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string ContentRoundedCorners { get; set; }
        
        // contentshadow
        // 0=3 3 0 SE
        [NGObjectMappedProperty("contentshadow", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string ContentShadow { get; set; }
        
        // contentsubnav
        // 0=
        [NGObjectMappedProperty("contentsubnav", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string ContentSubNav { get; set; }
        
        // contentshowbreadcrumbs
        // 0=no
        [NGObjectMappedProperty("contentshowbreadcrumbs", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlex)]
        public bool ContentShowBreadcrumbs { get; set; }
        
        // contentborderbreadcrumbs
        // 0=
        [NGObjectMappedProperty("contentborderbreadcrumbs", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string ContentBorderBreadcrumbs { get; set; }
        
        // rightbackground
        // 0=
        [NGObjectMappedProperty("rightbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string RightBackground { get; set; }
        
        // rightbordercolor
        // 0=d3d3d3
        [NGObjectMappedProperty("rightbordercolor", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string RightBorderColor { get; set; }
        
        // rightborderwidth
        // 0=1
        [NGObjectMappedProperty("rightborderwidth", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string RightBorderWidth { get; set; }
        
        // rightmargin
        // 0=0 0 0 10
        [NGObjectMappedProperty("rightmargin", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string RightMargin { get; set; }
        
        // rightpadding
        // 0=10
        [NGObjectMappedProperty("rightpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string RightPadding { get; set; }
        
        // rightroundedcorners
        // 0=0
        [NGObjectMappedProperty("rightroundedcorners", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string RightRoundedCorners { get; set; }
        
        // rightshadow
        // 0=3 3 0 SE
        [NGObjectMappedProperty("rightshadow", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string RightShadow { get; set; }
        
        // rightvisible
        // 0=yes
        [NGObjectMappedProperty("rightvisible", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlex)]
        public bool RightVisible { get; set; }
        
        // rightwidth
        // 0=200
        [NGObjectMappedProperty("rightwidth", NGProperty.PropertyTypes.TypeInt, Domain = DomainLayoutFlex)]
        public int RightWidth { get; set; }
        
        // logorightlogo
        // 0=
        [NGObjectMappedProperty("logorightlogo", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Picture)]
        public string LogoRightLogo { get; set; }
        
        // logorightbackground
        // 0=
        [NGObjectMappedProperty("logorightbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string LogoRightBackground { get; set; }
        
        // logorightbordercolor
        // 0=d3d3d3
        [NGObjectMappedProperty("logorightbordercolor", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string LogoRightBorderColor { get; set; }
        
        // logorightborderwidth
        // 0=1
        [NGObjectMappedProperty("logorightborderwidth", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string LogoRightBorderWidth { get; set; }
        
        // logorightmargin
        // 0=0 0 10 10
        [NGObjectMappedProperty("logorightmargin", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string LogoRightMargin { get; set; }
        
        // logorightpadding
        // 0=10
        [NGObjectMappedProperty("logorightpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string LogoRightPadding { get; set; }
        
        // logorightroundedcorners
        // 0=0
        [NGObjectMappedProperty("logorightroundedcorners", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string LogoRightRoundedCorners { get; set; }
        
        // logorightshadow
        // 0=3 3 0 SE
        [NGObjectMappedProperty("logorightshadow", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string LogoRightShadow { get; set; }
        
        // logorightvisible
        // 0=no
        [NGObjectMappedProperty("logorightvisible", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlex)]
        public bool LogoRightVisible { get; set; }
        
        // logorightwidth
        // 0=200
        [NGObjectMappedProperty("logorightwidth", NGProperty.PropertyTypes.TypeInt, Domain = DomainLayoutFlex)]
        public int LogoRightWidth { get; set; }
        
        // navrightbackground
        // 0=
        [NGObjectMappedProperty("navrightbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string NavRightBackground { get; set; }
        
        // navrightbordercolor
        // 0=d3d3d3
        [NGObjectMappedProperty("navrightbordercolor", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string NavRightBorderColor { get; set; }
        
        // navrightborderwidth
        // 0=1
        [NGObjectMappedProperty("navrightborderwidth", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string NavRightBorderWidth { get; set; }
        
        // navrightmargin
        // 0=0 0 10 10
        [NGObjectMappedProperty("navrightmargin", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string NavRightMargin { get; set; }
        
        // navrightpadding
        // 0=10
        [NGObjectMappedProperty("navrightpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string NavRightPadding { get; set; }
        
        // navrightroundedcorners
        // 0=0
        [NGObjectMappedProperty("navrightroundedcorners", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string NavRightRoundedCorners { get; set; }
        
        // navrightshadow
        // 0=3 3 0 SE
        [NGObjectMappedProperty("navrightshadow", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string NavRightShadow { get; set; }
        
        // navrightvisible
        // 0=no
        [NGObjectMappedProperty("navrightvisible", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlex)]
        public bool NavRightVisible { get; set; }
        
        // navrightwidth
        // 0=200
        [NGObjectMappedProperty("navrightwidth", NGProperty.PropertyTypes.TypeInt, Domain = DomainLayoutFlex)]
        public int NavRightWidth { get; set; }
        
        // navrightnavigationvertical
        // 0=NGPluginNavigationVertical
        [NGObjectMappedProperty("navrightnavigationvertical", NGProperty.PropertyTypes.TypeText, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Navigation)]
        public string NavRightNavigationVertical { get; set; }
        
        // searchrightbackground
        // 0=
        [NGObjectMappedProperty("searchrightbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string SearchRightBackground { get; set; }
        
        // searchrightbordercolor
        // 0=d3d3d3
        [NGObjectMappedProperty("searchrightbordercolor", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string SearchRightBorderColor { get; set; }
        
        // searchrightborderwidth
        // 0=1
        [NGObjectMappedProperty("searchrightborderwidth", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string SearchRightBorderWidth { get; set; }
        
        // searchrightmargin
        // 0=0 0 10 10
        [NGObjectMappedProperty("searchrightmargin", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string SearchRightMargin { get; set; }
        
        // searchrightpadding
        // 0=10
        [NGObjectMappedProperty("searchrightpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string SearchRightPadding { get; set; }
        
        // searchrightroundedcorners
        // 0=0
        [NGObjectMappedProperty("searchrightroundedcorners", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string SearchRightRoundedCorners { get; set; }
        
        // searchrightshadow
        // 0=3 3 0 SE
        [NGObjectMappedProperty("searchrightshadow", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string SearchRightShadow { get; set; }
        
        // searchrightvisible
        // 0=no
        [NGObjectMappedProperty("searchrightvisible", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlex)]
        public bool SearchRightVisible { get; set; }
        
        // searchrightwidth
        // 0=200
        [NGObjectMappedProperty("searchrightwidth", NGProperty.PropertyTypes.TypeInt, Domain = DomainLayoutFlex)]
        public int SearchRightWidth { get; set; }
        
        // searchrightsearchcolor
        // 0=444444
        [NGObjectMappedProperty("searchrightsearchcolor", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string SearchRightSearchColor { get; set; }
        
        // searchrightsearchbackground
        // 0=solid ffffff
        [NGObjectMappedProperty("searchrightsearchbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string SearchRightSearchBackground { get; set; }
        
        // searchrightsearchbordercolor
        // 0=eeeeee
        [NGObjectMappedProperty("searchrightsearchbordercolor", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string SearchRightSearchBorderColor { get; set; }
        
        // searchrightsearchborderwidth
        // 0=1
        [NGObjectMappedProperty("searchrightsearchborderwidth", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string SearchRightSearchBorderWidth { get; set; }
        
        // searchrightsearchroundedcorners
        // 0=0
        [NGObjectMappedProperty("searchrightsearchroundedcorners", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string SearchRightSearchRoundedCorners { get; set; }
        
        // searchrightsearchstyle
        // 0=default
        [NGObjectMappedProperty("searchrightsearchstyle", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string SearchRightSearchStyle { get; set; }
        
        // footerbackground
        // 0=
        [NGObjectMappedProperty("footerbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string FooterBackground { get; set; }
        
        // footerbordercolor
        // 0=d3d3d3
        [NGObjectMappedProperty("footerbordercolor", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string FooterBorderColor { get; set; }
        
        // footerborderwidth
        // 0=1
        [NGObjectMappedProperty("footerborderwidth", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string FooterBorderWidth { get; set; }
        
        // footermargin
        // 0=10 0 10 0
        [NGObjectMappedProperty("footermargin", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string FooterMargin { get; set; }
        
        // footerpadding
        // 0=10
        [NGObjectMappedProperty("footerpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string FooterPadding { get; set; }
        
        // footerroundedcorners
        // 0=0
        [NGObjectMappedProperty("footerroundedcorners", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string FooterRoundedCorners { get; set; }
        
        // footershadow
        // 0=3 3 0 SE
        [NGObjectMappedProperty("footershadow", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string FooterShadow { get; set; }
        
        // footervisible
        // 0=yes
        [NGObjectMappedProperty("footervisible", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlex)]
        public bool FooterVisible { get; set; }
        
        // footerfill
        // 0=
        [NGObjectMappedProperty("footerfill", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string FooterFill { get; set; }
        
        // footerlinetop
        // 0=0 d3d3d3
        [NGObjectMappedProperty("footerlinetop", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Line)]
        public string FooterLineTop { get; set; }
        
        // footerlinebottom
        // 0=0 d3d3d3
        [NGObjectMappedProperty("footerlinebottom", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Line)]
        public string FooterLineBottom { get; set; }
        
        // containermainbackground
        // 0=
        [NGObjectMappedProperty("containermainbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string ContainerMainBackground { get; set; }
        
        // containermainbordercolor
        // 0=d3d3d3
        [NGObjectMappedProperty("containermainbordercolor", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string ContainerMainBorderColor { get; set; }
        
        // containermainborderwidth
        // 0=0
        [NGObjectMappedProperty("containermainborderwidth", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string ContainerMainBorderWidth { get; set; }
        
        // containermainmargin
        // 0=0
        [NGObjectMappedProperty("containermainmargin", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string ContainerMainMargin { get; set; }
        
        // containermainpadding
        // 0=0
        [NGObjectMappedProperty("containermainpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string ContainerMainPadding { get; set; }
        
        // containermainroundedcorners
        // 0=0
        [NGObjectMappedProperty("containermainroundedcorners", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string ContainerMainRoundedCorners { get; set; }
        
        // containermainshadow
        // 0=3 3 0 SE
        [NGObjectMappedProperty("containermainshadow", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string ContainerMainShadow { get; set; }
        
        // containermainfill
        // 0=
        [NGObjectMappedProperty("containermainfill", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string ContainerMainFill { get; set; }
        
        // containermainlinetop
        // 0=0 d3d3d3
        [NGObjectMappedProperty("containermainlinetop", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Line)]
        public string ContainerMainLineTop { get; set; }
        
        // containermainlinebottom
        // 0=0 d3d3d3
        [NGObjectMappedProperty("containermainlinebottom", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Line)]
        public string ContainerMainLineBottom { get; set; }
        
        // containerleftbackground
        // 0=
        [NGObjectMappedProperty("containerleftbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string ContainerLeftBackground { get; set; }
        
        // containerleftbordercolor
        // 0=d3d3d3
        [NGObjectMappedProperty("containerleftbordercolor", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string ContainerLeftBorderColor { get; set; }
        
        // containerleftborderwidth
        // 0=0
        [NGObjectMappedProperty("containerleftborderwidth", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string ContainerLeftBorderWidth { get; set; }
        
        // containerleftmargin
        // 0=0
        [NGObjectMappedProperty("containerleftmargin", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string ContainerLeftMargin { get; set; }
        
        // containerleftpadding
        // 0=0
        [NGObjectMappedProperty("containerleftpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string ContainerLeftPadding { get; set; }
        
        // containerleftroundedcorners
        // 0=0
        [NGObjectMappedProperty("containerleftroundedcorners", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string ContainerLeftRoundedCorners { get; set; }
        
        // containerleftshadow
        // 0=3 3 0 SE
        [NGObjectMappedProperty("containerleftshadow", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string ContainerLeftShadow { get; set; }
        
        // containerleftfill
        // 0=
        [NGObjectMappedProperty("containerleftfill", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string ContainerLeftFill { get; set; }
        
        // containerleftedge
        // 0=
        [NGObjectMappedProperty("containerleftedge", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string ContainerLeftEdge { get; set; }
        
        // containerrightbackground
        // 0=
        [NGObjectMappedProperty("containerrightbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string ContainerRightBackground { get; set; }
        
        // containerrightbordercolor
        // 0=d3d3d3
        [NGObjectMappedProperty("containerrightbordercolor", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string ContainerRightBorderColor { get; set; }
        
        // containerrightborderwidth
        // 0=0
        [NGObjectMappedProperty("containerrightborderwidth", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string ContainerRightBorderWidth { get; set; }
        
        // containerrightmargin
        // 0=0
        [NGObjectMappedProperty("containerrightmargin", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string ContainerRightMargin { get; set; }
        
        // containerrightpadding
        // 0=0
        [NGObjectMappedProperty("containerrightpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string ContainerRightPadding { get; set; }
        
        // containerrightroundedcorners
        // 0=0
        [NGObjectMappedProperty("containerrightroundedcorners", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string ContainerRightRoundedCorners { get; set; }
        
        // containerrightshadow
        // 0=3 3 0 SE
        [NGObjectMappedProperty("containerrightshadow", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string ContainerRightShadow { get; set; }
        
        // containerrightfill
        // 0=
        [NGObjectMappedProperty("containerrightfill", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string ContainerRightFill { get; set; }
        
        // containerrightedge
        // 0=
        [NGObjectMappedProperty("containerrightedge", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string ContainerRightEdge { get; set; }
        
        // commonbackground
        // 0=solid ffffff
        [NGObjectMappedProperty("commonbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string CommonBackground { get; set; }
        
        // commonbordercolor
        // 0=d3d3d3
        [NGObjectMappedProperty("commonbordercolor", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string CommonBorderColor { get; set; }
        
        // commonborderwidth
        // 0=0
        [NGObjectMappedProperty("commonborderwidth", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string CommonBorderWidth { get; set; }
        
        // commonmargin
        // 0=10 0 10 0
        [NGObjectMappedProperty("commonmargin", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string CommonMargin { get; set; }
        
        // commonpadding
        // 0=0
        [NGObjectMappedProperty("commonpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string CommonPadding { get; set; }
        
        // commonroundedcorners
        // 0=0
        [NGObjectMappedProperty("commonroundedcorners", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string CommonRoundedCorners { get; set; }
        
        // commonshadow
        // 0=3 3 0 SE
        [NGObjectMappedProperty("commonshadow", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex)]
        public string CommonShadow { get; set; }
        
        // commonvisible
        // 0=yes
        [NGObjectMappedProperty("commonvisible", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlex)]
        public bool CommonVisible { get; set; }
        
        // commonnavigationcommon
        // 0=NGPluginNavigationCommon
        [NGObjectMappedProperty("commonnavigationcommon", NGProperty.PropertyTypes.TypeText, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Navigation)]
        public string CommonNavigationCommon { get; set; }
        
        // commonfill
        // 0=
        [NGObjectMappedProperty("commonfill", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string CommonFill { get; set; }
        
        // commonlinetop
        // 0=0 d3d3d3
        [NGObjectMappedProperty("commonlinetop", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Line)]
        public string CommonLineTop { get; set; }
        
        // commonlinebottom
        // 0=0 d3d3d3
        [NGObjectMappedProperty("commonlinebottom", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlex, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Line)]
        public string CommonLineBottom { get; set; }
        #endregion
    }
}
