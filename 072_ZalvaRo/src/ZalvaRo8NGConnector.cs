/*
 * Holds settings objects for tab styling and typography, plus two controllers that load plugin
 * assemblies by reflection and return plugin instances by key. Each settings property that carries
 * an NGObjectMappedProperty attribute is exposed under a lowercase key inside a domain constant.
 * Where the working value is a WPF Color or an enum, a string wrapper property converts in both
 * directions, so the mapped value stays a string. Constructors give every mapped value a default,
 * so a freshly built object, including the target created in Clone, starts fully populated. The
 * eyecatcher controller loads eagerly: LoadPlugins must run before its indexer can return anything
 * but the shared placeholder, while the generic-settings controller loads lazily on the first
 * indexer access per UID and caches whatever it got, including null.
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace ZalvaRo
{
    // Klasse zum Einstellungsobjekt
    [NGObjectMapped("NGSettingsTabs")]
    public class NGSettingsTabs : NGSetting
    {
        
        // Unterdomain
        public const string DomainTabs = "tabs"; 

        // Colors
        public System.Windows.Media.Color ColorBorder { get; set; }
        /// <summary>
        /// These raw Color properties carry no mapping attribute. Their values reach the mapped
        /// keys only through the ColorValue string properties further down, which read and write
        /// them.
        /// </summary>
        public System.Windows.Media.Color ColorBorderActive { get; set; }
        public System.Windows.Media.Color ColorBorderHover { get; set; }
        public System.Windows.Media.Color ColorText { get; set; }
        public System.Windows.Media.Color ColorBackground { get; set; }
        public System.Windows.Media.Color ColorBackgroundHover { get; set; }
        public System.Windows.Media.Color ColorBackgroundActive { get; set; }
        public System.Windows.Media.Color ColorTextHover { get; set; }
        public System.Windows.Media.Color ColorTextActive { get; set; }

        /// <summary>
        /// Mapped as a string under the key colorvalueborder in the tabs domain with the Color
        /// style dependency, while the value itself lives in ColorBorder; the eight wrappers below
        /// follow the same pattern, one per Color property.
        /// </summary>
        [NGObjectMappedProperty("colorvalueborder", NGProperty.PropertyTypes.TypeString, Domain = DomainTabs, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string ColorValueBorder
        {
            // Reading converts the stored Color through NGColor on every get, so no separate
            // string state exists and the returned text is whatever format ConvertRGBToWebColor
            // produces.
            get { return NGColor.ConvertRGBToWebColor(this.ColorBorder); }
            // Writing parses the string and passes SteelBlue as the second argument to
            // ConvertWebColorToRGB; this differs from the constructor's starting value of RGB
            // 235,235,235, so the two are not interchangeable.
            set { this.ColorBorder = NGColor.ConvertWebColorToRGB(value, System.Windows.Media.Colors.SteelBlue); }
        }
        [NGObjectMappedProperty("colorvalueborderactive", NGProperty.PropertyTypes.TypeString, Domain = DomainTabs, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string ColorValueBorderActive
        {
            get { return NGColor.ConvertRGBToWebColor(this.ColorBorderActive); }
            // Same conversion with Transparent as the second argument; every hover and active
            // setter for border, background and text uses Transparent here.
            set { this.ColorBorderActive = NGColor.ConvertWebColorToRGB(value, System.Windows.Media.Colors.Transparent); }
        }
        [NGObjectMappedProperty("colorvalueborderhover", NGProperty.PropertyTypes.TypeString, Domain = DomainTabs, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string ColorValueBorderHover
        {
            get { return NGColor.ConvertRGBToWebColor(this.ColorBorderHover); }
            set { this.ColorBorderHover = NGColor.ConvertWebColorToRGB(value, System.Windows.Media.Colors.Transparent); }
        }
        [NGObjectMappedProperty("colorvaluetext", NGProperty.PropertyTypes.TypeString, Domain = DomainTabs, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string ColorValueText
        {
            get { return NGColor.ConvertRGBToWebColor(this.ColorText); }
            // ColorText passes White as the second argument, while the constructor starts it at
            // black (0,0,0).
            set { this.ColorText = NGColor.ConvertWebColorToRGB(value, System.Windows.Media.Colors.White); }
        }
        [NGObjectMappedProperty("colorvaluebackground", NGProperty.PropertyTypes.TypeString, Domain = DomainTabs, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string ColorValueBackground
        {
            get { return NGColor.ConvertRGBToWebColor(this.ColorBackground); }
            // ColorBackground passes LightSteelBlue as the second argument, while the constructor
            // starts it at white (255,255,255).
            set { this.ColorBackground = NGColor.ConvertWebColorToRGB(value, System.Windows.Media.Colors.LightSteelBlue); }
        }
        [NGObjectMappedProperty("colorvaluebackgroundhover", NGProperty.PropertyTypes.TypeString, Domain = DomainTabs, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string ColorValueBackgroundHover
        {
            get { return NGColor.ConvertRGBToWebColor(this.ColorBackgroundHover); }
            set { this.ColorBackgroundHover = NGColor.ConvertWebColorToRGB(value, System.Windows.Media.Colors.Transparent); }
        }
        [NGObjectMappedProperty("colorvaluebackgroundactive", NGProperty.PropertyTypes.TypeString, Domain = DomainTabs, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string ColorValueBackgroundActive
        {
            get { return NGColor.ConvertRGBToWebColor(this.ColorBackgroundActive); }
            set { this.ColorBackgroundActive = NGColor.ConvertWebColorToRGB(value, System.Windows.Media.Colors.Transparent); }
        }
        [NGObjectMappedProperty("colorvaluetexthover", NGProperty.PropertyTypes.TypeString, Domain = DomainTabs, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string ColorValueTextHover
        {
            get { return NGColor.ConvertRGBToWebColor(this.ColorTextHover); }
            set { this.ColorTextHover = NGColor.ConvertWebColorToRGB(value, System.Windows.Media.Colors.Transparent); }
        }
        [NGObjectMappedProperty("colorvaluetextactive", NGProperty.PropertyTypes.TypeString, Domain = DomainTabs, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string ColorValueTextActive
        {
            get { return NGColor.ConvertRGBToWebColor(this.ColorTextActive); }
            // Last of the color wrappers; adding a new tab color means adding both a raw Color
            // property and a mapped string wrapper like these, or the new color is never mapped.
            set { this.ColorTextActive = NGColor.ConvertWebColorToRGB(value, System.Windows.Media.Colors.Transparent); }
        }

        // Rounded corners
        [NGObjectMappedProperty("roundedcorners", NGProperty.PropertyTypes.TypeInt, Domain = DomainTabs)]
        public int RoundedCorners { get; set; }

        // Format
        [NGObjectMappedProperty("tabborder", NGProperty.PropertyTypes.TypeBool, Domain = DomainTabs)]
        public bool TabBorder { get; set; }


        // Abstände
        [NGObjectMappedProperty("paddingvertical", NGProperty.PropertyTypes.TypeInt, Domain = DomainTabs)]
        public int PaddingVertical { get; set; }
        /// <summary>
        /// PaddingVertical and PaddingHorizontal are separate int keys; the constructor sets 10 and
        /// 20, so horizontal padding starts at twice the vertical.
        /// </summary>
        [NGObjectMappedProperty("paddinghorizontal", NGProperty.PropertyTypes.TypeInt, Domain = DomainTabs)]
        public int PaddingHorizontal { get; set; }
        /// <summary>
        /// MarginBottom starts at 20; like the paddings it is a plain int with no range check here,
        /// so any int, negative included, is stored unchanged.
        /// </summary>
        [NGObjectMappedProperty("marginbottom", NGProperty.PropertyTypes.TypeInt, Domain = DomainTabs)]
        public int MarginBottom { get; set; }

        // --------- Basis-Funktionen
        public override NGObjectMapped Clone()
        {
            // The target is created through the parameterless constructor, so it starts with every
            // default below, including Id 'Tabs', before CloneTo is applied to it.
            NGSettingsTabs returnProperty = new NGSettingsTabs();
            // This override supplies the concrete NGSettingsTabs instance, so the returned copy
            // has this type rather than a base type.
            CloneTo(returnProperty);
            // Returned as NGObjectMapped, so callers that need the tab properties must cast the
            // result back to NGSettingsTabs.
            return returnProperty;
        }


        /// <summary>
        /// Sets every color, size and flag to its starting value; the colors assigned here go
        /// straight to the Color properties and bypass the ColorValue setters and their
        /// second-argument colors.
        /// </summary>
        public NGSettingsTabs()
        {
            // Konstruktor
            ColorBorder = System.Windows.Media.Color.FromRgb(235, 235, 235);
            // The colors that start Transparent here are exactly those whose string setters also
            // pass Transparent, namely the hover and active variants of border, background and
            // text except ColorBackgroundHover and ColorBackgroundActive.
            ColorBorderActive = System.Windows.Media.Colors.Transparent;
            ColorBorderHover = System.Windows.Media.Colors.Transparent;
            ColorText = System.Windows.Media.Color.FromRgb(0, 0, 0);
            ColorBackground = System.Windows.Media.Color.FromRgb(255, 255, 255);
            // ColorBackgroundHover and ColorBackgroundActive start as opaque RGB values,
            // 252,252,252 and 235,235,235, although their string setters pass Transparent.
            ColorBackgroundHover = System.Windows.Media.Color.FromRgb(252, 252, 252);
            ColorBackgroundActive = System.Windows.Media.Color.FromRgb(235, 235, 235);
            ColorTextHover = System.Windows.Media.Colors.Transparent;
            ColorTextActive = System.Windows.Media.Colors.Transparent;
            RoundedCorners = 0;
            TabBorder = true;
            PaddingHorizontal = 20;
            PaddingVertical = 10;
            MarginBottom = 20;
            // Id is 'Tabs' with a capital T, while DomainTabs is lowercase 'tabs'; they are
            // separate strings, so case-sensitive comparisons treat them as different.
            Id = "Tabs";
        }

    }    

    // Klasse zum Einstellungsobjekt
    [NGObjectMapped("NGPluginTypographySettings")]
    public class NGPluginTypographySettings : NGSetting
    {

        // Unterdomain
        public const string DomainTypography = "typography";

        /// <summary>
        /// Assigns a default to every mapped property of this class, so none starts null; the
        /// literals also show how each kind of value is encoded as text.
        /// </summary>
        public NGPluginTypographySettings()
        {
            // Standard
            DefaultFont = "Open Sans,16,false,false,false,000000";
            // Margins are space-separated number pairs such as '10 10'; Headline1 alone starts at
            // '0 0'.
            DefaultMargin = "10 10";
            // Line heights are plain ints, and the default and all six headline levels start at
            // 160.
            DefaultLineHeight = 160;
            // Selection
            SelectionForeground = "";
            // Both selection colors start as empty strings rather than the hex values used for
            // most colors in this constructor.
            SelectionBackground = "";
            //@ Titel 1
            Headline1Font = "Open Sans,36,false,false,false,5a5a5a";
            Headline1Margin = "0 0";
            Headline1LineHeight = 160;
            // Headline1Alignment and Headline2Alignment are the only alignment settings, and
            // headlines 3 to 6 have none; Left is also the enum's zero value, so this matches what
            // an unassigned field would hold.
            Headline1Alignment = Alignments.Left;
            //@ Titel 2
            Headline2Font = "Open Sans,20,false,false,true,5a5a5a";
            Headline2Margin = "10 10";
            Headline2LineHeight = 160;
            Headline2Alignment = Alignments.Left;
            //@ Titel 3
            Headline3Font = "Open Sans,16,true,false,true,5a5a5a";
            Headline3Margin = "10 10";
            Headline3LineHeight = 160;
            //@ Titel 4
            Headline4Font = "Open Sans,16,false,false,true,000000";
            Headline4Margin = "10 10";
            Headline4LineHeight = 160;
            //@ Titel 5
            Headline5Font = "Open Sans,16,false,true,false,000000";
            Headline5Margin = "10 10";
            Headline5LineHeight = 160;
            //@ Titel 6
            Headline6Font = "Open Sans,16,false,false,false,000000";
            Headline6Margin = "10 10";
            Headline6LineHeight = 160;
            //@ Link
            LinkFontStyle = "true,false,false,395e8a";
            // Link font styles drop family and size and keep four fields, three flags plus a hex
            // color. Normal and hover share the same style string, and only the separate underline
            // bools differ, with only hover starting underlined.
            LinkUnderline = false;
            LinkHoverFontStyle = "true,false,false,395e8a";
            LinkHoverUnderline = true;
            //@ Preview
            LinkPreviewBackground = "464646";
            // Link preview values are split by kind: foreground and background are bare hex
            // colors, and the corner radius is a number kept as a string.
            LinkPreviewForeground = "ffffff";
            LinkPreviewRoundedCorners = "10";
            // Shadows are four space-separated tokens, three numbers followed by a text token, and
            // the same literal '3 3 0 SE' is the default for link preview, field and submit
            // shadows.
            LinkPreviewShadow = "3 3 0 SE";
            //@ Eingabefeld
            FieldFont = "Open Sans,16,false,false,false,000000";
            // Border colors are bare hex values, and border widths are numbers stored as strings.
            FieldBorderColor = "c3c3c3";
            FieldBorderWidth = "1";
            // Background values add a leading kind word before the hex color, as in 'solid
            // ffffff'; every Background-dependency property here uses this two-part form except
            // FieldFocusBackground.
            FieldBackground = "solid ffffff";
            // Paddings hold four space-separated numbers, 6 12 6 12 for fields and both cell kinds
            // and 10 20 10 20 for the submit button.
            FieldPadding = "6 12 6 12";
            FieldRoundedCorners = "0";
            FieldShadow = "3 3 0 SE";
            // The three focus values hold a single asterisk instead of a color, background or
            // shadow string, so code reading them must accept this token alongside the normal
            // formats.
            FieldFocusBorderColor = "*";
            FieldFocusBackground = "*";
            FieldFocusShadow = "*";
            //@ Eingabe Feldbeschreibung
            FieldCaptionFont = "Open Sans,16,false,false,false,5a5a5a";
            // The caption error color is a bare hex value with no kind word, like the other
            // Color-dependency values.
            FieldCaptionErrorColor = "c0312d";
            //@ Submit-Button
            SubmitFont = "Open Sans,14,false,false,true,ffffff";
            // The submit border width starts at '0' while the field and cell borders start at '1'.
            SubmitBorderColor = "444444";
            SubmitBorderWidth = "0";
            SubmitBackground = "solid 444444";
            SubmitPadding = "10 20 10 20";
            SubmitRoundedCorners = "0";
            SubmitShadow = "3 3 0 SE";
            // The submit hover style uses the four-field font-style form rather than the six-field
            // font form, so it can change flags and color but not family or size.
            SubmitHoverFontStyle = "false,false,true,ffffff";
            SubmitHoverBorderColor = "000000";
            SubmitHoverBackground = "solid 000000";
            //@ Tabellenzellen
            CellFont = "Open Sans,16,false,false,false,464646";
            CellBorderColor = "c3c3c3";
            CellBorderWidth = "1";
            CellBackground = "solid ffffff";
            // CellAltBackground starts at solid f0f0f0, against the solid ffffff of
            // CellBackground.
            CellAltBackground = "solid f0f0f0";
            CellPadding = "6 12 6 12";

            //@ Tabellen-Kopfzellen
            CellHeaderFont = "Open Sans,16,true,false,false,464646";
            // Header cells repeat the cell border color, width and padding, and differ in
            // background (solid ebebeb) and in having the first font flag set.
            CellHeaderBorderColor = "c3c3c3";
            CellHeaderBorderWidth = "1";
            CellHeaderBackground = "solid ebebeb";
            CellHeaderPadding = "6 12 6 12";

            // Unlike the tabs object, whose Id is a separate capitalised literal, this Id reuses
            // DomainTypography, so the Id and the domain are the same string 'typography'.
            Id = NGPluginTypographySettings.DomainTypography;
        }

        // Standard
        //@ Schriftart
        [NGObjectMappedProperty("defaultfont", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Font)]
        public string DefaultFont { get; set; }
        //@ Außenabstand
        [NGObjectMappedProperty("defaultmargin",NGProperty.PropertyTypes.TypeString, Domain = DomainTypography)]
        public string DefaultMargin { get; set; }
        //@ Zeilenabstand
        [NGObjectMappedProperty("defaultlineheight", NGProperty.PropertyTypes.TypeInt, Domain = DomainTypography)]
        public int DefaultLineHeight { get; set; }

        // Selection
        //@ Markierte Vordergrundfarbe
        [NGObjectMappedProperty("selectionforeground", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string SelectionForeground { get; set; }
        //@ Markierte Hintergrundfarbe
        [NGObjectMappedProperty("selectionbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string SelectionBackground { get; set; }

        //@ Titel 1
        //@ Schriftart
        [NGObjectMappedProperty("headline1font", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Font)]
        public string Headline1Font { get; set; }
        //@ Außenabstand
        [NGObjectMappedProperty("headline1margin", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography)]
        public string Headline1Margin { get; set; }
        //@ Zeilenabstand
        [NGObjectMappedProperty("headline1lineheight", NGProperty.PropertyTypes.TypeInt, Domain = DomainTypography)]
        public int Headline1LineHeight { get; set; }

        //@ Ausrichtung
        public Alignments Headline1Alignment { get; set; }
        /// <summary>
        /// Only this string wrapper is mapped; Headline1Alignment itself carries no attribute, so
        /// the stored value always passes through NG.EnumToString and NG.StringToEnum.
        /// </summary>
        [NGObjectMappedProperty("headline1alignment", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography)]
        public string Headline1AlignmentVerbose
        {
            // Computed from the enum on each read, so no separate string state exists.
            get { return NG.EnumToString(Headline1Alignment); }
            // Left is passed as the second argument to StringToEnum, the same value the
            // constructor assigns.
            set { Headline1Alignment = NG.StringToEnum(value, Alignments.Left); }
        }

        //@ Titel 2
        //@ Schriftart
        [NGObjectMappedProperty("headline2font", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Font)]
        public string Headline2Font { get; set; }
        //@ Außenabstand
        [NGObjectMappedProperty("headline2margin", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography)]
        public string Headline2Margin { get; set; }
        //@ Zeilenabstand
        [NGObjectMappedProperty("headline2lineheight", NGProperty.PropertyTypes.TypeInt, Domain = DomainTypography)]
        public int Headline2LineHeight { get; set; }
        //@ Ausrichtung
        public Alignments Headline2Alignment { get; set; }
        /// <summary>
        /// Same wrapper pattern as Headline1AlignmentVerbose for the second headline level, again
        /// passing Left to StringToEnum.
        /// </summary>
        [NGObjectMappedProperty("headline2alignment", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography)]
        public string Headline2AlignmentVerbose
        {
            get { return NG.EnumToString(Headline2Alignment); }
            set { Headline2Alignment = NG.StringToEnum(value, Alignments.Left); }
        }

        //@ Titel 3
        //@ Schriftart
        [NGObjectMappedProperty("headline3font", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Font)]
        public string Headline3Font { get; set; }
        //@ Außenabstand
        [NGObjectMappedProperty("headline3margin", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography)]
        public string Headline3Margin { get; set; }
        //@ Zeilenabstand
        [NGObjectMappedProperty("headline3lineheight", NGProperty.PropertyTypes.TypeInt, Domain = DomainTypography)]
        public int Headline3LineHeight { get; set; }

        //@ Titel 4
        //@ Schriftart
        [NGObjectMappedProperty("headline4font", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Font)]
        public string Headline4Font { get; set; }
        //@ Außenabstand
        [NGObjectMappedProperty("headline4margin", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography)]
        public string Headline4Margin { get; set; }
        //@ Zeilenabstand
        [NGObjectMappedProperty("headline4lineheight", NGProperty.PropertyTypes.TypeInt, Domain = DomainTypography)]
        public int Headline4LineHeight { get; set; }

        //@ Titel 5
        //@ Schriftart
        [NGObjectMappedProperty("headline5font", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Font)]
        public string Headline5Font { get; set; }
        //@ Außenabstand
        [NGObjectMappedProperty("headline5margin", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography)]
        public string Headline5Margin { get; set; }
        //@ Zeilenabstand
        [NGObjectMappedProperty("headline5lineheight", NGProperty.PropertyTypes.TypeInt, Domain = DomainTypography)]
        public int Headline5LineHeight { get; set; }

        //@ Titel 6
        //@ Schriftart
        [NGObjectMappedProperty("headline6font", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Font)]
        public string Headline6Font { get; set; }
        //@ Außenabstand
        [NGObjectMappedProperty("headline6margin", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography)]
        public string Headline6Margin { get; set; }
        //@ Zeilenabstand
        [NGObjectMappedProperty("headline6lineheight", NGProperty.PropertyTypes.TypeInt, Domain = DomainTypography)]
        public int Headline6LineHeight { get; set; }

        //@ Link
        //@ Schriftstil
        [NGObjectMappedProperty("linkfontstyle", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.FontStyle)]
        public string LinkFontStyle { get; set; }
        //@ Unterstreichung
        [NGObjectMappedProperty("linkunderline",NGProperty.PropertyTypes.TypeBool, Domain = DomainTypography)]
        public bool LinkUnderline { get; set; }
        //@ Mouseover: Schriftstil
        [NGObjectMappedProperty("linkhoverfontstyle", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.FontStyle)]
        public string LinkHoverFontStyle { get; set; }
        //@ Mouseover: Unterstreichung
        [NGObjectMappedProperty("linkhoverunderline", NGProperty.PropertyTypes.TypeBool, Domain = DomainTypography)]
        public bool LinkHoverUnderline { get; set; }

        //@ Linkvorschau
        //@ Vordergrundfarbe
        [NGObjectMappedProperty("linkpreviewforeground", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string LinkPreviewForeground { get; set; }
        //@ Hintergrundfarbe
        [NGObjectMappedProperty("linkpreviewbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string LinkPreviewBackground { get; set; }
        //@ Rundungen
        [NGObjectMappedProperty("linkpreviewroundedcorners", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography)]
        public string LinkPreviewRoundedCorners { get; set; }
        //@ Schatten
        [NGObjectMappedProperty("linkpreviewshadow", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography)]
        public string LinkPreviewShadow { get; set; }

        //@ Eingabefeld
        //@ Schriftart
        [NGObjectMappedProperty("fieldfont", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Font)]
        public string FieldFont { get; set; }
        //@ Rahmenfarbe
        [NGObjectMappedProperty("fieldbordercolor", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string FieldBorderColor { get; set; }
        //@ Rahmenstärke
        [NGObjectMappedProperty("fieldborderwidth", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography)]
        public string FieldBorderWidth { get; set; }
        //@ Hintergrund
        [NGObjectMappedProperty("fieldbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string FieldBackground { get; set; }
        //@ Abstände
        [NGObjectMappedProperty("fieldpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography)]
        public string FieldPadding { get; set; }
        //@ Rundungen
        [NGObjectMappedProperty("fieldroundedcorners", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography)]
        public string FieldRoundedCorners { get; set; }
        //@ Schatten
        [NGObjectMappedProperty("fieldshadow", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography)]
        public string FieldShadow { get; set; }
        //@ Fokus: Rahmenfarbe
        [NGObjectMappedProperty("fieldfocusbordercolor", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string FieldFocusBorderColor { get; set; }
        //@ Fokus: Hintergrund
        [NGObjectMappedProperty("fieldfocusbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string FieldFocusBackground { get; set; }
        //@ Fokus: Schatten
        [NGObjectMappedProperty("fieldfocusshadow", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography)]
        public string FieldFocusShadow { get; set; }

        //@ Eingabe Feldbeschreibung
        //@ Schriftart
        [NGObjectMappedProperty("fieldcaptionfont", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Font)]
        public string FieldCaptionFont { get; set; }
        //@ Farbe bei Fehler
        [NGObjectMappedProperty("fieldcaptionerrorcolor", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string FieldCaptionErrorColor { get; set; }

        //@ Submit-Button
        //@ Schriftart im normalen Zustand
        [NGObjectMappedProperty("submitfont", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Font)]
        public string SubmitFont { get; set; }
        //@ Rahmenfarbe
        [NGObjectMappedProperty("submitbordercolor", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string SubmitBorderColor { get; set; }
        //@ Rahmenstärke
        [NGObjectMappedProperty("submitborderwidth", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography)]
        public string SubmitBorderWidth { get; set; }
        //@ Hintergrund
        [NGObjectMappedProperty("submitbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string SubmitBackground { get; set; }
        //@ Abstände
        [NGObjectMappedProperty("submitpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography)]
        public string SubmitPadding { get; set; }
        //@ Rundungen
        [NGObjectMappedProperty("submitroundedcorners", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography)]
        public string SubmitRoundedCorners { get; set; }
        //@ Schatten
        [NGObjectMappedProperty("submitshadow", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography)]
        public string SubmitShadow { get; set; }
        //@ Mouseover: Schriftstil
        [NGObjectMappedProperty("submithoverfontstyle", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.FontStyle)]
        public string SubmitHoverFontStyle { get; set; }
        //@ Mouseover: Rahmenfarbe
        [NGObjectMappedProperty("submithoverbordercolor", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string SubmitHoverBorderColor { get; set; }
        //@ Mouseover: Hintergrund
        [NGObjectMappedProperty("submithoverbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string SubmitHoverBackground { get; set; }

        //@ Tabellenzellen
        //@ Schriftart
        [NGObjectMappedProperty("cellfont", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Font)]
        public string CellFont { get; set; }
        //@ Rahmenfarbe
        [NGObjectMappedProperty("cellbordercolor", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string CellBorderColor { get; set; }
        //@ Rahmenstärke
        [NGObjectMappedProperty("cellborderwidth", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography)]
        public string CellBorderWidth { get; set; }
        //@ Hintergrund
        [NGObjectMappedProperty("cellbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string CellBackground { get; set; }
        //@ Abwechselnder Hintergrund
        [NGObjectMappedProperty("cellaltbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string CellAltBackground { get; set; }
        //@ Abstände
        [NGObjectMappedProperty("cellpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography)]
        public string CellPadding { get; set; }

        //@ Tabellen-Kopfzellen
        //@ Schriftart
        [NGObjectMappedProperty("cellheaderfont", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Font)]
        public string CellHeaderFont { get; set; }
        //@ Rahmenfarbe
        [NGObjectMappedProperty("cellheaderbordercolor", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Color)]
        public string CellHeaderBorderColor { get; set; }
        //@ Rahmenstärke
        [NGObjectMappedProperty("cellheaderborderwidth", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography)]
        public string CellHeaderBorderWidth { get; set; }
        //@ Hintergrund
        [NGObjectMappedProperty("cellheaderbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography, StyleDependency = NGObjectMappedPropertyAttribute.PropertyStyleDependency.Background)]
        public string CellHeaderBackground { get; set; }
        //@ Abstände
        [NGObjectMappedProperty("cellheaderpadding", NGProperty.PropertyTypes.TypeString, Domain = DomainTypography)]
        public string CellHeaderPadding { get; set; }


        // Aufzählungstypen
        public enum Alignments
        {
            /// <summary>
            /// Declaration order gives Left the underlying value 0, which is also what an
            /// unassigned Alignments field holds; Center, Right and Justify follow as 1, 2 and 3.
            /// </summary>
            Left,
            Center,
            Right,
            Justify
        }

    }

    /// <summary>
    /// Klasse zum Control für die Eyecatcher-Plugins
    /// </summary>
    public class NGPluginEyecatcherController
    {
        /// <summary>Sitzung</summary>
        private NGSession session;
        /// <summary>Datenobjekt für nicht installierte Plugins</summary>
        private NGPluginEyecatcherUnknown pluginUnknown;

        /// <summary>
        /// Datenobjekt für nicht installierte Plugins
        /// </summary>
        public NGPluginEyecatcherUnknown PluginUnknown
        {
            // Returns the single placeholder created in the constructor, the same instance the
            // indexer hands out for every unknown key.
            get { return this.pluginUnknown; }
        }

        /// <summary>Angemeldete Plugins</summary>
        protected Dictionary<string, IPluginEyecatcher> loadedPlugins = new Dictionary<string, IPluginEyecatcher>();

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="session">Aktuelle Sitzung</param>
        public NGPluginEyecatcherController(NGSession session)
        {
            this.session = session;
            // The placeholder is built once per controller and given the session before any plugin
            // is loaded, so lookups still return an object even if LoadPlugins is never called.
            this.pluginUnknown = new NGPluginEyecatcherUnknown();
            this.pluginUnknown.Session = session;
        }

        /// <summary>
        /// Entsprechendes Plugin zurückgeben
        /// </summary>
        /// <param name="key">Name des Plugins</param>
        public IPluginEyecatcher this[string key]
        {
            get
            {
                // Falls back to the placeholder instead of returning null or throwing, so an
                // unregistered key yields an object whose Name is 'unknown'; a null key still
                // throws ArgumentNullException from ContainsKey.
                if (this.loadedPlugins.ContainsKey(key))
                {
                    // Keys are matched by the dictionary's default string comparer, which is
                    // case-sensitive, so 'Foo' and 'foo' are different plugins.
                    return this.loadedPlugins[key];
                }
                else
                {
                    return this.pluginUnknown;
                }
            }
        }

        /// <summary>
        /// Angeladene Plugins
        /// </summary>
        public Dictionary<string, IPluginEyecatcher> LoadedPlugins
        {
            // Exposes the live dictionary rather than a copy, so callers that add or remove
            // entries change what the indexer finds.
            get { return this.loadedPlugins; }
        }

        /// <summary>
        /// Einen Plugin-Ordner scannen
        /// </summary>
        /// <param name="folder">Ordnername</param>
        public void LoadPlugins(string folder)
        {
            // Plugins are expected one folder below folder\NGPluginEyecatcher, for example
            // folder\NGPluginEyecatcher\X\NGPluginX.dll. If NGPluginEyecatcher does not exist, the
            // method returns with the plugin set unchanged and no error.
            string pluginfolderNG = Path.Combine(folder, "NGPluginEyecatcher");
            // Existiert überhaupt ein Unterordner eines Plugin?
            if (Directory.Exists(pluginfolderNG))
            {
                // GetDirectories and GetFiles are called without a search option, so only the
                // immediate subfolders and the DLLs directly inside each one are visited, and
                // deeper files are ignored.
                foreach (string dirPlugin in Directory.GetDirectories(pluginfolderNG))
                {
                    // Only file names starting with 'NGPlugin' are loaded, checked
                    // case-sensitively by StartsWith, so DLLs with other names in the same folder
                    // are skipped.
                    foreach (string filePlugin in Directory.GetFiles(dirPlugin, "*.dll"))
                    {
                        // Dateiname überprüfen
                        if (Path.GetFileName(filePlugin).StartsWith("NGPlugin"))
                        {
                            // Plugin gefunden - installieren
                            this.LoadPlugin(filePlugin);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Ein Plugin laden und initialisieren
        /// </summary>
        /// <param name="pluginDLL">Pfad des Plugins</param>
        private void LoadPlugin(string pluginDLL)
        {
            // Kompatibilität überprüfen
            if (NG.IsCompatibleAssembly(pluginDLL))
            {
                // Loading runs only after NG.IsCompatibleAssembly accepts the path, and a rejected
                // file is skipped without notice. LoadFile, GetTypes and CreateInstance are not
                // wrapped in try/catch, so their exceptions propagate out through LoadPlugins and
                // end the scan of the remaining files.
                var DLL = Assembly.LoadFile(pluginDLL);
                foreach (Type type in DLL.GetTypes())
                {
                    // Every type whose interface list contains IPluginEyecatcher is instantiated
                    // through its parameterless constructor, so one DLL can register several
                    // plugins. Registration uses Dictionary.Add keyed by the plugin's Name, so a
                    // plugin reporting an existing name throws ArgumentException. Unlike the
                    // placeholder, these instances are not given the session here.
                    if (type.GetInterfaces().Contains(typeof(IPluginEyecatcher)))
                    {
                        // Instanz des Plugins erzeugen
                        var newPlugin = (IPluginEyecatcher)Activator.CreateInstance(type);
                        // Plugin anmelden
                        this.loadedPlugins.Add(newPlugin.Name, newPlugin);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Klasse für nicht unterstützte Plugins
    /// </summary>
    public class NGPluginEyecatcherUnknown : IPluginEyecatcher
    {

        /// <summary>Beschriftung zur Anzeige</summary>
        public string Caption
        {
            // Constant display text; every unresolved plugin shows this same caption because one
            // shared instance serves all unknown keys.
            get { return "(Unbekannt)"; }
        }

        /// <summary>UID des Plugins</summary>
        public string Name
        {
            // Returns 'unknown', yet the placeholder is never added to the controller's
            // dictionary, so this name reaches it only through the indexer's fallback unless a
            // loaded plugin claims the same name.
            get { return "unknown"; }
        }

        /// <summary>Aktuelle Sitzung</summary>
        public NGSession Session { get; set; }

        /// <summary>
        /// Editorkonsole erstellen
        /// </summary>
        public FrameworkElement CreateEditControl()
        {
            // A new TextBlock is built on each call because a WPF element can have only one
            // parent, so a shared control could not sit in two editors at once; the grey italic
            // text tells the user the plugin is not installed on this PC.
            return new TextBlock()
            {
                Text = "Dieses Plugin ist nicht auf Ihrem PC installiert.",
                Margin = new Thickness(6),
                FontStyle = FontStyles.Italic,
                Foreground = Brushes.Gray
            };
        }

        /// <summary>
        /// Feldwerte kompatibel zur Auswertung in Abhängigkeiten überführen
        /// </summary>
        /// <param name="value">Aktueller Wert des Plugin-Feldes</param>
        /// <param name="module">Modulname</param>
        /// <param name="prefix">Präfix</param>
        /// <param name="list">Liste der Abhängigkeiten</param>
        public void ExtractDependencies(string value, string module, string prefix, List<NGDependency> list)
        {
        }

        /// <summary>
        /// Abhängigkeiten im Plugin-Feld anwenden
        /// </summary>
        /// <param name="propertyId">ID der Eigenschaft</param>
        /// <param name="dependencyProperty">Standardparameter</param>
        /// <param name="oldValue">Alter Wert</param>
        /// <param name="newValue">Aktueller Wert des Standardfeldes</param>
        /// <returns>Aktualisierter Wert des Plugin-Feldes</returns>
        public string ApplyDependency(string propertyId, string dependencyProperty, string oldValue, string newValue)
        {
            // Returns null instead of an updated value, and ExtractDependencies adds nothing to
            // its list, so the placeholder takes no part in dependency handling.
            return null;
        }
    }

    /// <summary>
    /// Klasse zum Control für die GenericSettings-Plugins
    /// </summary>
    public class NGPluginGenericSettingsController
    {
        /// <summary>Sitzung</summary>
        private NGSession session;

        /// <summary>Angemeldete Plugins</summary>
        protected Dictionary<string, IPluginGenericSettings> loadedPlugins = new Dictionary<string, IPluginGenericSettings>();

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="session">Aktuelle Sitzung</param>
        public NGPluginGenericSettingsController(NGSession session)
        {
            // The session supplies PluginFolder for every load and is assigned to each plugin this
            // controller creates.
            this.session = session;
        }

        /// <summary>
        /// Entsprechendes Plugin zurückgeben
        /// </summary>
        /// <param name="path">UID des Plugins</param>
        public IPluginGenericSettings this[string path]
        {
            get
            {
                // Every UID is cached on its first lookup whether or not loading succeeded, so
                // this check also returns early for UIDs that produced null.
                if (loadedPlugins.ContainsKey(path))
                {
                    return loadedPlugins[path];
                }
                else
                {
                    // On a cache miss the plugin is loaded from disk, with the UID used as both
                    // the folder name and the file name.
                    return this.LoadPlugin(path);
                }
            }
        }

        /// <summary>
        /// Plugin anhand der UID laden
        /// </summary>
        /// <param name="UID">UID des Plugins</param>
        /// <returns>Instanz des Plugins</returns>
        private IPluginGenericSettings LoadPlugin(string UID)
        {
            // Starts null and stays null if the file is missing, the assembly is rejected, or no
            // type implements IPluginGenericSettings.
            IPluginGenericSettings newPlugin = null;
            // For UID 'Foo' the relative part is 'Foo\Foo.dll', which NG.CombinePathsWindows joins
            // with the session's PluginFolder, giving one folder per plugin named after its UID.
            string pluginFile = NG.CombinePathsWindows(this.session.PluginFolder, UID + "\\" + UID + ".dll");
            if (File.Exists(pluginFile))
            {
                if (NG.IsCompatibleAssembly(pluginFile))
                {
                    var DLL = Assembly.LoadFile(pluginFile);
                    // Unlike the eyecatcher loader, only the first type implementing the interface
                    // is used, and the break stops scanning the remaining types.
                    foreach (Type type in DLL.GetTypes())
                    {
                        if (type.GetInterfaces().Contains(typeof(IPluginGenericSettings)))
                        {
                            // Instanz des Plugins erzeugen
                            newPlugin = (IPluginGenericSettings)Activator.CreateInstance(type);
                            // The session is set right after construction, so the plugin already
                            // has it when the indexer returns it.
                            newPlugin.Session = session;
                            break;
                        }
                    }
                }
            }
            // The result is cached even when null, so repeated lookups return null without
            // touching the disk, and a plugin file that appears later is not picked up by this
            // controller. Add cannot meet a duplicate key here, because the indexer calls this
            // method only after ContainsKey returned false.
            this.loadedPlugins.Add(UID, newPlugin);
            return newPlugin;
        }

    }

}
