/*
 * Edits the layout parameters of paragraph tiles in a modal WPF dialog and moves them to and from
 * the clipboard as XML. A caller passes a Settings object to one of the static Show overloads. On
 * load the window copies that object's fields into its controls. Only when OK passes validation
 * are the controls written back into the same object, so a dialog closed any other way leaves it
 * unchanged. Settings.ToString and ParseString form the XML round trip that the Copy and Paste
 * commands carry under the clipboard format name NGTileSettings. The column count given to the
 * window only decides whether the column ratio selector is shown.
 */
namespace NGPluginParagraphTileNS
{
    using static NGPluginParagraphTileOne;
    using static NGPluginParagraphTileTwo;

    using System;
    using System.Xml.Linq;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Collections.Generic;

    using ZalvaRo;
    using ZalvaRo.UI;

    /// <summary>
    /// Interaction logic for Window for advanced settings
    /// </summary>
    public partial class WindowAdvancedSettings : Window
    {
        /// <summary>
        /// Provides all parameters for tile layout
        /// </summary>
        public class Settings
        {
            /// <summary> width of rounded corners </summary>
            public int TileRoundedCorners = 15;

            /// <summary> padding around text area </summary>
            public int TilePadding = 30;

            /// <summary> height of tiles </summary>
            public Heights TileHeight;

            /// <summary> aspect ratio of image on small screens </summary>
            public NGPicture.CropSetting.CropRatios TileRatioMobile = NGPicture.CropSetting.CropRatios.Ratio4by3;

            /// <summary> background color of text area </summary>
            public Color TileBackgroundColor = Color.FromRgb(31, 73, 125);

            /// <summary> color of the second end of the background gradient </summary>
            public Color TileBackgroundColorFade = Colors.Transparent;

            /// <summary> text alignment of text </summary>
            public VAlignments TileTextAlignment = VAlignments.Middle;

            /// <summary> color of caption </summary>
            public Color TileCaptionColor = Colors.White;

            /// <summary> point size of caption text </summary>
            public int TileCaptionSize = 24;

            /// <summary> caption bold? </summary>
            public bool TileCaptionBold = true;

            /// <summary> caption uppercase? </summary>
            public bool TileCaptionUppercase;

            /// <summary> alignment of caption </summary>
            public Alignments TileCaptionAlignment;

            /// <summary> color of summary </summary>
            public Color TileSummaryColor = Colors.White;

            /// <summary> point size of summary text </summary>
            public int TileSummarySize = 17;

            /// <summary> summary bold? </summary>
            public bool TileSummaryBold;

            /// <summary> summary uppercase? </summary>
            public bool TileSummaryUppercase;

            /// <summary> alignment of summary </summary>
            public Alignments TileSummaryAlignment;

            /// <summary> color of link </summary>
            public Color TileLinkColor = Colors.White;

            /// <summary> color of link background </summary>
            public Color TileLinkBackground = Colors.Transparent;

            /// <summary> point size of link text </summary>
            public int TileLinkSize = 17;

            /// <summary> link bold? </summary>
            public bool TileLinkBold;

            /// <summary> link uppercase? </summary>
            public bool TileLinkUppercase = true;

            /// <summary> alignment of link </summary>
            public Alignments TileLinkAlignment;

            /// <summary> size of gutter (margin) between tiles </summary>
            public int TileGutter = 30;

            /// <summary> column ratio in two column layout </summary>
            public ColumnRatios TileColumnRatio;

            /// <summary> size of the shadow </summary>
            public int TileShadow;

            /// <summary> panorama tiles? </summary>
            public bool Panorama;

            /// <summary> zoom on hover? </summary>
            public bool TileHover = true;

            /// <summary>
            /// Converts settings to string
            /// </summary>
            public override string ToString()
            {
                // Builds one root element named Settings with one child per field, each holding
                // its value as text produced by the NG and NGColor helpers: integers, booleans and
                // enum names, plus colours in web notation. Child names equal the field names, and
                // ParseString looks them up by those names, so renaming a child here without
                // renaming it there silently drops that field on paste.
                XElement xElement = new("Settings", [
                    new XElement("TileRoundedCorners", NG.IntToString(this.TileRoundedCorners)),
                    new XElement("TilePadding", NG.IntToString(this.TilePadding)),
                    new XElement("TileHeight", NG.EnumToString(this.TileHeight)),
                    new XElement("TileRatioMobile", NG.EnumToString(this.TileRatioMobile)),
                    new XElement("TileBackgroundColor", NGColor.ConvertRGBToWebColor(this.TileBackgroundColor)),
                    new XElement("TileBackgroundColorFade", NGColor.ConvertRGBToWebColor(this.TileBackgroundColorFade)),
                    new XElement("TileTextAlignment", NG.EnumToString(this.TileTextAlignment)),
                    new XElement("TileCaptionColor", NGColor.ConvertRGBToWebColor(this.TileCaptionColor)),
                    new XElement("TileCaptionSize", NG.IntToString(this.TileCaptionSize)),
                    new XElement("TileCaptionBold", NG.BoolToString(this.TileCaptionBold)),
                    new XElement("TileCaptionUppercase", NG.BoolToString(this.TileCaptionUppercase)),
                    new XElement("TileCaptionAlignment", NG.EnumToString(this.TileCaptionAlignment)),
                    new XElement("TileSummaryColor", NGColor.ConvertRGBToWebColor(this.TileSummaryColor)),
                    new XElement("TileSummarySize", NG.IntToString(this.TileSummarySize)),
                    new XElement("TileSummaryBold", NG.BoolToString(this.TileSummaryBold)),
                    new XElement("TileSummaryUppercase", NG.BoolToString(this.TileSummaryUppercase)),
                    new XElement("TileSummaryAlignment", NG.EnumToString(this.TileSummaryAlignment)),
                    new XElement("TileLinkColor", NGColor.ConvertRGBToWebColor(this.TileLinkColor)),
                    new XElement("TileLinkBackground", NGColor.ConvertRGBToWebColor(this.TileLinkBackground)),
                    new XElement("TileLinkSize", NG.IntToString(this.TileLinkSize)),
                    new XElement("TileLinkBold", NG.BoolToString(this.TileLinkBold)),
                    new XElement("TileLinkUppercase", NG.BoolToString(this.TileLinkUppercase)),
                    new XElement("TileLinkAlignment", NG.EnumToString(this.TileLinkAlignment)),
                    new XElement("TileGutter", NG.IntToString(this.TileGutter)),
                    new XElement("TileColumnRatio", NG.EnumToString(this.TileColumnRatio)),
                    new XElement("TileShadow", NG.IntToString(this.TileShadow)),
                    new XElement("Panorama", NG.BoolToString(this.Panorama)),
                    new XElement("TileHover", NG.BoolToString(this.TileHover))]);
                // XElement.ToString without options returns indented XML. ParseString reads
                // elements by name and ignores layout, so either form reads back the same.
                return xElement.ToString();
            }

            /// <summary>
            /// Parses string to settings
            /// </summary>
            public void ParseString(string data)
            {
                // A malformed string makes XElement.Parse throw before any field is touched, so
                // the object is either fully processed or unchanged. The root name is not checked.
                // Unknown children are ignored, and for a repeated child only the first one
                // counts, because Element returns the first match.
                XElement xElement = XElement.Parse(data);
                
                // Each field is overwritten only when its element exists, so a string missing some
                // elements leaves those fields as they were. The paste handler relies on this by
                // filling the object from the current controls before parsing.
                if (xElement.Element("TileRoundedCorners") is not null)
                {
                    this.TileRoundedCorners = NG.StringToInt(xElement.Element("TileRoundedCorners").Value);
                }

                if (xElement.Element("TilePadding") is not null)
                {
                    this.TilePadding = NG.StringToInt(xElement.Element("TilePadding").Value);
                }

                if (xElement.Element("TileHeight") is not null)
                {
                    // Height3by1 is passed as the default for text that does not convert, although
                    // the field itself starts at the zero-valued Heights member when no XML is
                    // parsed.
                    this.TileHeight = NG.StringToEnum(xElement.Element("TileHeight").Value, Heights.Height3by1);
                }

                if (xElement.Element("TileRatioMobile") is not null)
                {
                    // The fallback here repeats the field initialiser, so an unreadable value
                    // gives the same ratio as a fresh object.
                    this.TileRatioMobile = NG.StringToEnum(xElement.Element("TileRatioMobile").Value, NGPicture.CropSetting.CropRatios.Ratio4by3);
                }

                if (xElement.Element("TileBackgroundColor") is not null)
                {
                    // The fallback colour repeats the field initialiser, so bad colour text yields
                    // the same background as a new Settings.
                    this.TileBackgroundColor = NGColor.ConvertWebColorToRGB(xElement.Element("TileBackgroundColor").Value, Color.FromRgb(31, 73, 125));
                }

                if (xElement.Element("TileBackgroundColorFade") is not null)
                {
                    // Transparent is the fallback here too, which the window reads as "no
                    // gradient", so bad fade text turns the tile into a single colour.
                    this.TileBackgroundColorFade = NGColor.ConvertWebColorToRGB(xElement.Element("TileBackgroundColorFade").Value, Colors.Transparent);
                }

                if (xElement.Element("TileTextAlignment") is not null)
                {
                    this.TileTextAlignment = NG.StringToEnum(xElement.Element("TileTextAlignment").Value, VAlignments.Middle);
                }

                if (xElement.Element("TileCaptionColor") is not null)
                {
                    this.TileCaptionColor = NGColor.ConvertWebColorToRGB(xElement.Element("TileCaptionColor").Value, Colors.White);
                }

                if (xElement.Element("TileCaptionSize") is not null)
                {
                    this.TileCaptionSize = NG.StringToInt(xElement.Element("TileCaptionSize").Value);
                }

                if (xElement.Element("TileCaptionBold") is not null)
                {
                    this.TileCaptionBold = NG.StringToBool(xElement.Element("TileCaptionBold").Value);
                }

                if (xElement.Element("TileCaptionUppercase") is not null)
                {
                    this.TileCaptionUppercase = NG.StringToBool(xElement.Element("TileCaptionUppercase").Value);
                }

                if (xElement.Element("TileCaptionAlignment") is not null)
                {
                    // Left is the fallback for all three text alignments, while the fields
                    // themselves start at the zero-valued Alignments member.
                    this.TileCaptionAlignment = NG.StringToEnum(xElement.Element("TileCaptionAlignment").Value, Alignments.Left);
                }

                if (xElement.Element("TileSummaryColor") is not null)
                {
                    this.TileSummaryColor = NGColor.ConvertWebColorToRGB(xElement.Element("TileSummaryColor").Value, Colors.White);
                }

                if (xElement.Element("TileSummarySize") is not null)
                {
                    this.TileSummarySize = NG.StringToInt(xElement.Element("TileSummarySize").Value);
                }

                if (xElement.Element("TileSummaryBold") is not null)
                {
                    this.TileSummaryBold = NG.StringToBool(xElement.Element("TileSummaryBold").Value);
                }

                if (xElement.Element("TileSummaryUppercase") is not null)
                {
                    this.TileSummaryUppercase = NG.StringToBool(xElement.Element("TileSummaryUppercase").Value);
                }

                if (xElement.Element("TileSummaryAlignment") is not null)
                {
                    this.TileSummaryAlignment = NG.StringToEnum(xElement.Element("TileSummaryAlignment").Value, Alignments.Left);
                }

                if (xElement.Element("TileLinkColor") is not null)
                {
                    this.TileLinkColor = NGColor.ConvertWebColorToRGB(xElement.Element("TileLinkColor").Value, Colors.White);
                }

                if (xElement.Element("TileLinkBackground") is not null)
                {
                    this.TileLinkBackground = NGColor.ConvertWebColorToRGB(xElement.Element("TileLinkBackground").Value, Colors.Transparent);
                }

                if (xElement.Element("TileLinkSize") is not null)
                {
                    this.TileLinkSize = NG.StringToInt(xElement.Element("TileLinkSize").Value);
                }

                if (xElement.Element("TileLinkBold") is not null)
                {
                    this.TileLinkBold = NG.StringToBool(xElement.Element("TileLinkBold").Value);
                }

                if (xElement.Element("TileLinkUppercase") is not null)
                {
                    this.TileLinkUppercase = NG.StringToBool(xElement.Element("TileLinkUppercase").Value);
                }

                if (xElement.Element("TileLinkAlignment") is not null)
                {
                    this.TileLinkAlignment = NG.StringToEnum(xElement.Element("TileLinkAlignment").Value, Alignments.Left);
                }

                if (xElement.Element("TileGutter") is not null)
                {
                    this.TileGutter = NG.StringToInt(xElement.Element("TileGutter").Value);
                }

                if (xElement.Element("TileColumnRatio") is not null)
                {
                    // Equal is supplied as the default ratio when the stored text does not
                    // convert.
                    this.TileColumnRatio = NG.StringToEnum(xElement.Element("TileColumnRatio").Value, ColumnRatios.Equal);
                }

                if (xElement.Element("TileShadow") is not null)
                {
                    this.TileShadow = NG.StringToInt(xElement.Element("TileShadow").Value);
                }

                if (xElement.Element("Panorama") is not null)
                {
                    this.Panorama = NG.StringToBool(xElement.Element("Panorama").Value);
                }

                if (xElement.Element("TileHover") is not null)
                {
                    this.TileHover = NG.StringToBool(xElement.Element("TileHover").Value);
                }
            }
        }

        /// <summary> Session </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowAdvancedSettings), new UIPropertyMetadata(null));

        /// <summary> Session </summary>
        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            // Stored as a dependency property so XAML can bind to the session. Its registered
            // default is null until the constructor assigns it.
            get { return (NGSession)this.GetValue(WindowAdvancedSettings.SessionProperty); }
            set { this.SetValue(WindowAdvancedSettings.SessionProperty, value); }
        }

        /// <summary>
        /// Helper method to show window
        /// </summary>
        public static bool Show(NGSession session, Settings settings, int cols)
        {
            // Centred on the screen because no owner is given. ShowDialog blocks until the window
            // closes.
            WindowAdvancedSettings windowAdvancedSettings = new(session, settings, cols)
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
            };

            // ShowDialog returns bool?. It is true only when buttonOK_Click set DialogResult, so
            // closing by any other route gives false here.
            return windowAdvancedSettings.ShowDialog() == true;
        }

        /// <summary>
        /// Helper method to show window
        /// </summary>
        public static bool Show(NGSession session, Settings settings, int cols, Window owner)
        {
            // With an owner the dialog is centred over it and stays in front of it while open.
            WindowAdvancedSettings windowAdvancedSettings = new(session, settings, cols)
            {
                Owner = owner,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };

            return windowAdvancedSettings.ShowDialog() == true;
        }

        /// <summary>
        /// Helper method to show window
        /// </summary>
        public static bool Show(NGSession session, Settings settings, int cols, System.Windows.Controls.Control owner)
        {
            // Finds the window that contains the control and delegates to the owner overload.
            return Show(session, settings, cols, NGUI.GetParentWindow(owner));
        }

        /// <summary>
        /// The caller's object. It is read on load and overwritten in place only by Accept.
        /// WriteToSettings also uses it as the source of font sizes when a size box has no double
        /// selection.
        /// </summary>
        private Settings settings;
        /// <summary>
        /// Column count of the tile layout. It is only compared with 2, to show or hide the ratio
        /// selector.
        /// </summary>
        private int cols;

        /// <summary>
        /// Creates window
        /// </summary>
        public WindowAdvancedSettings(NGSession session, Settings settings, int cols)
        {
            this.Session = session;
            this.settings = settings;
            this.cols = cols;

            // InitializeComponent creates the named controls, so every ItemsSource assignment
            // below must follow it. Control values are not set here but in Window_Loaded.
            this.InitializeComponent();

            // Each entry pairs an enum value with a display string taken from the window's
            // resources. ReadFromSettings selects by the enum value, and WriteToSettings casts the
            // selected value back to Heights.
            this.comboBoxHeight.ItemsSource = new Dictionary<Heights, string>
            {
                { Heights.Height3by1, (string)this.Resources["height3by1"] },
                { Heights.Height2by1, (string)this.Resources["height2by1"] },
                { Heights.Height3by2, (string)this.Resources["height3by2"] },
                { Heights.Height1by1, (string)this.Resources["height1by1"] },
            };

            // Same pattern for vertical text placement: the enum value is what gets selected and
            // stored, and the resource string is only shown.
            this.comboBoxTextAlignment.ItemsSource = new Dictionary<VAlignments, string>
            {
                { VAlignments.Top, (string)this.Resources["top"] },
                { VAlignments.Middle, (string)this.Resources["middle"] },
                { VAlignments.Bottom, (string)this.Resources["bottom"] },
            };

            // The caption, link and summary size boxes share HTMLSerializer.FontSizes. Sizes are
            // selected as double values, so the items must compare equal to doubles for a stored
            // size to appear selected.
            this.comboBoxSizeCaption.ItemsSource = HTMLSerializer.FontSizes;

            // Alignment of caption text
            this.comboBoxAlignmentCaption.ItemsSource = new Dictionary<Alignments, string>
            {
                { Alignments.Left, (string)this.Resources["left"] },
                { Alignments.Center, (string)this.Resources["center"] },
                { Alignments.Right, (string)this.Resources["right"] },
            };

            // Alignment of link text
            this.comboBoxAlignmentLink.ItemsSource = new Dictionary<Alignments, string>
            {
                { Alignments.Left, (string)this.Resources["left"] },
                { Alignments.Center, (string)this.Resources["center"] },
                { Alignments.Right, (string)this.Resources["right"] },
            };

            this.comboBoxSizeLink.ItemsSource = HTMLSerializer.FontSizes;

            // The summary alignment list below adds Justify to the three choices that caption and
            // link offer.
            this.comboBoxSizeSummary.ItemsSource = HTMLSerializer.FontSizes;

            // Alignment of summary text
            this.comboBoxAlignmentSummary.ItemsSource = new Dictionary<Alignments, string>
            {
                { Alignments.Left, (string)this.Resources["left"] },
                { Alignments.Center, (string)this.Resources["center"] },
                { Alignments.Right, (string)this.Resources["right"] },
                { Alignments.Justify, (string)this.Resources["justify"] },
            };

            // Items here are bare enum values rather than value/text pairs.
            this.comboBoxColumnRatio.ItemsSource = new List<ColumnRatios>
            {
                ColumnRatios.Equal,
                ColumnRatios.LeftWider,
                ColumnRatios.RightWider,
            };

            // A collapsed selector still receives the stored ratio in ReadFromSettings and hands
            // it back in WriteToSettings. With any column count other than 2 the ratio therefore
            // passes through unchanged unless a paste replaces it.
            if (cols != 2)
            {
                this.comboBoxColumnRatio.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Validates first and only then writes the controls into the caller's object. If
        /// validation fails nothing is written, and the caller's settings stay exactly as they
        /// were.
        /// </summary>
        private bool Accept()
        {
            if (this.Validate())
            {
                this.ReadFromControls();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Reads settings to controls
        /// </summary>
        private void WriteToControls()
        {
            // Called once from Window_Loaded with the caller's object. Paste calls
            // ReadFromSettings directly with a temporary object instead.
            this.ReadFromSettings(this.settings);
        }

        /// <summary>
        /// Reads settings to controls
        /// </summary>
        private void ReadFromSettings(Settings settings)
        {
            // A Transparent fade colour marks a plain background. For example, a fade of
            // Colors.Transparent checks the single colour option, and any other fade colour checks
            // the gradient option.
            this.colorSelectorBackgroundColor.SelectedColor = settings.TileBackgroundColor;
            if (settings.TileBackgroundColorFade == Colors.Transparent)
            {
                this.radioButtonColor.IsChecked = true;
                // In plain mode the fade selector is preloaded with the background colour, so
                // switching to gradient starts from that colour instead of an unrelated one.
                this.colorSelectorBackgroundFade.SelectedColor = settings.TileBackgroundColor;
            }
            else
            {
                this.radioButtonFade.IsChecked = true;
                this.colorSelectorBackgroundFade.SelectedColor = settings.TileBackgroundColorFade;
            }

            this.checkBoxBoldCaption.IsChecked = settings.TileCaptionBold;
            this.colorSelectorCaption.SelectedColor = settings.TileCaptionColor;
            // Sizes are cast to double to match the double check in WriteToSettings. A boxed int
            // would not compare equal to a double item, and nothing would be selected.
            this.comboBoxSizeCaption.SelectedValue = (double)settings.TileCaptionSize;
            this.checkBoxUppercaseCaption.IsChecked = settings.TileCaptionUppercase;
            this.comboBoxAlignmentCaption.SelectedValue = settings.TileCaptionAlignment;

            this.comboBoxHeight.SelectedValue = settings.TileHeight;

            this.comboBoxRatioMobile.SelectedRatio = settings.TileRatioMobile;

            // The number boxes hold a nullable integer. Validate later rejects an empty box before
            // its value is dereferenced.
            this.textBoxRoundedCorners.Value = settings.TileRoundedCorners;

            this.textBoxPadding.Value = settings.TilePadding;

            this.checkBoxBoldSummary.IsChecked = settings.TileSummaryBold;
            this.colorSelectorSummary.SelectedColor = settings.TileSummaryColor;
            this.comboBoxSizeSummary.SelectedValue = (double)settings.TileSummarySize;
            this.checkBoxUppercaseSummary.IsChecked = settings.TileSummaryUppercase;
            this.comboBoxAlignmentSummary.SelectedValue = settings.TileSummaryAlignment;

            this.checkBoxBoldLink.IsChecked = settings.TileLinkBold;
            this.colorSelectorLink.SelectedColor = settings.TileLinkColor;
            this.colorSelectorLinkBackground.SelectedColor = settings.TileLinkBackground;
            this.comboBoxSizeLink.SelectedValue = (double)settings.TileLinkSize;
            this.checkBoxUppercaseLink.IsChecked = settings.TileLinkUppercase;
            this.comboBoxAlignmentLink.SelectedValue = settings.TileLinkAlignment;

            this.comboBoxTextAlignment.SelectedValue = settings.TileTextAlignment;

            this.comboBoxColumnRatio.SelectedValue = settings.TileColumnRatio;
            this.textBoxGutter.Value = settings.TileGutter;
            // The slider takes the integer shadow size as a double; WriteToSettings truncates it
            // back.
            this.sliderShadow.Value = settings.TileShadow;
            
            this.checkBoxPanorama.IsChecked = settings.Panorama;
            this.checkBoxHover.IsChecked = settings.TileHover;
        }

        /// <summary>
        /// Reads controls to settings
        /// </summary>
        private void ReadFromControls()
        {
            // Writes into the caller's object. Only Accept calls it, after validation has passed.
            this.WriteToSettings(this.settings);
        }

        /// <summary>
        /// Reads controls to settings
        /// </summary>
        private void WriteToSettings(Settings settings)
        {
            // The target may be the caller's object or a temporary one from Copy or Paste. The
            // field assignments do not depend on one another, so their order does not matter.
            settings.TileBackgroundColor = this.colorSelectorBackgroundColor.SelectedColor;
            // The reverse of the check in ReadFromSettings. If the gradient option is checked but
            // Transparent is picked as the fade colour, the tile reads back as a plain background.
            settings.TileBackgroundColorFade = (bool)this.radioButtonFade.IsChecked ? this.colorSelectorBackgroundFade.SelectedColor : Colors.Transparent;
            // IsChecked is bool?, and this explicit cast needs it to hold a value.
            settings.TileCaptionBold = (bool)this.checkBoxBoldCaption.IsChecked;
            settings.TileCaptionColor = this.colorSelectorCaption.SelectedColor;
            // Convert.ToInt32 rounds half to even, so 16.5 gives 16 and 17.5 gives 18. Without a
            // double selection the size comes from this.settings, the window's object, rather than
            // from the target parameter, even when Copy or Paste passes a temporary one.
            settings.TileCaptionSize = this.comboBoxSizeCaption.SelectedValue is double captionSize ? Convert.ToInt32(captionSize) : this.settings.TileCaptionSize;
            settings.TileCaptionUppercase = (bool)this.checkBoxUppercaseCaption.IsChecked;
            // The unboxing cast needs a selection in the combo box. Selected values are the enum
            // keys set up in the constructor.
            settings.TileCaptionAlignment = (Alignments)this.comboBoxAlignmentCaption.SelectedValue;

            settings.TileHeight = (Heights)this.comboBoxHeight.SelectedValue;

            settings.TileRatioMobile = this.comboBoxRatioMobile.SelectedRatio;

            // Value.Value throws on an empty box, so this line depends on Validate having checked
            // the rounded corners, padding and gutter boxes.
            settings.TileRoundedCorners = this.textBoxRoundedCorners.Value.Value;

            settings.TilePadding = this.textBoxPadding.Value.Value;

            settings.TileSummaryBold = (bool)this.checkBoxBoldSummary.IsChecked;
            settings.TileSummaryColor = this.colorSelectorSummary.SelectedColor;
            // Same rule as the caption size: rounding to the nearest even integer, with a fallback
            // to the window's own settings.
            settings.TileSummarySize = this.comboBoxSizeSummary.SelectedValue is double summarySize ? Convert.ToInt32(summarySize) : this.settings.TileSummarySize;
            settings.TileSummaryUppercase = (bool)this.checkBoxUppercaseSummary.IsChecked;
            settings.TileSummaryAlignment = (Alignments)this.comboBoxAlignmentSummary.SelectedValue;

            settings.TileLinkBold = (bool)this.checkBoxBoldLink.IsChecked;
            settings.TileLinkColor = this.colorSelectorLink.SelectedColor;
            settings.TileLinkBackground = this.colorSelectorLinkBackground.SelectedColor;
            // The link size follows the same double check and fallback as the caption and summary
            // sizes.
            settings.TileLinkSize = this.comboBoxSizeLink.SelectedValue is double linkSize ? Convert.ToInt32(linkSize) : this.settings.TileLinkSize;
            settings.TileLinkUppercase = (bool)this.checkBoxUppercaseLink.IsChecked;
            settings.TileLinkAlignment = (Alignments)this.comboBoxAlignmentLink.SelectedValue;

            settings.TileTextAlignment = (VAlignments)this.comboBoxTextAlignment.SelectedValue;

            // Read even when the selector is collapsed, so the value shown at load is written
            // back.
            settings.TileColumnRatio = (ColumnRatios)this.comboBoxColumnRatio.SelectedValue;
            settings.TileGutter = this.textBoxGutter.Value.Value;
            // The cast truncates toward zero, so a slider value of 4.7 is stored as 4.
            settings.TileShadow = (int)this.sliderShadow.Value;
            
            settings.Panorama = (bool)this.checkBoxPanorama.IsChecked;
            settings.TileHover = (bool)this.checkBoxHover.IsChecked;
        }

        /// <summary>
        /// Validates entries
        /// </summary>
        private bool Validate()
        {
            // The checks run in order and stop at the first empty box, so only one warning is
            // shown at a time. Only the three number boxes are checked, because they are the only
            // values WriteToSettings dereferences without a fallback.
            if (this.textBoxRoundedCorners.Value == null)
            {
                MessageBox.Show((string)this.Resources["illegalRoundedCorners"], this.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                // Moves focus into the empty box so the user can type the missing value straight
                // away.
                this.textBoxRoundedCorners.FocusEx();
                return false;
            }

            if (this.textBoxPadding.Value == null)
            {
                MessageBox.Show((string)this.Resources["illegalPadding"], this.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                this.textBoxPadding.FocusEx();
                return false;
            }

            if (this.textBoxGutter.Value == null)
            {
                MessageBox.Show((string)this.Resources["illegalGutter"], this.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                this.textBoxGutter.FocusEx();
                return false;
            }

            // All three number boxes hold values, so WriteToSettings can read them.
            return true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Setting DialogResult closes the modal window and makes Show return true. When validation
        /// fails the window stays open with the warning shown by Validate.
        /// </summary>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (this.Accept())
            {
                this.DialogResult = true;
            }
        }

        /// <summary>
        /// Controls are filled on Loaded, after InitializeComponent and the item sources are in
        /// place, so the selected values can match existing items.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.WriteToControls();
        }

        /// <summary>
        /// Validates first because WriteToSettings dereferences the number boxes. It writes into a
        /// new Settings so the caller's object is not changed by copying.
        /// </summary>
        private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.Validate())
            {
                Settings settings = new();
                this.WriteToSettings(settings);
                // The XML text is stored under the custom format name that the Paste handler and
                // its CanExecute check look for.
                DataObject dataObject = new("NGTileSettings", settings.ToString());
                Clipboard.SetDataObject(dataObject);
            }
        }

        /// <summary>
        /// Applies clipboard settings to the controls only. The caller's object changes later, and
        /// only if OK is pressed.
        /// </summary>
        private void CommandBindingPaste_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                if (Clipboard.GetDataObject() is DataObject dataObject)
                {
                    // Only string data under the custom format is used. Anything else leaves the
                    // dialog unchanged.
                    if (dataObject.GetData("NGTileSettings") is string data)
                    {
                        // The temporary object is filled from the current controls first, so
                        // fields absent from the clipboard XML keep their on-screen values after
                        // ParseString overlays the ones present.
                        Settings settings = new();
                        // If a number box is empty, its Value.Value throws here. The exception is
                        // caught below, and the paste does nothing.
                        this.WriteToSettings(settings);
                        // Parsing happens before any control is touched, so malformed XML throws
                        // and leaves every control as it was.
                        settings.ParseString(data);
                        this.ReadFromSettings(settings);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Enables Paste only while the clipboard holds the custom format. Otherwise CanExecute
        /// keeps its default of false, and the command stays disabled.
        /// </summary>
        private void CommandBindingPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                if (Clipboard.GetDataObject() is DataObject dataObject)
                {
                    if (dataObject.GetDataPresent("NGTileSettings"))
                    {
                        // Marking the event handled stops the query from routing further once this
                        // window has answered it.
                        e.Handled = true;
                        e.CanExecute = true;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Opens help for this window through the help helper of the tile factory.
            NGUI.ShowHelpForWindow(NGPluginParagraphFactoryTileOne.HelpFileHelper, this);
        }
    }
}
