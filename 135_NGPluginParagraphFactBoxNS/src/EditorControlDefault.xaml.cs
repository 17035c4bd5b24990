/*
 * Edits a fact box paragraph in the editor UI: WriteToControls copies every stored value of an
 * NGPluginParagraphFactBox into the controls and fills the style and alignment lists, and
 * ReadFromControls copies the control state back into the same paragraph. Two dependency
 * properties, a brush and a 0 to 1 opacity, follow the background colour picker and the opacity
 * slider so the control's own visuals can show them. Keywords have no control of their own:
 * WriteToControls takes a snapshot, the keyword extract handler appends selected text to a working
 * copy, and ReadFromControls writes them back only if they changed. WriteToControls has to run
 * first, since the keyword handler and ReadFromControls rely on the snapshot it takes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using ZalvaRo;

namespace NGPluginParagraphFactBoxNS
{
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        /// <summary>
        /// Working copy of the paragraph's comma-separated keywords, extended by
        /// htmlEditor_ExtractKeyword.
        /// </summary>
        string editedKeywords;
        /// <summary>
        /// Keywords as loaded by WriteToControls, compared with editedKeywords to decide whether
        /// ReadFromControls writes them back.
        /// </summary>
        string originalKeywords;
        
        /// <summary>
        /// Brush for the current background colour, SteelBlue until a colour is loaded or picked.
        /// </summary>
        public static readonly DependencyProperty BackgroundBrushProperty = DependencyProperty.Register("BackgroundBrush", typeof(SolidColorBrush), typeof(EditorControlDefault), new UIPropertyMetadata(System.Windows.Media.Brushes.SteelBlue));
        public SolidColorBrush BackgroundBrush
        {
            get { return (SolidColorBrush)GetValue(BackgroundBrushProperty); }
            set { SetValue(BackgroundBrushProperty, value); }
        }

        /// <summary>
        /// Background opacity on a 0 to 1 scale, while the paragraph stores a 0 to 100 integer; the
        /// default 0.2 matches the paragraph's default of 20.
        /// </summary>
        public static readonly DependencyProperty BackgroundOpacityProperty = DependencyProperty.Register("BackgroundOpacity", typeof(double), typeof(EditorControlDefault), new UIPropertyMetadata(0.2));
        public double BackgroundOpacity
        {
            get { return (double)GetValue(BackgroundOpacityProperty); }
            set { SetValue(BackgroundOpacityProperty, value); }
        }

        /// <summary>
        /// Keeps the session passed in by the factory on the base control.
        /// </summary>
        public EditorControlDefault(NGSession session)
        {
            InitializeComponent();
            this.Session = session;
        }

        /// <summary>
        /// Copies control state into the paragraph, which is cast with as and so is expected to be
        /// an NGPluginParagraphFactBox.
        /// </summary>
        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);
            NGPluginParagraphFactBox plugin = paragraph as NGPluginParagraphFactBox;

            plugin.FactText = this.htmlEditor.HTML;
            plugin.FactLink = linkSelector.SelectedLink.ToString();
            plugin.FactLinkText = textBoxLink.Text;
            plugin.ColorBackground = colorBackground.SelectedColor;
            plugin.ColorText = colorText.SelectedColor;
            plugin.ColorButtonBackground = colorButtonBackground.SelectedColor;
            plugin.ColorButtonText = colorButtonText.SelectedColor;
            plugin.ColorButtonHover = colorButtonHover.SelectedColor;
            plugin.Panorama = checkBoxPanorama.IsChecked.Value;
            // Slider values are doubles and the int casts truncate, so a slider resting at 799.6
            // stores 799.
            plugin.MaxWidth = (int)sliderMaxWidth.Value;
            // The alignment combo boxes list dictionary entries, and their selected value is
            // stored as the alignment string.
            plugin.ButtonAlignment = (string)comboBoxAlignment.SelectedValue;
            plugin.BackgroundStyle = (string)listBoxStyle.SelectedValue;
            // Stored as a 0 to 100 integer, unlike this control's 0 to 1 BackgroundOpacity
            // property.
            plugin.BackgroundOpacity = (int)sliderOpacity.Value;
            plugin.Icon = listBoxIcons.SelectedUID;
            plugin.ButtonIcon = listBoxButtonIcons.SelectedUID;
            plugin.ColorIcon = colorIcon.SelectedColor;
            plugin.IconWidth = (int)sliderIconWidth.Value;
            plugin.IconAlignment = (string)comboBoxIconAlignment.SelectedValue;
            plugin.PictureUID = pictureSelector.PictureUID;
            plugin.IconUID = iconSelector.PictureUID;
            plugin.RoundIcon = checkBoxRoundIcon.IsChecked.Value;

            // Keywords are written only when extraction changed them, so an untouched paragraph
            // keeps its value exactly as loaded.
            if (originalKeywords != editedKeywords)
            {
                plugin.Keywords = editedKeywords;
            }
        }

        /// <summary>
        /// Rebuilds the brush from the picker's current colour each time the colour changes.
        /// </summary>
        void colorBackground_ColorChanged(System.Windows.Media.Color color)
        {
            BackgroundBrush = new SolidColorBrush(colorBackground.SelectedColor);
        }

        /// <summary>
        /// Loads the paragraph into the controls and resets the keyword snapshot; lists get their
        /// items before their stored selections are applied.
        /// </summary>
        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);
            NGPluginParagraphFactBox plugin = paragraph as NGPluginParagraphFactBox;

            htmlEditor.HTML = plugin.FactText;
            linkSelector.SelectedLink = new NGLink(plugin.FactLink);
            textBoxLink.Text = plugin.FactLinkText;
            BackgroundBrush = new SolidColorBrush(colorBackground.SelectedColor);
            colorBackground.SelectedColor = plugin.ColorBackground;
            colorText.SelectedColor = plugin.ColorText;
            colorButtonBackground.SelectedColor = plugin.ColorButtonBackground;
            colorButtonText.SelectedColor = plugin.ColorButtonText;
            colorButtonHover.SelectedColor = plugin.ColorButtonHover;
            checkBoxPanorama.IsChecked = plugin.Panorama;
            sliderMaxWidth.Value = plugin.MaxWidth;
            sliderOpacity.Value = plugin.BackgroundOpacity;
            // Converts the stored percentage, so 20 becomes 0.2; dividing by 100.0 keeps the
            // result fractional instead of the integer division that would give 0.
            this.BackgroundOpacity = plugin.BackgroundOpacity / 100.0;
            // Each style name is followed by its dark variant; the list is filled before
            // SelectedValue is set so the stored style has an item to match.
            listBoxStyle.ItemsSource = new string[]{ "stars", "starsdark", "stage", "stagedark", "fade", "fadedark", "perspective", "perspectivedark", "bubbles", "bubblesdark", "swirl", "swirldark", "hypno", "hypnodark", "bliss", "blissdark", "dots", "dotsdark", "lines", "linesdark", "mesh", "meshdark", "plaid", "plaiddark", "diamonds", "diamondsdark", "idea", "ideadark", "flow", "flowdark", "rhythm", "rhythmdark", "circles", "circlesdark", "pinwheel", "pinwheeldark", "race", "racedark", "curves", "curvesdark", "grid", "griddark", "rings", "ringsdark", "wave", "wavedark", "pills", "pillsdark", "organic", "organicdark", "vortex", "vortexdark", "hollywood", "hollywooddark", "runway", "runwaydark", "sunrise", "sunrisedark", "slant", "slantdark", "matrix", "matrixdark", "trix", "trixdark", "worms", "wormsdark", "spring", "springdark", "anchor", "anchordark", "warpfield", "warpfielddark", "morph", "morphdark", "dotted", "dotteddark", "ocean", "oceandark", "zigzag", "zigzagdark", "spiro", "spirodark", "blox", "bloxdark", "halftone", "halftonedark", "nautilus", "nautilusdark", "shells", "shellsdark" };
            listBoxStyle.SelectedValue = plugin.BackgroundStyle;
            // Keys are the stored alignment values and the paired entries are captions from this
            // control's resources.
            comboBoxAlignment.ItemsSource = new Dictionary<string, string>()
            {
                { "left", (string)Resources["left"] },
                { "center", (string)Resources["center"] },
                { "right", (string)Resources["right"] }
            };
            // Icon alignment reuses the same dictionary, so both combo boxes offer the same three
            // keys.
            comboBoxIconAlignment.ItemsSource = comboBoxAlignment.ItemsSource;
            comboBoxAlignment.SelectedValue = plugin.ButtonAlignment;
            comboBoxIconAlignment.SelectedValue = plugin.IconAlignment;
            listBoxIcons.SelectedUID = plugin.Icon;
            listBoxButtonIcons.SelectedUID = plugin.ButtonIcon;
            colorIcon.SelectedColor = plugin.ColorIcon;
            sliderIconWidth.Value = plugin.IconWidth;
            pictureSelector.PictureUID = plugin.PictureUID;
            iconSelector.PictureUID = plugin.IconUID;
            checkBoxRoundIcon.IsChecked = plugin.RoundIcon;

            // Both copies start equal, so ReadFromControls leaves keywords alone unless extraction
            // changes editedKeywords.
            editedKeywords = plugin.Keywords;
            originalKeywords = plugin.Keywords;
        }

        private void listBoxStyle_Loaded(object sender, RoutedEventArgs e)
        {
            // scroll current style into view
            listBoxStyle.ScrollIntoView(listBoxStyle.SelectedItem);
        }


        /// <summary>
        /// Switches the tab control to the design tab.
        /// </summary>
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            tabControl.SelectedItem = tabItemDesign;
        }

        /// <summary>
        /// Keeps BackgroundOpacity in step with the slider while it moves, so 45 gives 0.45.
        /// </summary>
        private void sliderOpacity_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            BackgroundOpacity = sliderOpacity.Value / 100;
        }

        /// <summary>
        /// Switches the tab control to the icon tab.
        /// </summary>
        private void HyperlinkIcon_Click(object sender, RoutedEventArgs e)
        {
            tabControl.SelectedItem = tabItemIcon;
        }

        /// <summary>
        /// Adds the trimmed selection of the HTML editor to editedKeywords unless it is blank or
        /// already listed.
        /// </summary>
        private void htmlEditor_ExtractKeyword(object sender, RoutedEventArgs e)
        {
            string selection = htmlEditor.richTextBoxHTML.Selection.Text.Trim();
            if (selection != "")
            {
                // Entries are trimmed and compared ignoring case in the current culture, so with
                // keywords "Apple, pear" a selection of "PEAR" changes nothing, while "plum" gives
                // "Apple, pear, plum".
                string[] keywordsList = editedKeywords.Split(new char[] { ',' });
                bool keywordExists = false;
                foreach (string keyword in keywordsList)
                {
                    if (keyword.Trim().Equals(selection, StringComparison.CurrentCultureIgnoreCase))
                    {
                        keywordExists = true;
                        break;
                    }
                }
                if (!keywordExists)
                {
                    // A blank list takes the selection alone, so no leading comma appears.
                    if (editedKeywords.Trim() == "")
                    {
                        editedKeywords = selection;
                    }
                    else
                    {
                        editedKeywords += ", " + selection;
                    }
                }
            }
        }
    }

}
