/*
 * Provides the editor panel for a colored headline paragraph and a live preview of it.
 * WriteToControls copies a paragraph's font, two colors, alignment, gradient direction and
 * panorama flag into the controls. ReadFromControls writes the control state back into the
 * paragraph. Every control change handler funnels into UpdatePreview, which restyles the preview
 * text block from the current control values.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphColorHeadlineNS
{
    /// <summary>
    /// Interaktionslogik für EditorControlDefault.xaml
    /// </summary>
    public partial class EditorControlDefault
        : NGPluginParagraphEditorControl
    {
        /// <summary>
        /// ColorA and ColorB keep these gray defaults only until UpdatePreview first overwrites
        /// them with the two selected colors.
        /// </summary>
        public static readonly DependencyProperty ColorAProperty = DependencyProperty.Register(nameof(ColorA),
            typeof(Color), typeof(EditorControlDefault), new PropertyMetadata(Colors.DarkGray));

        public static readonly DependencyProperty ColorBProperty = DependencyProperty.Register(nameof(ColorB),
            typeof(Color), typeof(EditorControlDefault), new PropertyMetadata(Colors.LightGray));

        /// <summary>
        /// InitializeComponent runs first so the named controls exist before any other code touches
        /// them.
        /// </summary>
        public EditorControlDefault(NGSession session)
        {
            InitializeComponent();
            Session = session;
        }

        /// <summary>
        /// The paragraph must be an NGPluginParagraphColorHeadline; for any other type the cast
        /// yields null and the assignments below fail.
        /// </summary>
        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);

            var dpc = paragraph as NGPluginParagraphColorHeadline;

            // The slider value is truncated to an int, so 30.7 is stored as 30; each
            // IsChecked.Value throws if a checkbox is left in the indeterminate state.
            dpc.HeadlineFont = new NGFont
            {
                FontFamily = comboBoxFontFamily.SelectedFontFamily,
                Color = colorSelectorFirst.SelectedColor,
                FontSize = (int)sliderFontSize.Value,
                Bold = checkBoxBold.IsChecked.Value,
                Italic = checkBoxItalic.IsChecked.Value,
                UpperCase = checkBoxUppercase.IsChecked.Value
            };

            // The second selector's color is stored apart from the font color, which comes from
            // the first selector.
            dpc.HeadlineColor = colorSelectorSecond.SelectedColor;

            // Ausrichtung
            if (radioButtonLeft.IsChecked.Value) { dpc.HeadlineAlignment = "left"; }
            if (radioButtonCenter.IsChecked.Value) { dpc.HeadlineAlignment = "center"; }
            if (radioButtonRight.IsChecked.Value) { dpc.HeadlineAlignment = "right"; }

            // gradient Richtung
            if (radioButtonHorizontal.IsChecked.Value) { dpc.GradientDirection = "horizontal"; }
            // Each radio button is tested independently, so if none is checked GradientDirection
            // keeps its previous value, and if several are checked the last matching test wins.
            if (radioButtonVertical.IsChecked.Value) { dpc.GradientDirection = "vertical"; }

            if (radioButtonDown.IsChecked.Value) { dpc.GradientDirection = "down"; }
            if (radioButtonUp.IsChecked.Value) { dpc.GradientDirection = "up"; }

            if (radioButtonRadial.IsChecked.Value) { dpc.GradientDirection = "radial"; }

            dpc.Panorama = checkBoxPanorama.IsChecked.Value;
        }

        /// <summary>
        /// Mirrors ReadFromControls, using the same literal strings for alignment and direction.
        /// </summary>
        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);

            var dpc = paragraph as NGPluginParagraphColorHeadline;

            comboBoxFontFamily.SelectedFontFamily = dpc.HeadlineFont.FontFamily;
            sliderFontSize.Value = dpc.HeadlineFont.FontSize;

            colorSelectorFirst.SelectedColor = dpc.HeadlineFont.Color;
            colorSelectorSecond.SelectedColor = dpc.HeadlineColor;

            checkBoxBold.IsChecked = dpc.HeadlineFont.Bold;
            checkBoxItalic.IsChecked = dpc.HeadlineFont.Italic;
            checkBoxUppercase.IsChecked = dpc.HeadlineFont.UpperCase;

            // A stored value that matches none of these strings, such as "justify", checks no
            // radio button, so the previous selection stays visible.
            if (dpc.HeadlineAlignment == "left") radioButtonLeft.IsChecked = true;
            if (dpc.HeadlineAlignment == "center") radioButtonCenter.IsChecked = true;
            if (dpc.HeadlineAlignment == "right") radioButtonRight.IsChecked = true;

            if (dpc.GradientDirection == "horizontal") radioButtonHorizontal.IsChecked = true;
            if (dpc.GradientDirection == "vertical") radioButtonVertical.IsChecked = true;

            if (dpc.GradientDirection == "down") radioButtonDown.IsChecked = true;
            if (dpc.GradientDirection == "up") radioButtonUp.IsChecked = true;

            if (dpc.GradientDirection == "radial") radioButtonRadial.IsChecked = true;

            // Runs after fonts, colors and radio buttons are set so the preview reflects the
            // loaded paragraph; the preview does not read the panorama checkbox.
            UpdatePreview();

            checkBoxPanorama.IsChecked = dpc.Panorama;
        }

        public Color ColorA
        {
            get => (Color)GetValue(ColorAProperty);
            set => SetValue(ColorAProperty, value);
        }

        public Color ColorB
        {
            get => (Color)GetValue(ColorBProperty);
            set => SetValue(ColorBProperty, value);
        }

        /// <summary>
        /// Both color handlers, like the radio, combo box and slider handlers below, only trigger a
        /// full preview rebuild.
        /// </summary>
        private void ColorSelectorFirst_ColorChanged(Color color)
        {
            UpdatePreview();
        }

        private void ColorSelectorSecond_ColorChanged(Color color)
        {
            UpdatePreview();
        }

        private void UpdatePreview()
        {
            // Change events can fire while InitializeComponent is still loading the controls,
            // before the preview block has been assigned.
            if (textBlockPreview == null)
            {
                return;
            }

            // Setting the dependency properties pushes the two selected colors to anything bound
            // to ColorA and ColorB.
            ColorA = colorSelectorFirst.SelectedColor;
            ColorB = colorSelectorSecond.SelectedColor;

            // The caption text is read from the control's resources and uppercased only for
            // display when the checkbox is set.
            textBlockPreview.Text = checkBoxUppercase.IsChecked.Value ? ((string)Resources["caption"]).ToUpper() : (string)Resources["caption"];
            textBlockPreview.FontWeight = checkBoxBold.IsChecked.Value ? FontWeights.Bold : FontWeights.Normal;
            textBlockPreview.FontStyle = checkBoxItalic.IsChecked.Value ? FontStyles.Italic : FontStyles.Normal;
            textBlockPreview.FontFamily = new FontFamily(comboBoxFontFamily.SelectedFontFamily);
            textBlockPreview.FontSize = sliderFontSize.Value;

            // The foreground brush is picked from resources by the key of the checked direction;
            // if no direction is checked, the foreground stays unchanged.
            if (radioButtonHorizontal.IsChecked.Value) textBlockPreview.Foreground = (Brush)Resources["horizontal"];
            if (radioButtonVertical.IsChecked.Value) textBlockPreview.Foreground = (Brush)Resources["vertical"];

            if (radioButtonDown.IsChecked.Value) textBlockPreview.Foreground = (Brush)Resources["down"];
            if (radioButtonUp.IsChecked.Value) textBlockPreview.Foreground = (Brush)Resources["up"];

            if (radioButtonRadial.IsChecked.Value) textBlockPreview.Foreground = (Brush)Resources["radial"];
        }

        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            UpdatePreview();
        }

        private void ComboBoxFontFamily_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdatePreview();
        }

        private void SliderFontSize_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            UpdatePreview();
        }

    }
}
