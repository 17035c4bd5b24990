/*
 * Edits an audio tile paragraph by copying its properties between an NGPluginParagraphTileAudio
 * and the WPF controls of this panel, in both directions. WriteToControls loads a paragraph into
 * the controls and ReadFromControls writes the controls back into it; each calls the base method
 * first. The Settings property turns only the style values into an XElement and back. It leaves
 * out the media files, loop, picture, link, caption text, summary text and artist. Copy and Paste
 * use that XElement to move tile styles through the clipboard under the custom format
 * "NGTileSettings". Two selection handlers keep the picture width slider and the picture
 * selector's crop ratio in line with the chosen layout and desktop ratio.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Linq;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTileAudioNS
{
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        /// <summary>
        /// Fills the combo boxes' item sources after InitializeComponent, since the combo boxes
        /// exist only after that call. The alignment sources map each Alignments value to a label
        /// looked up in this control's Resources by the keys "left", "center", "right" and
        /// "justify". Later code casts SelectedValue straight back to the enum.
        /// </summary>
        public EditorControlDefault(NGSession session)
        {
            this.Session = session;
            InitializeComponent();
            // Font sizes are set back into this combo box as a double in WriteToControls and in
            // the Settings setter. They are read out with Convert.ToInt32, so a size of 14 goes in
            // as 14.0 and comes out as 14.
            this.comboBoxSizeCaption.ItemsSource = HTMLSerializer.FontSizes;
            this.comboBoxAlignmentCaption.ItemsSource = new Dictionary<NGPluginParagraphTileAudio.Alignments, string>() { { NGPluginParagraphTileAudio.Alignments.Left, (string)this.Resources["left"] }, { NGPluginParagraphTileAudio.Alignments.Center, (string)this.Resources["center"] }, { NGPluginParagraphTileAudio.Alignments.Right, (string)this.Resources["right"] } };
            this.comboBoxSizeSummary.ItemsSource = HTMLSerializer.FontSizes;
            // The summary is the only text offered Justify. Caption and controls alignment each
            // list just Left, Center and Right.
            this.comboBoxAlignmentSummary.ItemsSource = new Dictionary<NGPluginParagraphTileAudio.Alignments, string>() { { NGPluginParagraphTileAudio.Alignments.Left, (string)this.Resources["left"] }, { NGPluginParagraphTileAudio.Alignments.Center, (string)this.Resources["center"] }, { NGPluginParagraphTileAudio.Alignments.Right, (string)this.Resources["right"] }, { NGPluginParagraphTileAudio.Alignments.Justify, (string)this.Resources["justify"] } };
            // Four layouts are offered. ComboBoxLayout_SelectionChanged treats the last two, the
            // stacked ones, differently from the side-by-side ones.
            this.comboBoxLayout.ItemsSource = new List<NGPluginParagraphTileAudio.Layouts>() { NGPluginParagraphTileAudio.Layouts.PictureLeftTextRight, NGPluginParagraphTileAudio.Layouts.TextLeftPictureRight, NGPluginParagraphTileAudio.Layouts.PictureTopTextBottom, NGPluginParagraphTileAudio.Layouts.TextTopPictureBottom };
            this.comboBoxAlignmentControls.ItemsSource = new Dictionary<NGPluginParagraphTileAudio.Alignments, string>() { { NGPluginParagraphTileAudio.Alignments.Left, (string)this.Resources["left"] }, { NGPluginParagraphTileAudio.Alignments.Center, (string)this.Resources["center"] }, { NGPluginParagraphTileAudio.Alignments.Right, (string)this.Resources["right"] } };
        }

        /// <summary>
        /// Copies every control value into the paragraph after the base class has read its shared
        /// values. Each line casts with "as", so the paragraph must be an
        /// NGPluginParagraphTileAudio. Any other type gives null, and the first assignment throws a
        /// NullReferenceException. Empty numeric boxes fall back to 15 for rounded corners, 30 for
        /// padding and 48 for controller size. These are the same defaults the Settings getter
        /// uses, so the two must be changed together. Slider values are truncated by the int cast,
        /// so a shadow of 12.7 is stored as 12.
        /// </summary>
        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);

            (paragraph as NGPluginParagraphTileAudio).TileLayout = (NGPluginParagraphTileAudio.Layouts)this.comboBoxLayout.SelectedValue;
            (paragraph as NGPluginParagraphTileAudio).MP3 = this.downloadSelectorMP3.ObjectUID;
            (paragraph as NGPluginParagraphTileAudio).Ogg = this.downloadSelectorOGG.ObjectUID;
            (paragraph as NGPluginParagraphTileAudio).Loop = (this.checkBoxLoop.IsChecked == true);
            (paragraph as NGPluginParagraphTileAudio).PictureUID = this.pictureSelector.PictureUID;
            (paragraph as NGPluginParagraphTileAudio).SelectedLink = this.linkSelectorLink.SelectedLink.Clone();
            (paragraph as NGPluginParagraphTileAudio).TileRatioDesktop = this.comboBoxRatioDesktop.SelectedRatio;
            (paragraph as NGPluginParagraphTileAudio).TileRatioMobile = this.comboBoxRatioMobile.SelectedRatio;
            (paragraph as NGPluginParagraphTileAudio).TileCaption = this.textBoxCaption.Text;
            (paragraph as NGPluginParagraphTileAudio).TileSummary = this.htmlEditorSummary.HTML;
            (paragraph as NGPluginParagraphTileAudio).Artist = this.textBoxArtist.Text;
            (paragraph as NGPluginParagraphTileAudio).TileRoundedCorners = this.textBoxRoundedCorners.Value == null ? 15 : (int)this.textBoxRoundedCorners.Value;
            (paragraph as NGPluginParagraphTileAudio).TilePadding = this.textBoxPadding.Value == null ? 30 : (int)this.textBoxPadding.Value;
            (paragraph as NGPluginParagraphTileAudio).TileShadow = (int)this.sliderShadow.Value;
            (paragraph as NGPluginParagraphTileAudio).TileBackgroundColor = this.colorSelectorBackgroundColor.SelectedColor;
            (paragraph as NGPluginParagraphTileAudio).TileBackgroundColorFade = (this.radioButtonFade.IsChecked == true ? this.colorSelectorBackgroundFade.SelectedColor : System.Windows.Media.Colors.Transparent);
            (paragraph as NGPluginParagraphTileAudio).TileCaptionBold = (this.checkBoxBoldCaption.IsChecked == true);
            (paragraph as NGPluginParagraphTileAudio).TileCaptionColor = this.colorSelectorCaption.SelectedColor;
            (paragraph as NGPluginParagraphTileAudio).TileCaptionSize = Convert.ToInt32(this.comboBoxSizeCaption.SelectedValue);
            (paragraph as NGPluginParagraphTileAudio).TileCaptionUppercase = (this.checkBoxUppercaseCaption.IsChecked == true);
            (paragraph as NGPluginParagraphTileAudio).TileCaptionAlignment = (NGPluginParagraphTileAudio.Alignments)this.comboBoxAlignmentCaption.SelectedValue;
            (paragraph as NGPluginParagraphTileAudio).TileSummaryBold = (this.checkBoxBoldSummary.IsChecked == true);
            (paragraph as NGPluginParagraphTileAudio).TileSummaryColor = this.colorSelectorSummary.SelectedColor;
            (paragraph as NGPluginParagraphTileAudio).TileSummarySize = Convert.ToInt32(this.comboBoxSizeSummary.SelectedValue);
            (paragraph as NGPluginParagraphTileAudio).TileSummaryUppercase = (this.checkBoxUppercaseSummary.IsChecked == true);
            (paragraph as NGPluginParagraphTileAudio).TileSummaryAlignment = (NGPluginParagraphTileAudio.Alignments)this.comboBoxAlignmentSummary.SelectedValue;
            (paragraph as NGPluginParagraphTileAudio).TileControlColor = this.colorSelectorControllerColor.SelectedColor;
            (paragraph as NGPluginParagraphTileAudio).TileControlBackground = this.colorSelectorControllerBackground.SelectedColor;
            (paragraph as NGPluginParagraphTileAudio).TileControlSize = this.textBoxControllerSize.Value == null ? 48 : (int)this.textBoxControllerSize.Value;
            (paragraph as NGPluginParagraphTileAudio).TilePictureWidth = (int)this.sliderPictureWidth.Value;
            (paragraph as NGPluginParagraphTileAudio).TileControlAlignment = (NGPluginParagraphTileAudio.Alignments)this.comboBoxAlignmentControls.SelectedValue;
            (paragraph as NGPluginParagraphTileAudio).TileHover = (this.checkBoxHover.IsChecked == true);
            (paragraph as NGPluginParagraphTileAudio).PreviewData = NG.EnumToString((paragraph as NGPluginParagraphTileAudio).TileLayout);
        }

        /// <summary>
        /// Loads every paragraph property into the controls after the base class has written its
        /// shared values, with the same NGPluginParagraphTileAudio precondition as
        /// ReadFromControls. The link is cloned here as it is in ReadFromControls. The selector and
        /// the paragraph therefore never hold the same link instance through this method.
        /// </summary>
        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);

            // Setting the layout can raise ComboBoxLayout_SelectionChanged, which enables or
            // disables the picture width slider to match before the slider value is set below.
            this.comboBoxLayout.SelectedValue = (paragraph as NGPluginParagraphTileAudio).TileLayout;
            this.downloadSelectorMP3.ObjectUID = (paragraph as NGPluginParagraphTileAudio).MP3;
            this.downloadSelectorOGG.ObjectUID = (paragraph as NGPluginParagraphTileAudio).Ogg;
            this.checkBoxLoop.IsChecked = (paragraph as NGPluginParagraphTileAudio).Loop;
            this.pictureSelector.PictureUID = (paragraph as NGPluginParagraphTileAudio).PictureUID;
            this.linkSelectorLink.SelectedLink = (paragraph as NGPluginParagraphTileAudio).SelectedLink.Clone();
            this.comboBoxRatioDesktop.SelectedRatio = (paragraph as NGPluginParagraphTileAudio).TileRatioDesktop;
            this.comboBoxRatioMobile.SelectedRatio = (paragraph as NGPluginParagraphTileAudio).TileRatioMobile;
            this.textBoxCaption.Text = (paragraph as NGPluginParagraphTileAudio).TileCaption;
            this.textBoxArtist.Text = (paragraph as NGPluginParagraphTileAudio).Artist;
            this.htmlEditorSummary.HTML = (paragraph as NGPluginParagraphTileAudio).TileSummary;
            this.textBoxRoundedCorners.Value = (paragraph as NGPluginParagraphTileAudio).TileRoundedCorners;
            this.textBoxPadding.Value = (paragraph as NGPluginParagraphTileAudio).TilePadding;
            this.sliderShadow.Value = (paragraph as NGPluginParagraphTileAudio).TileShadow;
            this.colorSelectorBackgroundColor.SelectedColor = (paragraph as NGPluginParagraphTileAudio).TileBackgroundColor;
            // A Transparent fade marks a plain background, the value ReadFromControls stores when
            // the colour radio button is chosen. In that case the fade picker is preset to the
            // background colour, and switching to fade starts from that colour. Otherwise the fade
            // radio button is checked and the stored fade colour is shown.
            if ((paragraph as NGPluginParagraphTileAudio).TileBackgroundColorFade == Colors.Transparent)
            {
                this.radioButtonColor.IsChecked = true;
                this.colorSelectorBackgroundFade.SelectedColor = (paragraph as NGPluginParagraphTileAudio).TileBackgroundColor;
            }
            else
            {
                this.radioButtonFade.IsChecked = true;
                this.colorSelectorBackgroundFade.SelectedColor = (paragraph as NGPluginParagraphTileAudio).TileBackgroundColorFade;
            }
            this.checkBoxBoldCaption.IsChecked = (paragraph as NGPluginParagraphTileAudio).TileCaptionBold;
            this.colorSelectorCaption.SelectedColor = (paragraph as NGPluginParagraphTileAudio).TileCaptionColor;
            // Cast to double to match the form in which the font size combo box is given its
            // selected value elsewhere in this class.
            this.comboBoxSizeCaption.SelectedValue = (double)(paragraph as NGPluginParagraphTileAudio).TileCaptionSize;
            this.checkBoxUppercaseCaption.IsChecked = (paragraph as NGPluginParagraphTileAudio).TileCaptionUppercase;
            this.comboBoxAlignmentCaption.SelectedValue = (paragraph as NGPluginParagraphTileAudio).TileCaptionAlignment;
            this.checkBoxBoldSummary.IsChecked = (paragraph as NGPluginParagraphTileAudio).TileSummaryBold;
            this.colorSelectorSummary.SelectedColor = (paragraph as NGPluginParagraphTileAudio).TileSummaryColor;
            this.comboBoxSizeSummary.SelectedValue = (double)(paragraph as NGPluginParagraphTileAudio).TileSummarySize;
            this.checkBoxUppercaseSummary.IsChecked = (paragraph as NGPluginParagraphTileAudio).TileSummaryUppercase;
            this.comboBoxAlignmentSummary.SelectedValue = (paragraph as NGPluginParagraphTileAudio).TileSummaryAlignment;
            this.colorSelectorControllerColor.SelectedColor = (paragraph as NGPluginParagraphTileAudio).TileControlColor;
            this.colorSelectorControllerBackground.SelectedColor = (paragraph as NGPluginParagraphTileAudio).TileControlBackground;
            this.textBoxControllerSize.Value = (paragraph as NGPluginParagraphTileAudio).TileControlSize;
            // The width is loaded even when the current layout has the slider disabled, so the
            // stored value survives a switch back to a side-by-side layout.
            this.sliderPictureWidth.Value = (double)(paragraph as NGPluginParagraphTileAudio).TilePictureWidth;
            this.comboBoxAlignmentControls.SelectedValue = (paragraph as NGPluginParagraphTileAudio).TileControlAlignment;
            this.checkBoxHover.IsChecked = (paragraph as NGPluginParagraphTileAudio).TileHover;
        }

        /// <summary>
        /// Disables the picture width slider for the two stacked layouts and enables it for the two
        /// side-by-side ones. Disabling only greys the slider out. ReadFromControls and the
        /// Settings getter still read and store its value.
        /// </summary>
        private void ComboBoxLayout_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((NGPluginParagraphTileAudio.Layouts)this.comboBoxLayout.SelectedValue == NGPluginParagraphTileAudio.Layouts.PictureTopTextBottom || (NGPluginParagraphTileAudio.Layouts)this.comboBoxLayout.SelectedValue == NGPluginParagraphTileAudio.Layouts.TextTopPictureBottom)
            {
                this.sliderPictureWidth.IsEnabled = false;
            }
            else
            {
                this.sliderPictureWidth.IsEnabled = true;
            }
        }

        /// <summary>
        /// Places the current style settings on the clipboard as XML text under the custom format
        /// "NGTileSettings". Content such as the audio files, caption text and link is not part of
        /// Settings, so it is not copied.
        /// </summary>
        private void CommandBindingCopy_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            Clipboard.SetDataObject(new DataObject("NGTileSettings", this.Settings.ToString()));
        }

        /// <summary>
        /// Reads the "NGTileSettings" text from the clipboard, parses it and applies it through the
        /// Settings setter. Elements missing from the pasted XML leave their controls unchanged.
        /// Any exception, such as an XmlException from XElement.Parse on malformed text, is
        /// swallowed, and the paste does nothing.
        /// </summary>
        private void CommandBindingPaste_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            try
            {
                DataObject dataObject = Clipboard.GetDataObject() as DataObject;
                if (dataObject != null)
                {
                    string temp = dataObject.GetData("NGTileSettings") as string;
                    if (temp != null)
                    {
                        this.Settings = XElement.Parse(temp);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Enables Paste only when the clipboard holds data in the "NGTileSettings" format. Marking
        /// the event handled stops it from routing further. When the format is absent, CanExecute
        /// is left at its default, and any clipboard exception is swallowed the same way.
        /// </summary>
        private void CommandBindingPaste_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            try
            {
                DataObject dataObject = Clipboard.GetDataObject() as DataObject;
                if (dataObject != null)
                {
                    if (dataObject.GetDataPresent("NGTileSettings"))
                    {
                        e.Handled = true;
                        e.CanExecute = true;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds a new "settings" element on each get, with one child per style value. Enums are
        /// written through NG.EnumToString, numbers through NG.IntToString, flags through
        /// NG.BoolToString and colours as web colour strings. The fade is written as an empty
        /// string when the plain colour radio button is chosen. The check boxes are cast with
        /// (bool), so they are expected to hold true or false rather than null. The element names
        /// here must match those the setter looks up, or pasted values are silently ignored.
        /// </summary>
        public XElement Settings
        {
            get
            {
                return new XElement("settings",
                    new XElement("TileLayout", NG.EnumToString((NGPluginParagraphTileAudio.Layouts)this.comboBoxLayout.SelectedValue)),
                    new XElement("TileRatio", NG.EnumToString(this.comboBoxRatioDesktop.SelectedRatio)),
                    new XElement("TileRatioMobile", NG.EnumToString(this.comboBoxRatioMobile.SelectedRatio)),
                    new XElement("TileRoundedCorners", NG.IntToString(this.textBoxRoundedCorners.Value == null ? 15 : (int)this.textBoxRoundedCorners.Value)),
                    new XElement("TilePadding", NG.IntToString(this.textBoxPadding.Value == null ? 30 : (int)this.textBoxPadding.Value)),
                    new XElement("TileShadow", NG.IntToString((int)this.sliderShadow.Value)),
                    new XElement("TileBackgroundColor", NGColor.ConvertRGBToWebColor(this.colorSelectorBackgroundColor.SelectedColor)),
                    new XElement("TileBackgroundColorFade", (this.radioButtonFade.IsChecked == true ? NGColor.ConvertRGBToWebColor(this.colorSelectorBackgroundFade.SelectedColor) : "")),
                    new XElement("TileCaptionBold", NG.BoolToString((bool)this.checkBoxBoldCaption.IsChecked)),
                    new XElement("TileCaptionColor", NGColor.ConvertRGBToWebColor(this.colorSelectorCaption.SelectedColor)),
                    new XElement("TileCaptionSize", NG.IntToString(Convert.ToInt32(this.comboBoxSizeCaption.SelectedValue))),
                    new XElement("TileCaptionUppercase", NG.BoolToString((bool)this.checkBoxUppercaseCaption.IsChecked)),
                    new XElement("TileCaptionAlignment", NG.EnumToString((NGPluginParagraphTileAudio.Alignments)this.comboBoxAlignmentCaption.SelectedValue)),
                    new XElement("TileSummaryBold", NG.BoolToString((bool)this.checkBoxBoldSummary.IsChecked)),
                    new XElement("TileSummaryColor", NGColor.ConvertRGBToWebColor(this.colorSelectorSummary.SelectedColor)),
                    new XElement("TileSummarySize", NG.IntToString(Convert.ToInt32(this.comboBoxSizeSummary.SelectedValue))),
                    new XElement("TileSummaryUppercase", NG.BoolToString((bool)this.checkBoxUppercaseSummary.IsChecked)),
                    new XElement("TileSummaryAlignment", NG.EnumToString((NGPluginParagraphTileAudio.Alignments)this.comboBoxAlignmentSummary.SelectedValue)),
                    new XElement("TileControlColor", NGColor.ConvertRGBToWebColor(this.colorSelectorControllerColor.SelectedColor)),
                    new XElement("TileControlBackground", NGColor.ConvertRGBToWebColor(this.colorSelectorControllerBackground.SelectedColor)),
                    new XElement("TileControlSize", NG.IntToString(this.textBoxControllerSize.Value == null ? 48 : (int)this.textBoxControllerSize.Value)),
                    new XElement("TilePictureWidth", NG.IntToString((int)this.sliderPictureWidth.Value)),
                    new XElement("TileControlAlignment", NG.EnumToString((NGPluginParagraphTileAudio.Alignments)this.comboBoxAlignmentControls.SelectedValue)),
                    new XElement("TileHover", NG.BoolToString((bool)this.checkBoxHover.IsChecked))
                );
            }
            // Applies only the elements that are present, and every control without a matching
            // element keeps its current value. An enum text that cannot be parsed falls back to
            // the default given in each line, for example PictureLeftTextRight for the layout or
            // Ratio3by2 for the desktop ratio. An unreadable colour falls back to the RGB value
            // given in that line.
            set
            {
                // Background colour is applied before the fade block below. That order matters
                // because the plain colour branch copies colorSelectorBackgroundColor into the
                // fade picker, and it must see the newly pasted colour rather than the old one.
                if (value.Element("TileLayout") != null) this.comboBoxLayout.SelectedValue = NG.StringToEnum<NGPluginParagraphTileAudio.Layouts>(value.Element("TileLayout").Value, NGPluginParagraphTileAudio.Layouts.PictureLeftTextRight);
                // Desktop and mobile ratios fall back to different defaults when their text cannot
                // be parsed: Ratio3by2 for desktop and Ratio4by3 for mobile.
                if (value.Element("TileRatio") != null) this.comboBoxRatioDesktop.SelectedRatio = NG.StringToEnum<NGPicture.CropSetting.CropRatios>(value.Element("TileRatio").Value, NGPicture.CropSetting.CropRatios.Ratio3by2);
                if (value.Element("TileRatioMobile") != null) this.comboBoxRatioMobile.SelectedRatio = NG.StringToEnum<NGPicture.CropSetting.CropRatios>(value.Element("TileRatioMobile").Value, NGPicture.CropSetting.CropRatios.Ratio4by3);
                // Numeric values go through NG.StringToInt with no default given in this class.
                // Rounded corners, padding and controller size use defaults only when their boxes
                // are empty at read time, not here.
                if (value.Element("TileRoundedCorners") != null) this.textBoxRoundedCorners.Value = NG.StringToInt(value.Element("TileRoundedCorners").Value);
                if (value.Element("TilePadding") != null) this.textBoxPadding.Value = NG.StringToInt(value.Element("TilePadding").Value);
                if (value.Element("TileShadow") != null) this.sliderShadow.Value = NG.StringToInt(value.Element("TileShadow").Value);
                if (value.Element("TileBackgroundColor") != null) this.colorSelectorBackgroundColor.SelectedColor = NGColor.ConvertWebColorToRGB(value.Element("TileBackgroundColor").Value, System.Windows.Media.Color.FromRgb((byte)(87), (byte)(121), (byte)(163)));
                if (value.Element("TileBackgroundColorFade") != null)
                {
                    // Parses with Transparent as the fallback, so both an explicit Transparent and
                    // unreadable fade text select plain colour mode. This mirrors WriteToControls,
                    // so a pasted plain background and a loaded one put the radio buttons and fade
                    // picker in the same state.
                    System.Windows.Media.Color temp = NGColor.ConvertWebColorToRGB(value.Element("TileBackgroundColorFade").Value, Colors.Transparent);
                    if (temp == Colors.Transparent)
                    {
                        this.radioButtonColor.IsChecked = true;
                        this.colorSelectorBackgroundFade.SelectedColor = this.colorSelectorBackgroundColor.SelectedColor;
                    }
                    else
                    {
                        this.radioButtonFade.IsChecked = true;
                        this.colorSelectorBackgroundFade.SelectedColor = temp;
                    }
                }
                if (value.Element("TileCaptionBold") != null) this.checkBoxBoldCaption.IsChecked = NG.StringToBool(value.Element("TileCaptionBold").Value);
                // Caption and summary text colours and the controller colour fall back to white
                // when unreadable. Tile background and controller background fall back to the same
                // blue RGB value.
                if (value.Element("TileCaptionColor") != null) this.colorSelectorCaption.SelectedColor = NGColor.ConvertWebColorToRGB(value.Element("TileCaptionColor").Value, System.Windows.Media.Color.FromRgb((byte)(255), (byte)(255), (byte)(255)));
                // Cast to double, as in WriteToControls, before selecting the font size.
                if (value.Element("TileCaptionSize") != null) this.comboBoxSizeCaption.SelectedValue = (double)NG.StringToInt(value.Element("TileCaptionSize").Value);
                if (value.Element("TileCaptionUppercase") != null) this.checkBoxUppercaseCaption.IsChecked = NG.StringToBool(value.Element("TileCaptionUppercase").Value);
                if (value.Element("TileCaptionAlignment") != null) this.comboBoxAlignmentCaption.SelectedValue = NG.StringToEnum<NGPluginParagraphTileAudio.Alignments>(value.Element("TileCaptionAlignment").Value, NGPluginParagraphTileAudio.Alignments.Left);
                if (value.Element("TileSummaryBold") != null) this.checkBoxBoldSummary.IsChecked = NG.StringToBool(value.Element("TileSummaryBold").Value);
                if (value.Element("TileSummaryColor") != null) this.colorSelectorSummary.SelectedColor = NGColor.ConvertWebColorToRGB(value.Element("TileSummaryColor").Value, System.Windows.Media.Color.FromRgb((byte)(255), (byte)(255), (byte)(255)));
                if (value.Element("TileSummarySize") != null) this.comboBoxSizeSummary.SelectedValue = (double)NG.StringToInt(value.Element("TileSummarySize").Value);
                if (value.Element("TileSummaryUppercase") != null) this.checkBoxUppercaseSummary.IsChecked = NG.StringToBool(value.Element("TileSummaryUppercase").Value);
                if (value.Element("TileSummaryAlignment") != null) this.comboBoxAlignmentSummary.SelectedValue = NG.StringToEnum<NGPluginParagraphTileAudio.Alignments>(value.Element("TileSummaryAlignment").Value, NGPluginParagraphTileAudio.Alignments.Left);
                if (value.Element("TileControlColor") != null) this.colorSelectorControllerColor.SelectedColor = NGColor.ConvertWebColorToRGB(value.Element("TileControlColor").Value, System.Windows.Media.Color.FromRgb((byte)(255), (byte)(255), (byte)(255)));
                if (value.Element("TileControlBackground") != null) this.colorSelectorControllerBackground.SelectedColor = NGColor.ConvertWebColorToRGB(value.Element("TileControlBackground").Value, System.Windows.Media.Color.FromRgb((byte)(87), (byte)(121), (byte)(163)));
                if (value.Element("TileControlSize") != null) this.textBoxControllerSize.Value = NG.StringToInt(value.Element("TileControlSize").Value);
                // Applied even if the layout pasted above has disabled the slider, matching how
                // WriteToControls keeps the stored width.
                if (value.Element("TilePictureWidth") != null) this.sliderPictureWidth.Value = NG.StringToInt(value.Element("TilePictureWidth").Value);
                // The controls alignment falls back to Right, unlike caption and summary
                // alignment, which fall back to Left.
                if (value.Element("TileControlAlignment") != null) this.comboBoxAlignmentControls.SelectedValue = NG.StringToEnum<NGPluginParagraphTileAudio.Alignments>(value.Element("TileControlAlignment").Value, NGPluginParagraphTileAudio.Alignments.Right);
                if (value.Element("TileHover") != null) this.checkBoxHover.IsChecked = NG.StringToBool(value.Element("TileHover").Value);
            }
        }

        /// <summary>
        /// Keeps the picture selector's crop ratio equal to the chosen desktop ratio whenever the
        /// selection changes. The mobile ratio combo box has no such handler here, so it does not
        /// change the crop ratio.
        /// </summary>
        private void ComboBoxRatioDesktop_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.pictureSelector.CropRatio = this.comboBoxRatioDesktop.SelectedRatio;
        }
    }
}
