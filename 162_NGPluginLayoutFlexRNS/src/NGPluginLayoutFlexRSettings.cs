/*
 * Holds the option set of the LayoutFlexR layout as one NGSetting object, with one auto-property
 * per option. Each property carries an attribute that maps it to a lower-case key, a storage type
 * and, for style values, a style dependency. The constructor first sets Id to the domain constant
 * that every mapping attribute also names. It then gives the options their defaults group by
 * group. The properties have no checks, so the string formats below (paddings, backgrounds,
 * colours and font lists) are kept only by the values written into them.
 */
using System;
using ZalvaRo;

namespace NGPluginLayoutFlexRNS
{
    /// <summary>
    /// The mapped name is a string literal equal to the class name; renaming the class does not
    /// change this literal, so the two drift apart unless both are edited.
    /// </summary>
    [NGObjectMapped("NGPluginLayoutFlexRSettings")]
    public class NGPluginLayoutFlexRSettings : NGSetting
    {
        /// <summary>
        /// Each Background-dependent default set below is either empty or the word solid followed
        /// by a space and six hex digits. Each Font default is a six-field list that starts with
        /// the same family name. The option properties are auto-properties, so the order of the
        /// assignments after Id does not change the values an instance ends up with.
        /// </summary>
        public NGPluginLayoutFlexRSettings()
        {
            // Id takes the same constant that each mapped property below passes as its Domain, so
            // the setting object and its options share one domain string.
            Id = DomainLayoutFlexR;

            #region Wrapper Settings
            // The wrapper background is set to the solid form while FillTop and FillBottom start
            // empty, so only the background has a colour until the fills are set.
            Background = "solid ffffff";
            FillTop = "";
            FillBottom = "";
            // Width and MobileWidth are whole numbers with no unit text. With these defaults
            // MobileWidth sits 176 below Width (1200 - 1024).
            Width = 1200;
            MobileWidth = 1024;
            // CaptionPosition and BreadcrumbsAlignment are free strings; nothing in this class
            // limits them to the keywords used as their defaults.
            CaptionPosition = "content";
            Breadcrumbs = true;
            BreadcrumbsAlignment="left";
            // ToTopStyle and ToTopColor get the same defaults, none and c3c3c3, as NavToTopStyle
            // and NavToTopColor in the nav group, yet each pair is mapped under its own keys.
            ToTopStyle = "none";
            // Options mapped with the Color style dependency hold a bare six-digit hex colour with
            // no "solid" prefix. Only the Background-dependent backgrounds and fills carry the kind word.
            ToTopColor = "c3c3c3";
            // ThemeColor is the only Color option in the wrapper group that starts empty instead
            // of holding a bare hex value.
            ThemeColor = "";
            #endregion

            #region Alert Settings
            // The alert background starts in the solid form while AlertFill starts empty, and
            // AlertVisible starts false even though the rest of the group already has working
            // defaults.
            AlertBackground = "solid ba0c0c";
            // A font value is six comma-separated fields: a family name, a number, three
            // true/false flags and a bare hex colour. Traced here, that gives family Open Sans,
            // number 15, flags false, false and false, and colour ffffff.
            AlertText = "Open Sans,15,false,false,false,ffffff";
            // Paddings and margins are strings rather than ints, so they can hold either one
            // number, as here, or four space-separated numbers, as in AlertLinkPadding below.
            AlertPadding = "10";
            AlertVisible = false;
            // AlertPanorama starts true, unlike the contact, common top, logo and nav groups that
            // follow, whose panorama flags start false.
            AlertPanorama = true;
            AlertFill = "";
            AlertMargin = "0";
            // AlertHtml starts empty and is mapped as TypeFullText with Localized set, the same
            // mapping CommonHtml uses in the bottom group.
            AlertHtml = "";
            AlertHideMobile = false;
            // Only AlertLinkText is marked Localized; AlertLink beside it has no Localized flag,
            // so the two are mapped differently even though both start empty.
            AlertLink = "";
            AlertLinkText = "";
            // Four space-separated numbers instead of one; with 5 and 15 the first and third
            // values match, and so do the second and fourth.
            AlertLinkPadding = "5 15 5 15";
            #endregion

            #region Contact Settings
            // Both ContactBackground and ContactFill start empty, unlike the common top and logo
            // groups that follow, whose fills start in the solid form.
            ContactBackground = "";
            ContactFill = "";
            ContactPadding = "20";
            ContactMargin = "0";
            ContactVisible = false;
            ContactPanorama = false;
            // The text font uses colour 828282, while its hover value below uses 666666.
            ContactText = "Open Sans,15,false,false,false,828282";
            // A hover value is a four-field font style: it drops the family name and number of a
            // font string and keeps the three flags and the colour. Traced here, that is false,
            // false, false and 666666.
            ContactTextHover = "false,false,false,666666";
            ContactAlignment = "right";
            // ContactHideMobile starts true while ContactVisible starts false, so the two flags
            // are set independently and neither is derived from the other.
            ContactHideMobile = true;
            // From here to ContactInternationalSites each contact entry starts empty and is mapped
            // as TypeText with Localized set.
            ContactPhone = "";
            ContactPhoneIso = "";
            ContactAddress = "";
            ContactMail = "";
            ContactFacebook = "";
            ContactTwitter = "";
            ContactGooglePlus = "";
            ContactLinkedIn = "";
            ContactInstagram = "";
            ContactXing = "";
            ContactYouTube = "";
            ContactPinterest = "";
            ContactTikTok = "";
            ContactSoundCloud = "";
            ContactDiscord = "";
            ContactWhatsApp = "";
            ContactReddit = "";
            // ContactNavigation and ContactInternationalSites share the TypeText and Localized
            // mapping of the phone, mail and social entries above them.
            ContactNavigation = "";
            ContactInternationalSites = "";
            #endregion

            #region Common Top Settings
            // The common top group starts with an empty background and a solid fill, and
            // CommonTopVisible is false.
            CommonTopBackground = "";
            CommonTopFill = "solid 828282";
            CommonTopPadding = "20";
            CommonTopMargin = "0";
            CommonTopVisible = false;
            CommonTopPanorama = false;
            // The pages font uses colour ebebeb, and its hover style on the next line switches the
            // colour to ffffff while keeping all three flags false.
            CommonTopPages = "Open Sans,15,false,false,false,ebebeb";
            CommonTopPagesHover = "false,false,false,ffffff";
            CommonTopAlignment = "right";
            // CommonTopHideMobile starts true, the same as ContactHideMobile, while
            // AlertHideMobile in the alert group starts false.
            CommonTopHideMobile = true;
            #endregion

            #region Logo Settings
            // The logo group copies the common top pattern: an empty background, a solid 828282
            // fill, padding 20 and margin 0.
            LogoBackground = "";
            LogoFill = "solid 828282";
            LogoPadding = "20";
            LogoMargin = "0";
            LogoVisible = false;
            LogoPanorama = false;
            // LogoLogo starts empty and is Picture-dependent; LogoWidth on the next line is a
            // plain int whose default is 320.
            LogoLogo = "";
            LogoWidth = 320;
            LogoAlignment = "left";
            #endregion

            #region Nav Settings
            // The nav group starts visible with an outer padding of 0, while each item set below
            // gets its own padding, 15 for the Pri set.
            NavBackground = "";
            NavFill = "solid 828282";
            NavPadding = "0";
            NavMargin = "0";
            NavVisible = true;
            NavPanorama = false;
            // The Pri, Sec and Ter suffixes mark three parallel sets of padding, background and
            // font options; Pri and Sec use a single padding number, and Ter uses four.
            NavPaddingPri = "15";
            // NavBackgroundPri starts empty, while NavBackgroundSec below starts with the solid
            // fcfcfc form, the same value as NavBackgroundPriOpen.
            NavBackgroundPri = "";
            NavFontPri = "Open Sans,15,false,false,false,ebebeb";
            // The open-state background uses the "solid" prefix because it is a Background value. The
            // open colour on the next line is a Color value and so is bare hex.
            NavBackgroundPriOpen = "solid fcfcfc";
            NavColorPriOpen = "828282";
            NavPaddingSec = "15";
            NavBackgroundSec = "solid fcfcfc";
            NavFontSec = "Open Sans,15,false,false,false,828282";
            // The Ter set is smaller than the other two: its padding is 8 15 8 15 instead of a
            // single 15, and its font number is 13 instead of 15.
            NavPaddingTer = "8 15 8 15";
            NavFontTer = "Open Sans,13,false,false,false,828282";
            // NavHoverColor is a Color option, so its default is bare hex with no solid prefix.
            NavHoverColor = "000000";
            // NavSuper starts false, and NavColumns is an int with a default of 4.
            NavSuper = false;
            NavColumns = 4;
            // The three picture options start as Hidden, written with a capital H, while the other
            // nav style keywords are all lower case.
            NavPicturesPri = "Hidden";
            NavPicturesSec = "Hidden";
            NavPicturesTer = "Hidden";
            // The three summary flags start false, one for each of the Pri, Sec and Ter sets.
            NavSummaryPri = false;
            NavSummarySec = false;
            NavSummaryTer = false;
            // NavDivider, NavHover and NavAnimate all start true.
            NavDivider = true;
            NavHover = true;
            NavAnimate = true;
            // NavLogo starts empty and is Picture-dependent, like LogoLogo and VerticalNavLogo.
            NavLogo = "";
            // The style keywords follow a pattern of a kind word plus default, such as moredefault
            // and homedefault, while the cart and account styles start as none.
            NavStyleMore = "moredefault";
            NavStyleHome = "homedefault";
            NavStyleMenu = "menudefault";
            NavStyleCart = "none";
            NavStyleAccount = "none";
            // The nav search has its own padding, background, style and font. The style default,
            // searchdefault, is the same keyword used by SearchBoxStyle and
            // VerticalNavStyleSearch.
            NavPaddingSearch = "8";
            NavBackgroundSearch = "solid ffffff";
            NavStyleSearch = "searchdefault";
            NavFontSearch = "Open Sans,15,false,false,false,828282";
            // Showing the nav search and suggesting keywords both start true.
            NavShowSearch = true;
            NavSearchSuggestKeywords = true;
            NavIncludeHome = true;
            NavMarkActive = true;
            // NavShadow starts true, while NavFixed and NavAutohide start false.
            NavShadow = true;
            NavFixed = false;
            NavAutohide = false;
            // Same defaults as the wrapper pair ToTopColor and ToTopStyle, but mapped under the
            // navtotopcolor and navtotopstyle keys.
            NavToTopColor = "c3c3c3";
            NavToTopStyle = "none";
            // The bubble colour is a Color option and stays bare hex, while the bubble background
            // is a Background option with the solid prefix. The vertical nav bubble uses the same
            // two defaults.
            NavColorBubble = "ffffff";
            NavBackgroundBubble = "solid f79646";
            // NavFillSec starts empty, while the main NavFill starts in the solid form.
            NavFillSec = "";
            // NavSimple, NavOnePage, NavHamburgerDesktop, NavHideSimple and NavCenter all start
            // false.
            NavSimple = false;
            NavOnePage = false;
            NavHamburgerDesktop = false;
            NavHideSimple = false;
            NavCenter = false;
            // NavHamburgerPosition is a string that starts as left, and NavHamburgerWidth is an
            // int that starts at 400.
            NavHamburgerPosition = "left";
            NavHamburgerWidth = 400;
            #endregion

            #region Secondary Nav Settings
            // The secondary nav starts with a solid ebebeb fill and an empty background, and
            // SecNavVisible is false.
            SecNavFill = "solid ebebeb";
            SecNavBackground = "";
            SecNavVisible = false;
            SecNavPadding = "0";
            SecNavMargin = "0";
            // SecNavItemPadding defaults to 15, separate from the group padding of 0 set above.
            SecNavItemPadding = "15";
            // SecNavLevel is an int that starts at 2, while VerticalNavLevel starts at 1.
            SecNavLevel = 2;
            SecNavHideMobile = true;
            SecNavPanorama = false;
            // The secondary nav font keeps the shared family and number, but its colour is 444444
            // rather than the 828282 or ebebeb used by the main nav fonts.
            SecNavFont = "Open Sans,15,false,false,false,444444";
            SecNavCenter = false;
            SecNavHover = false;
            SecNavMarkActive = true;
            #endregion

            #region Vertical Nav Settings
            // The vertical nav group starts hidden, positioned left, with a padding of 20.
            VerticalNavBackground = "";
            VerticalNavVisible = false;
            VerticalNavPosition = "left";
            VerticalNavPadding = "20";
            // VerticalNavWidth is a string keyword, unlike Width, MobileWidth, LogoWidth and
            // NavHamburgerWidth, which are ints. Its default, medium, is the same word
            // MainSidebarMode uses.
            VerticalNavWidth = "medium";
            // The expander style reuses the moredefault keyword of NavStyleMore, and the cart
            // style starts as none, like NavStyleCart.
            VerticalNavStyleExpander = "moredefault";
            VerticalNavStyleCart = "none";
            VerticalNavIncludeHome = true;
            // Four font sets, Pri to Qua. The first three share the number 15 and colour 444444,
            // while Qua uses 13 and 666666.
            VerticalNavFontPri = "Open Sans,15,false,false,false,444444";
            VerticalNavFontSec = "Open Sans,15,false,false,false,444444";
            VerticalNavFontTer = "Open Sans,15,false,false,false,444444";
            VerticalNavFontQua = "Open Sans,13,false,false,false,666666";
            // The four paddings are four-number strings whose fourth value steps by 12 per set:
            // 12, 24, then 36. Qua keeps 36 there but uses 8 for its first and third values.
            VerticalNavPaddingPri = "12 12 12 12";
            VerticalNavPaddingSec = "12 12 12 24";
            VerticalNavPaddingTer = "12 12 12 36";
            VerticalNavPaddingQua = "8 12 8 36";
            // The background of each vertical nav set starts empty.
            VerticalNavBackgroundPri = "";
            VerticalNavBackgroundSec = "";
            VerticalNavBackgroundTer = "";
            VerticalNavBackgroundQua = "";
            VerticalNavDivider = false;
            VerticalNavHover = false;
            // The vertical nav search copies the nav search background, style and font defaults,
            // but it has no search padding option of its own.
            VerticalNavBackgroundSearch = "solid ffffff";
            VerticalNavStyleSearch = "searchdefault";
            VerticalNavFontSearch = "Open Sans,15,false,false,false,828282";
            VerticalNavShowSearch = true;
            VerticalNavSearchSuggestKeywords = true;
            // The vertical nav logo starts empty and its menu style starts as menudefault, the
            // same as NavLogo and NavStyleMenu.
            VerticalNavLogo = "";
            VerticalNavStyleMenu = "menudefault";
            VerticalNavColorBubble = "ffffff";
            VerticalNavBackgroundBubble = "solid f79646";
            // Marking the active entry starts true here, as it does for the main and secondary
            // navs.
            VerticalNavMarkActive = true;
            // VerticalNavLevel is an int that starts at 1.
            VerticalNavLevel = 1;
            VerticalNavHideMobile = false;
            // VerticalNavHideMobile and VerticalNavSticky both start false.
            VerticalNavSticky = false;
            #endregion

            #region Search Settings
            // The search group starts hidden, with an empty background and a solid ebebeb fill.
            SearchBackground = "";
            SearchPadding = "15";
            SearchVisible = false;
            SearchPanorama = false;
            SearchFill = "solid ebebeb";
            SearchMargin = "0";
            // The search box has its own Background-dependent value in the solid form and a
            // single-number padding of 8.
            SearchBoxBackground = "solid ffffff";
            SearchBoxPadding = "8";
            SearchBoxStyle = "searchdefault";
            // Suggestions in the search box start true, matching the suggest flags of both navs.
            SearchBoxSuggest = true;
            // The search box font uses colour 444444, while the nav search fonts use 828282.
            SearchBoxFont = "Open Sans,15,false,false,false,444444";
            // The search button colours are Color values, so they are bare hex with no "solid" prefix,
            // unlike SearchBoxBackground just above.
            SearchButtonBackground = "5a5a5a";
            SearchButtonForeground = "ffffff";
            #endregion

            #region Eyecatcher Settings
            // The eyecatcher starts visible and in panorama, with an empty background and fill and
            // both padding and margin set to 0.
            EyecatcherBackground = "";
            EyecatcherFill = "";
            EyecatcherPadding = "0";
            EyecatcherMargin = "0";
            EyecatcherVisible = true;
            EyecatcherPanorama = true;
            // The eyecatcher picture starts empty and is Picture-dependent.
            EyecatcherPicture = "";
            // EyecatcherAutoprogress and EyecatcherHeight are ints, with defaults of 5 and 50.
            EyecatcherAutoprogress = 5;
            EyecatcherHeight = 50;
            // The crop ratio options are TypeString, so the enum member RatioUnknown is passed
            // through a call whose result is stored as a string rather than being held as an enum.
            // Desktop and mobile start with the same value.
            EyecatcherCropRatioDesktop = NG.EnumToString(NGPicture.CropSetting.CropRatios.RatioUnknown);
            EyecatcherCropRatioMobile = NG.EnumToString(NGPicture.CropSetting.CropRatios.RatioUnknown);
            // EyecatcherInheritance and EyecatcherMuteVideo both start true.
            EyecatcherInheritance = true;
            EyecatcherMuteVideo = true;
            // The bullet style uses the kind-plus-default keyword pattern of the nav styles.
            EyecatcherBulletStyle = "bulletdefault";
            // The two bullet colours are Color hex values, default white and black.
            EyecatcherBulletColorA = "ffffff";
            EyecatcherBulletColorB = "000000";
            #endregion

            #region Content Container Settings
            // The content container has only three options: panorama, starting true; background,
            // starting empty; and margin, starting at 0. It has no padding or visible flag.
            ContentContainerPanorama = true;
            ContentContainerBackground = "";
            ContentContainerMargin = "0";
            #endregion

            #region Header Settings
            // The header starts visible and in panorama, with an empty background and fill and a
            // padding of 20.
            HeaderBackground = "";
            HeaderFill = "";
            HeaderPadding = "20";
            HeaderMargin = "0";
            HeaderVisible = true;
            HeaderPanorama = true;
            #endregion

            #region Main Settings
            // The main area has no padding option, and its sidebar mode is a string keyword whose
            // default is medium.
            MainBackground = "";
            MainFill = "";
            MainPanorama = true;
            MainSidebarMode = "medium";
            MainMargin = "0";
            #endregion

            #region Left Settings
            // The left column has background, padding, visible and sticky options only; it starts
            // visible and not sticky.
            LeftBackground = "";
            LeftPadding = "20";
            LeftVisible = true;
            LeftSticky = false;
            #endregion

            #region Content Settings
            // The content area has only a background, which starts empty, and a padding of 20.
            ContentBackground = "";
            ContentPadding = "20";
            #endregion

            #region Right Settings
            // The right column mirrors the left column's options and defaults.
            RightBackground = "";
            RightPadding = "20";
            RightVisible = true;
            RightSticky = false;
            #endregion

            #region Footer Settings
            // The footer starts visible and in panorama, with an empty background and fill.
            FooterBackground = "";
            FooterFill = "";
            FooterPadding = "20";
            FooterMargin = "0";
            FooterVisible = true;
            FooterPanorama = true;
            #endregion

            #region Common Bottom Settings
            // The bottom group uses the bare Common prefix, so its keys begin with common. A
            // bottom option whose name began with Top would get a key beginning with commontop,
            // mixing in with the common top keys.
            CommonBackground = "";
            CommonFill = "solid 828282";
            CommonPadding = "20";
            CommonMargin = "0";
            CommonVisible = true;
            CommonPanorama = false;
            // Showing pages and folders starts true, and showing contact starts false.
            CommonShowPages = true;
            CommonShowFolders = true;
            CommonShowContact = false;
            // The folders font differs from the pages font only in its third flag, which is true
            // here (Open Sans,15,false,false,true,ebebeb) and false for CommonPages.
            CommonFolders = "Open Sans,15,false,false,true,ebebeb";
            CommonPages = "Open Sans,15,false,false,false,ebebeb";
            // The pages start aligned left and the contact block right, each as a free string.
            CommonPagesAlignment = "left";
            CommonContactAlignment = "right";
            // The pages hover style keeps all three flags false and changes the colour from ebebeb
            // to ffffff.
            CommonPagesHover = "false,false,false,ffffff";
            // CommonText is a full six-field font string, while CommonLink and CommonHover below
            // are four-field styles whose first flag is true.
            CommonText = "Open Sans,15,false,false,false,ebebeb";
            CommonLink = "true,false,false,ebebeb";
            CommonHover = "true,false,false,ffffff";
            // CommonHtml starts empty and is mapped as TypeFullText with Localized set, like
            // AlertHtml.
            CommonHtml = "";
            // The custom footer is Text with the CustomFooter style dependency, which no other
            // option here uses.
            CommonCustomFooter = "";
            #endregion
        }

        /// <summary>
        /// The domain string shared by Id and each Domain argument. Because it is a const, its
        /// value is embedded in every attribute that names it, so changing it moves all the options
        /// to the new domain when the code is rebuilt.
        /// </summary>
        public const string DomainLayoutFlexR = "LayoutFlexR";

        #region Properties

        #region Wrapper Properties
        /// <summary>
        /// The value is mapped as TypeString with the Background dependency. This class does no
        /// parsing of the kind word or colour; it only stores the string.
        /// </summary>
        [NGObjectMappedProperty("background", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string Background { get; set; }

        /// <summary>
        /// The fills carry the Background dependency even though their names say fill, the same as
        /// every other Fill option here.
        /// </summary>
        [NGObjectMappedProperty("filltop", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string FillTop { get; set; }

        [NGObjectMappedProperty("fillbottom", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string FillBottom { get; set; }

        /// <summary>
        /// Int-mapped properties must stay typed as int to match NGProperty.PropertyTypes.TypeInt.
        /// </summary>
        [NGObjectMappedProperty("width", NGProperty.PropertyTypes.TypeInt, Domain = DomainLayoutFlexR)]
        public int Width { get; set; }

        /// <summary>
        /// MobileWidth is paired with TypeInt like Width, so it holds a number and no unit text.
        /// </summary>
        [NGObjectMappedProperty("mobilewidth", NGProperty.PropertyTypes.TypeInt, Domain = DomainLayoutFlexR)]
        public int MobileWidth { get; set; }

        /// <summary>
        /// No style dependency: the caption position is a plain keyword string.
        /// </summary>
        [NGObjectMappedProperty("captionposition", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string CaptionPosition { get; set; }

        /// <summary>
        /// Bool options pair a C# bool with TypeBool, in the same way that int options pair with
        /// TypeInt.
        /// </summary>
        [NGObjectMappedProperty("breadcrumbs", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool Breadcrumbs { get; set; }

        [NGObjectMappedProperty("breadcrumbsalignment", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string BreadcrumbsAlignment { get; set; }

        /// <summary>
        /// The Color dependency marks colours the style handles as colour values. Background marks
        /// backgrounds and fills, Font marks six-field font strings, and FontStyle marks four-field
        /// hover and link styles.
        /// </summary>
        [NGObjectMappedProperty("themecolor", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string ThemeColor { get; set; }

        /// <summary>
        /// Only the to-top colour carries a style dependency; the to-top style is a plain keyword
        /// string.
        /// </summary>
        [NGObjectMappedProperty("totopstyle", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string ToTopStyle { get; set; }

        /// <summary>
        /// Mapped with the Color dependency, which is why its default is bare hex.
        /// </summary>
        [NGObjectMappedProperty("totopcolor", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string ToTopColor { get; set; }

        /// <summary>
        /// The secondary nav properties are declared inside the wrapper region, though their
        /// defaults are set in a separate region of the constructor.
        /// </summary>
        [NGObjectMappedProperty("secnavbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string SecNavBackground { get; set; }

        [NGObjectMappedProperty("secnavpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string SecNavPadding { get; set; }

        [NGObjectMappedProperty("secnavvisible", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool SecNavVisible { get; set; }

        [NGObjectMappedProperty("secnavhidemobile", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool SecNavHideMobile { get; set; }

        [NGObjectMappedProperty("secnavpanorama", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool SecNavPanorama { get; set; }

        /// <summary>
        /// SecNavFill and SecNavBackground both carry the Background dependency, so either one
        /// accepts the solid form.
        /// </summary>
        [NGObjectMappedProperty("secnavfill", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string SecNavFill { get; set; }

        [NGObjectMappedProperty("secnavmargin", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string SecNavMargin { get; set; }

        /// <summary>
        /// The item padding is a string like the other paddings, so it can hold one number or four.
        /// </summary>
        [NGObjectMappedProperty("secnavitempadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string SecNavItemPadding { get; set; }

        /// <summary>
        /// SecNavFont is the only Font-dependent option in the secondary nav group.
        /// </summary>
        [NGObjectMappedProperty("secnavfont", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Font)]
        public string SecNavFont { get; set; }

        /// <summary>
        /// SecNavLevel is paired with TypeInt, matching its int default of 2.
        /// </summary>
        [NGObjectMappedProperty("secnavlevel", NGProperty.PropertyTypes.TypeInt, Domain = DomainLayoutFlexR)]
        public int SecNavLevel { get; set; }

        [NGObjectMappedProperty("secnavcenter", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool SecNavCenter { get; set; }

        [NGObjectMappedProperty("secnavhover", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool SecNavHover { get; set; }

        [NGObjectMappedProperty("secnavmarkactive", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool SecNavMarkActive { get; set; }
        #endregion

        #region Alert Properties

        /// <summary>
        /// The alert background and fill both carry the Background dependency.
        /// </summary>
        [NGObjectMappedProperty("alertbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string AlertBackground { get; set; }

        /// <summary>
        /// AlertText carries the Font dependency, so it holds the six-field font list.
        /// </summary>
        [NGObjectMappedProperty("alerttext", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Font)]
        public string AlertText { get; set; }

        [NGObjectMappedProperty("alertpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string AlertPadding { get; set; }

        [NGObjectMappedProperty("alertvisible", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool AlertVisible { get; set; }

        [NGObjectMappedProperty("alerthidemobile", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool AlertHideMobile { get; set; }

        [NGObjectMappedProperty("alertpanorama", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool AlertPanorama { get; set; }

        [NGObjectMappedProperty("alertfill", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string AlertFill { get; set; }

        [NGObjectMappedProperty("alertmargin", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string AlertMargin { get; set; }

        /// <summary>
        /// TypeFullText is used only here and for CommonHtml, and both are also Localized.
        /// </summary>
        [NGObjectMappedProperty("alerthtml", NGProperty.PropertyTypes.TypeFullText, Domain = DomainLayoutFlexR, Localized = true)]
        public string AlertHtml { get; set; }

        /// <summary>
        /// AlertLink is a plain TypeString with no Localized flag.
        /// </summary>
        [NGObjectMappedProperty("alertlink", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string AlertLink { get; set; }

        /// <summary>
        /// AlertLinkText is TypeString yet Localized, which shows that the Localized flag is set
        /// per property and is not tied to the text types.
        /// </summary>
        [NGObjectMappedProperty("alertlinktext", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, Localized = true)]
        public string AlertLinkText { get; set; }

        [NGObjectMappedProperty("alertlinkpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string AlertLinkPadding { get; set; }
        #endregion

        #region Common Top Properties

        /// <summary>
        /// The common top background and fill carry the Background dependency, while padding and
        /// margin have none.
        /// </summary>
        [NGObjectMappedProperty("commontopbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string CommonTopBackground { get; set; }

        [NGObjectMappedProperty("commontoppadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string CommonTopPadding { get; set; }

        [NGObjectMappedProperty("commontopvisible", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool CommonTopVisible { get; set; }

        [NGObjectMappedProperty("commontoppanorama", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool CommonTopPanorama { get; set; }

        [NGObjectMappedProperty("commontopfill", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string CommonTopFill { get; set; }

        [NGObjectMappedProperty("commontopmargin", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string CommonTopMargin { get; set; }

        /// <summary>
        /// CommonTopPages carries the Font dependency and its hover below carries FontStyle, so one
        /// holds six fields and the other four.
        /// </summary>
        [NGObjectMappedProperty("commontoppages", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Font)]
        public string CommonTopPages { get; set; }

        [NGObjectMappedProperty("commontoppageshover", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.FontStyle)]
        public string CommonTopPagesHover { get; set; }

        /// <summary>
        /// The alignment is a plain string with no style dependency.
        /// </summary>
        [NGObjectMappedProperty("commontopalignment", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string CommonTopAlignment { get; set; }

        [NGObjectMappedProperty("commontophidemobile", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool CommonTopHideMobile { get; set; }
        #endregion

        #region Contact Properties

        /// <summary>
        /// The contact background and fill carry the Background dependency; both start empty.
        /// </summary>
        [NGObjectMappedProperty("contactbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string ContactBackground { get; set; }

        [NGObjectMappedProperty("contactpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string ContactPadding { get; set; }

        [NGObjectMappedProperty("contactvisible", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool ContactVisible { get; set; }

        [NGObjectMappedProperty("contactpanorama", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool ContactPanorama { get; set; }

        [NGObjectMappedProperty("contactfill", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string ContactFill { get; set; }

        [NGObjectMappedProperty("contactmargin", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string ContactMargin { get; set; }

        /// <summary>
        /// ContactText is Font-dependent, and ContactTextHover below is FontStyle-dependent.
        /// </summary>
        [NGObjectMappedProperty("contacttext", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Font)]
        public string ContactText { get; set; }

        [NGObjectMappedProperty("contacttexthover", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.FontStyle)]
        public string ContactTextHover { get; set; }

        [NGObjectMappedProperty("contactalignment", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string ContactAlignment { get; set; }

        [NGObjectMappedProperty("contacthidemobile", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool ContactHideMobile { get; set; }

        /// <summary>
        /// The contact entries from here on are TypeText with Localized set and have no style
        /// dependency.
        /// </summary>
        [NGObjectMappedProperty("contactphone", NGProperty.PropertyTypes.TypeText, Domain = DomainLayoutFlexR, Localized = true)]
        public string ContactPhone { get; set; }

        [NGObjectMappedProperty("contactphoneiso", NGProperty.PropertyTypes.TypeText, Domain = DomainLayoutFlexR, Localized = true)]
        public string ContactPhoneIso { get; set; }

        [NGObjectMappedProperty("contactaddress", NGProperty.PropertyTypes.TypeText, Domain = DomainLayoutFlexR, Localized = true)]
        public string ContactAddress { get; set; }

        [NGObjectMappedProperty("contactmail", NGProperty.PropertyTypes.TypeText, Domain = DomainLayoutFlexR, Localized = true)]
        public string ContactMail { get; set; }

        [NGObjectMappedProperty("contactfacebook", NGProperty.PropertyTypes.TypeText, Domain = DomainLayoutFlexR, Localized = true)]
        public string ContactFacebook { get; set; }

        [NGObjectMappedProperty("contacttwitter", NGProperty.PropertyTypes.TypeText, Domain = DomainLayoutFlexR, Localized = true)]
        public string ContactTwitter { get; set; }

        [NGObjectMappedProperty("contactgoogleplus", NGProperty.PropertyTypes.TypeText, Domain = DomainLayoutFlexR, Localized = true)]
        public string ContactGooglePlus { get; set; }

        [NGObjectMappedProperty("contactlinkedin", NGProperty.PropertyTypes.TypeText, Domain = DomainLayoutFlexR, Localized = true)]
        public string ContactLinkedIn { get; set; }

        [NGObjectMappedProperty("contactinstagram", NGProperty.PropertyTypes.TypeText, Domain = DomainLayoutFlexR, Localized = true)]
        public string ContactInstagram { get; set; }

        [NGObjectMappedProperty("contactxing", NGProperty.PropertyTypes.TypeText, Domain = DomainLayoutFlexR, Localized = true)]
        public string ContactXing { get; set; }

        [NGObjectMappedProperty("contactyoutube", NGProperty.PropertyTypes.TypeText, Domain = DomainLayoutFlexR, Localized = true)]
        public string ContactYouTube { get; set; }

        [NGObjectMappedProperty("contactpinterest", NGProperty.PropertyTypes.TypeText, Domain = DomainLayoutFlexR, Localized = true)]
        public string ContactPinterest { get; set; }

        [NGObjectMappedProperty("contacttiktok", NGProperty.PropertyTypes.TypeText, Domain = DomainLayoutFlexR, Localized = true)]
        public string ContactTikTok { get; set; }

        [NGObjectMappedProperty("contactsoundcloud", NGProperty.PropertyTypes.TypeText, Domain = DomainLayoutFlexR, Localized = true)]
        public string ContactSoundCloud { get; set; }

        [NGObjectMappedProperty("contactreddit", NGProperty.PropertyTypes.TypeText, Domain = DomainLayoutFlexR, Localized = true)]
        public string ContactReddit { get; set; }

        [NGObjectMappedProperty("contactdiscord", NGProperty.PropertyTypes.TypeText, Domain = DomainLayoutFlexR, Localized = true)]
        public string ContactDiscord { get; set; }

        [NGObjectMappedProperty("contactwhatsapp", NGProperty.PropertyTypes.TypeText, Domain = DomainLayoutFlexR, Localized = true)]
        public string ContactWhatsApp { get; set; }

        [NGObjectMappedProperty("contactnavigation", NGProperty.PropertyTypes.TypeText, Domain = DomainLayoutFlexR, Localized = true)]
        public string ContactNavigation { get; set; }

        [NGObjectMappedProperty("contactinternationalsites", NGProperty.PropertyTypes.TypeText, Domain = DomainLayoutFlexR, Localized = true)]
        public string ContactInternationalSites { get; set; }
        #endregion

        #region Logo Properties

        /// <summary>
        /// The logo background and fill carry the Background dependency.
        /// </summary>
        [NGObjectMappedProperty("logobackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string LogoBackground { get; set; }

        [NGObjectMappedProperty("logopadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string LogoPadding { get; set; }

        [NGObjectMappedProperty("logovisible", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool LogoVisible { get; set; }

        [NGObjectMappedProperty("logopanorama", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool LogoPanorama { get; set; }

        [NGObjectMappedProperty("logofill", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string LogoFill { get; set; }

        [NGObjectMappedProperty("logomargin", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string LogoMargin { get; set; }

        /// <summary>
        /// LogoLogo carries the Picture dependency, which in this class is also used by NavLogo,
        /// VerticalNavLogo and EyecatcherPicture.
        /// </summary>
        [NGObjectMappedProperty("logologo", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Picture)]
        public string LogoLogo { get; set; }

        /// <summary>
        /// LogoWidth is paired with TypeInt, matching its int default of 320.
        /// </summary>
        [NGObjectMappedProperty("logowidth", NGProperty.PropertyTypes.TypeInt, Domain = DomainLayoutFlexR)]
        public int LogoWidth { get; set; }

        [NGObjectMappedProperty("logoalignment", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string LogoAlignment { get; set; }
        #endregion

        #region Nav Properties

        /// <summary>
        /// The nav background and fill carry the Background dependency.
        /// </summary>
        [NGObjectMappedProperty("navbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string NavBackground { get; set; }

        [NGObjectMappedProperty("navpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string NavPadding { get; set; }

        [NGObjectMappedProperty("navmargin", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string NavMargin { get; set; }

        [NGObjectMappedProperty("navvisible", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool NavVisible { get; set; }

        [NGObjectMappedProperty("navpanorama", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool NavPanorama { get; set; }

        [NGObjectMappedProperty("navfill", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string NavFill { get; set; }

        [NGObjectMappedProperty("navpaddingpri", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string NavPaddingPri { get; set; }

        /// <summary>
        /// Each background of the Pri, Sec and search sets carries the Background dependency,
        /// whether its default is empty or solid.
        /// </summary>
        [NGObjectMappedProperty("navbackgroundpri", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string NavBackgroundPri { get; set; }

        [NGObjectMappedProperty("navfontpri", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Font)]
        public string NavFontPri { get; set; }

        /// <summary>
        /// The open-state background is Background-dependent while the open-state colour below is
        /// Color-dependent, which explains why their defaults differ in prefix.
        /// </summary>
        [NGObjectMappedProperty("navbackgroundpriopen", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string NavBackgroundPriOpen { get; set; }

        [NGObjectMappedProperty("navcolorpriopen", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string NavColorPriOpen { get; set; }

        [NGObjectMappedProperty("navpaddingsec", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string NavPaddingSec { get; set; }

        [NGObjectMappedProperty("navbackgroundsec", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string NavBackgroundSec { get; set; }

        [NGObjectMappedProperty("navfontsec", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Font)]
        public string NavFontSec { get; set; }

        [NGObjectMappedProperty("navdivider", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool NavDivider { get; set; }

        [NGObjectMappedProperty("navhover", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool NavHover { get; set; }

        [NGObjectMappedProperty("navanimate", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool NavAnimate { get; set; }

        /// <summary>
        /// NavLogo carries the Picture dependency and starts empty.
        /// </summary>
        [NGObjectMappedProperty("navlogo", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Picture)]
        public string NavLogo { get; set; }

        /// <summary>
        /// The nav style keywords, from more to account, have no style dependency and are plain
        /// strings.
        /// </summary>
        [NGObjectMappedProperty("navstylemore", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string NavStyleMore { get; set; }

        [NGObjectMappedProperty("navstylehome", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string NavStyleHome { get; set; }

        [NGObjectMappedProperty("navstylemenu", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string NavStyleMenu { get; set; }

        [NGObjectMappedProperty("navstylecart", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string NavStyleCart { get; set; }

        [NGObjectMappedProperty("navstyleaccount", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string NavStyleAccount { get; set; }

        [NGObjectMappedProperty("navpaddingsearch", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string NavPaddingSearch { get; set; }

        [NGObjectMappedProperty("navbackgroundsearch", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string NavBackgroundSearch { get; set; }

        [NGObjectMappedProperty("navstylesearch", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string NavStyleSearch { get; set; }

        [NGObjectMappedProperty("navfontsearch", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Font)]
        public string NavFontSearch { get; set; }

        [NGObjectMappedProperty("navshowsearch", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool NavShowSearch { get; set; }

        [NGObjectMappedProperty("navsearchsuggestkeywords", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool NavSearchSuggestKeywords { get; set; }

        [NGObjectMappedProperty("navincludehome", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool NavIncludeHome { get; set; }

        [NGObjectMappedProperty("navmarkactive", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool NavMarkActive { get; set; }

        [NGObjectMappedProperty("navshadow", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool NavShadow { get; set; }

        [NGObjectMappedProperty("navfixed", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool NavFixed { get; set; }

        [NGObjectMappedProperty("navautohide", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool NavAutohide { get; set; }

        [NGObjectMappedProperty("navtotopstyle", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string NavToTopStyle { get; set; }

        /// <summary>
        /// NavToTopColor is Color-dependent like ToTopColor, while NavToTopStyle above is a plain
        /// string.
        /// </summary>
        [NGObjectMappedProperty("navtotopcolor", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string NavToTopColor { get; set; }

        [NGObjectMappedProperty("navcenter", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool NavCenter { get; set; }

        /// <summary>
        /// The bubble colour is Color-dependent, while the bubble background below is
        /// Background-dependent.
        /// </summary>
        [NGObjectMappedProperty("navcolorbubble", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string NavColorBubble { get; set; }

        [NGObjectMappedProperty("navbackgroundbubble", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string NavBackgroundBubble { get; set; }

        [NGObjectMappedProperty("navsuper", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool NavSuper { get; set; }

        [NGObjectMappedProperty("navsimple", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool NavSimple { get; set; }

        [NGObjectMappedProperty("navonepage", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool NavOnePage { get; set; }

        [NGObjectMappedProperty("navhidesimple", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool NavHideSimple { get; set; }

        [NGObjectMappedProperty("navhamburgerdesktop", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool NavHamburgerDesktop { get; set; }

        [NGObjectMappedProperty("navhamburgerposition", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string NavHamburgerPosition { get; set; }

        /// <summary>
        /// NavHamburgerWidth and NavColumns are paired with TypeInt.
        /// </summary>
        [NGObjectMappedProperty("navhamburgerwidth", NGProperty.PropertyTypes.TypeInt, Domain = DomainLayoutFlexR)]
        public int NavHamburgerWidth { get; set; }

        [NGObjectMappedProperty("navcolumns", NGProperty.PropertyTypes.TypeInt, Domain = DomainLayoutFlexR)]
        public int NavColumns { get; set; }

        /// <summary>
        /// NavHoverColor is Color-dependent, which is why its default is bare hex.
        /// </summary>
        [NGObjectMappedProperty("navhovercolor", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string NavHoverColor { get; set; }

        [NGObjectMappedProperty("navpaddingter", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string NavPaddingTer { get; set; }

        [NGObjectMappedProperty("navfontter", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Font)]
        public string NavFontTer { get; set; }

        /// <summary>
        /// Despite their names, the picture options are plain strings with no Picture dependency,
        /// holding keywords such as their Hidden default.
        /// </summary>
        [NGObjectMappedProperty("navpicturespri", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string NavPicturesPri { get; set; }

        [NGObjectMappedProperty("navpicturessec", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string NavPicturesSec { get; set; }

        [NGObjectMappedProperty("navpicturester", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string NavPicturesTer { get; set; }

        [NGObjectMappedProperty("navsummarypri", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool NavSummaryPri { get; set; }

        [NGObjectMappedProperty("navsummarysec", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool NavSummarySec { get; set; }

        [NGObjectMappedProperty("navsummaryter", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool NavSummaryTer { get; set; }

        /// <summary>
        /// NavFillSec carries the Background dependency like NavFill.
        /// </summary>
        [NGObjectMappedProperty("navfillsec", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string NavFillSec { get; set; }
        #endregion

        #region Vertical Nav Properties

        /// <summary>
        /// The vertical nav background carries the Background dependency.
        /// </summary>
        [NGObjectMappedProperty("verticalnavbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string VerticalNavBackground { get; set; }

        [NGObjectMappedProperty("verticalnavvisible", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool VerticalNavVisible { get; set; }

        [NGObjectMappedProperty("verticalnavposition", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string VerticalNavPosition { get; set; }

        [NGObjectMappedProperty("verticalnavpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string VerticalNavPadding { get; set; }

        /// <summary>
        /// VerticalNavWidth is TypeString, not TypeInt, in line with its keyword default.
        /// </summary>
        [NGObjectMappedProperty("verticalnavwidth", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string VerticalNavWidth { get; set; }

        [NGObjectMappedProperty("verticalnavstyleexpander", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string VerticalNavStyleExpander { get; set; }

        [NGObjectMappedProperty("verticalnavstylecart", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string VerticalNavStyleCart { get; set; }

        [NGObjectMappedProperty("verticalnavincludehome", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool VerticalNavIncludeHome { get; set; }

        /// <summary>
        /// Each of the four vertical nav fonts carries the Font dependency.
        /// </summary>
        [NGObjectMappedProperty("verticalnavfontpri", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Font)]
        public string VerticalNavFontPri { get; set; }

        [NGObjectMappedProperty("verticalnavfontsec", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Font)]
        public string VerticalNavFontSec { get; set; }

        [NGObjectMappedProperty("verticalnavfontter", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Font)]
        public string VerticalNavFontTer { get; set; }

        [NGObjectMappedProperty("verticalnavfontqua", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Font)]
        public string VerticalNavFontQua { get; set; }

        [NGObjectMappedProperty("verticalnavpaddingpri", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string VerticalNavPaddingPri { get; set; }

        [NGObjectMappedProperty("verticalnavpaddingsec", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string VerticalNavPaddingSec { get; set; }

        [NGObjectMappedProperty("verticalnavpaddingter", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string VerticalNavPaddingTer { get; set; }

        [NGObjectMappedProperty("verticalnavpaddingqua", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string VerticalNavPaddingQua { get; set; }

        /// <summary>
        /// Each of the four vertical nav backgrounds carries the Background dependency.
        /// </summary>
        [NGObjectMappedProperty("verticalnavbackgroundpri", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string VerticalNavBackgroundPri { get; set; }

        [NGObjectMappedProperty("verticalnavbackgroundsec", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string VerticalNavBackgroundSec { get; set; }

        [NGObjectMappedProperty("verticalnavbackgroundter", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string VerticalNavBackgroundTer { get; set; }

        [NGObjectMappedProperty("verticalnavbackgroundqua", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string VerticalNavBackgroundQua { get; set; }

        [NGObjectMappedProperty("verticalnavdivider", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool VerticalNavDivider { get; set; }

        [NGObjectMappedProperty("verticalnavhover", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool VerticalNavHover { get; set; }

        [NGObjectMappedProperty("verticalnavbackgroundsearch", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string VerticalNavBackgroundSearch { get; set; }

        [NGObjectMappedProperty("verticalnavstylesearch", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string VerticalNavStyleSearch { get; set; }

        [NGObjectMappedProperty("verticalnavfontsearch", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Font)]
        public string VerticalNavFontSearch { get; set; }

        [NGObjectMappedProperty("verticalnavshowsearch", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool VerticalNavShowSearch { get; set; }

        [NGObjectMappedProperty("verticalnavsearchsuggestkeywords", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool VerticalNavSearchSuggestKeywords { get; set; }

        [NGObjectMappedProperty("verticalnavstylemenu", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string VerticalNavStyleMenu { get; set; }

        [NGObjectMappedProperty("verticalnavmarkactive", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool VerticalNavMarkActive { get; set; }

        /// <summary>
        /// VerticalNavLogo carries the Picture dependency.
        /// </summary>
        [NGObjectMappedProperty("verticalnavlogo", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Picture)]
        public string VerticalNavLogo { get; set; }

        /// <summary>
        /// The vertical nav bubble pair uses the same Color and Background split as the nav bubble
        /// pair.
        /// </summary>
        [NGObjectMappedProperty("verticalnavcolorbubble", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string VerticalNavColorBubble { get; set; }

        [NGObjectMappedProperty("verticalnavbackgroundbubble", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string VerticalNavBackgroundBubble { get; set; }

        /// <summary>
        /// VerticalNavLevel is paired with TypeInt.
        /// </summary>
        [NGObjectMappedProperty("verticalnavlevel", NGProperty.PropertyTypes.TypeInt, Domain = DomainLayoutFlexR)]
        public int VerticalNavLevel { get; set; }

        [NGObjectMappedProperty("verticalnavhidemobile", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool VerticalNavHideMobile { get; set; }

        [NGObjectMappedProperty("verticalnavsticky", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool VerticalNavSticky { get; set; }
        #endregion

        #region Search Properties

        /// <summary>
        /// The search background, fill and box background carry the Background dependency.
        /// </summary>
        [NGObjectMappedProperty("searchbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string SearchBackground { get; set; }

        [NGObjectMappedProperty("searchpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string SearchPadding { get; set; }

        [NGObjectMappedProperty("searchvisible", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool SearchVisible { get; set; }

        [NGObjectMappedProperty("searchpanorama", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool SearchPanorama { get; set; }

        [NGObjectMappedProperty("searchfill", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string SearchFill { get; set; }

        [NGObjectMappedProperty("searchmargin", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string SearchMargin { get; set; }

        [NGObjectMappedProperty("searchboxbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string SearchBoxBackground { get; set; }

        [NGObjectMappedProperty("searchboxpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string SearchBoxPadding { get; set; }

        [NGObjectMappedProperty("searchboxstyle", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string SearchBoxStyle { get; set; }

        [NGObjectMappedProperty("searchboxsuggest", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool SearchBoxSuggest { get; set; }

        /// <summary>
        /// SearchBoxFont is Font-dependent, while the two button colours below are Color-dependent.
        /// </summary>
        [NGObjectMappedProperty("searchboxfont", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Font)]
        public string SearchBoxFont { get; set; }

        [NGObjectMappedProperty("searchbuttonforeground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string SearchButtonForeground { get; set; }

        [NGObjectMappedProperty("searchbuttonbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string SearchButtonBackground { get; set; }
        #endregion

        #region Eyecatcher Properties

        /// <summary>
        /// The eyecatcher background and fill carry the Background dependency.
        /// </summary>
        [NGObjectMappedProperty("eyecatcherbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string EyecatcherBackground { get; set; }

        [NGObjectMappedProperty("eyecatcherpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string EyecatcherPadding { get; set; }

        [NGObjectMappedProperty("eyecatchermargin", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string EyecatcherMargin { get; set; }

        [NGObjectMappedProperty("eyecatchervisible", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool EyecatcherVisible { get; set; }

        [NGObjectMappedProperty("eyecatcherpanorama", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool EyecatcherPanorama { get; set; }

        [NGObjectMappedProperty("eyecatcherfill", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string EyecatcherFill { get; set; }

        /// <summary>
        /// EyecatcherPicture carries the Picture dependency.
        /// </summary>
        [NGObjectMappedProperty("eyecatcherpicture", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Picture)]
        public string EyecatcherPicture { get; set; }

        /// <summary>
        /// EyecatcherAutoprogress and EyecatcherHeight are paired with TypeInt.
        /// </summary>
        [NGObjectMappedProperty("eyecatcherautoprogress", NGProperty.PropertyTypes.TypeInt, Domain = DomainLayoutFlexR)]
        public int EyecatcherAutoprogress { get; set; }

        [NGObjectMappedProperty("eyecatcherheight", NGProperty.PropertyTypes.TypeInt, Domain = DomainLayoutFlexR)]
        public int EyecatcherHeight { get; set; }

        /// <summary>
        /// Both crop ratio options are TypeString with no style dependency, matching the string
        /// defaults set in the constructor.
        /// </summary>
        [NGObjectMappedProperty("eyecatchercropratiodesktop", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string EyecatcherCropRatioDesktop { get; set; }

        [NGObjectMappedProperty("eyecatchercropratiomobile", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string EyecatcherCropRatioMobile { get; set; }

        [NGObjectMappedProperty("eyecatcherinheritance", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool EyecatcherInheritance { get; set; }

        [NGObjectMappedProperty("eyecatchermutevideo", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool EyecatcherMuteVideo { get; set; }

        [NGObjectMappedProperty("eyecatcherbulletstyle", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string EyecatcherBulletStyle { get; set; }

        /// <summary>
        /// Both bullet colours are Color-dependent.
        /// </summary>
        [NGObjectMappedProperty("eyecatcherbulletcolora", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string EyecatcherBulletColorA { get; set; }

        [NGObjectMappedProperty("eyecatcherbulletcolorb", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string EyecatcherBulletColorB { get; set; }
        #endregion

        #region Header Properties

        /// <summary>
        /// The header background and fill carry the Background dependency.
        /// </summary>
        [NGObjectMappedProperty("headerbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string HeaderBackground { get; set; }

        [NGObjectMappedProperty("headerpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string HeaderPadding { get; set; }

        [NGObjectMappedProperty("headermargin", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string HeaderMargin { get; set; }

        [NGObjectMappedProperty("headervisible", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool HeaderVisible { get; set; }

        [NGObjectMappedProperty("headerpanorama", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool HeaderPanorama { get; set; }

        [NGObjectMappedProperty("headerfill", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string HeaderFill { get; set; }
        #endregion

        #region Main Properties

        [NGObjectMappedProperty("mainpanorama", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool MainPanorama { get; set; }

        /// <summary>
        /// The main background and fill carry the Background dependency.
        /// </summary>
        [NGObjectMappedProperty("mainbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string MainBackground { get; set; }

        [NGObjectMappedProperty("mainfill", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string MainFill { get; set; }

        /// <summary>
        /// MainSidebarMode is a plain keyword string.
        /// </summary>
        [NGObjectMappedProperty("mainsidebarmode", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string MainSidebarMode { get; set; }

        [NGObjectMappedProperty("mainmargin", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string MainMargin { get; set; }
        #endregion

        #region Content Container Properties

        [NGObjectMappedProperty("contentcontainerpanorama", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool ContentContainerPanorama { get; set; }

        /// <summary>
        /// The content container background carries the Background dependency.
        /// </summary>
        [NGObjectMappedProperty("contentcontainerbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string ContentContainerBackground { get; set; }

        [NGObjectMappedProperty("contentcontainermargin", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string ContentContainerMargin { get; set; }
        #endregion

        #region Left Properties

        /// <summary>
        /// The left background carries the Background dependency.
        /// </summary>
        [NGObjectMappedProperty("leftbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string LeftBackground { get; set; }

        [NGObjectMappedProperty("leftpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string LeftPadding { get; set; }

        [NGObjectMappedProperty("leftvisible", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool LeftVisible { get; set; }

        [NGObjectMappedProperty("leftsticky", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool LeftSticky { get; set; }
        #endregion

        #region Content Properties

        /// <summary>
        /// The content background carries the Background dependency.
        /// </summary>
        [NGObjectMappedProperty("contentbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string ContentBackground { get; set; }

        [NGObjectMappedProperty("contentpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string ContentPadding { get; set; }
        #endregion

        #region Right Properties

        /// <summary>
        /// The right background carries the Background dependency.
        /// </summary>
        [NGObjectMappedProperty("rightbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string RightBackground { get; set; }

        [NGObjectMappedProperty("rightpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string RightPadding { get; set; }

        [NGObjectMappedProperty("rightvisible", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool RightVisible { get; set; }

        [NGObjectMappedProperty("rightsticky", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool RightSticky { get; set; }
        #endregion

        #region Footer Properties

        /// <summary>
        /// The footer background and fill carry the Background dependency.
        /// </summary>
        [NGObjectMappedProperty("footerbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string FooterBackground { get; set; }

        [NGObjectMappedProperty("footerpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string FooterPadding { get; set; }

        [NGObjectMappedProperty("footervisible", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool FooterVisible { get; set; }

        [NGObjectMappedProperty("footerpanorama", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool FooterPanorama { get; set; }

        [NGObjectMappedProperty("footerfill", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string FooterFill { get; set; }

        [NGObjectMappedProperty("footermargin", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string FooterMargin { get; set; }
        #endregion

        #region Common Bottom Properties
        /// <summary>
        /// The bottom background and fill carry the Background dependency.
        /// </summary>
        [NGObjectMappedProperty("commonbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string CommonBackground { get; set; }

        [NGObjectMappedProperty("commonpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string CommonPadding { get; set; }

        [NGObjectMappedProperty("commonvisible", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool CommonVisible { get; set; }

        [NGObjectMappedProperty("commonpanorama", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool CommonPanorama { get; set; }

        [NGObjectMappedProperty("commonfill", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string CommonFill { get; set; }

        [NGObjectMappedProperty("commonmargin", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string CommonMargin { get; set; }

        [NGObjectMappedProperty("commonshowpages", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool CommonShowPages { get; set; }

        [NGObjectMappedProperty("commonshowfolders", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool CommonShowFolders { get; set; }

        [NGObjectMappedProperty("commonshowcontact", NGProperty.PropertyTypes.TypeBool, Domain = DomainLayoutFlexR)]
        public bool CommonShowContact { get; set; }

        /// <summary>
        /// CommonFolders, CommonPages and CommonText carry the Font dependency.
        /// </summary>
        [NGObjectMappedProperty("commonfolders", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Font)]
        public string CommonFolders { get; set; }

        [NGObjectMappedProperty("commonpages", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Font)]
        public string CommonPages { get; set; }

        /// <summary>
        /// CommonPagesHover, CommonLink and CommonHover carry the FontStyle dependency, so each
        /// holds four fields.
        /// </summary>
        [NGObjectMappedProperty("commonpageshover", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.FontStyle)]
        public string CommonPagesHover { get; set; }

        [NGObjectMappedProperty("commontext", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Font)]
        public string CommonText { get; set; }

        /// <summary>
        /// The only option here with the CustomFooter dependency. It is Text, not Html like
        /// CommonHtml, and is also Localized.
        /// </summary>
        [NGObjectMappedProperty("commoncustomfooter", NGProperty.PropertyTypes.TypeText, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.CustomFooter, Localized = true)]
        public string CommonCustomFooter { get; set; }

        [NGObjectMappedProperty("commonlink", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.FontStyle)]
        public string CommonLink { get; set; }

        [NGObjectMappedProperty("commonhover", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.FontStyle)]
        public string CommonHover { get; set; }

        /// <summary>
        /// CommonHtml is TypeFullText and Localized, like AlertHtml.
        /// </summary>
        [NGObjectMappedProperty("commonhtml", NGProperty.PropertyTypes.TypeFullText, Domain = DomainLayoutFlexR, Localized = true)]
        public string CommonHtml { get; set; }

        /// <summary>
        /// The two bottom alignments are plain strings with no style dependency.
        /// </summary>
        [NGObjectMappedProperty("commonpagesalignment", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string CommonPagesAlignment { get; set; }

        [NGObjectMappedProperty("commoncontactalignment", NGProperty.PropertyTypes.TypeString, Domain = DomainLayoutFlexR)]
        public string CommonContactAlignment { get; set; }
        #endregion
        #endregion
    }
}
