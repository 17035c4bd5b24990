/*
 * Edits one NGFont and exposes it as SelectedFont with change notification. The font covers
 * family, size, bold, italic, upper case, color and letter spacing. Each control handler rebuilds
 * a whole NGFont from the current font with one field replaced and assigns it. The setter then
 * raises PropertyChanged, and Update writes every field back into the controls. Because the
 * handlers compare first, that write-back finds equal values and does not reassign. Letter spacing
 * is stored as an int in tenths and shown on the slider divided by ten.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;


namespace ZalvaRo.UI
{
    public partial class EditorFont : UserControl, INotifyPropertyChanged
    {
        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(EditorFont), new UIPropertyMetadata(null));

        /// <summary>
        /// The current font. Update reads this field directly; edits go through SelectedFont so the
        /// equality check runs.
        /// </summary>
        NGFont selectedFont;

        public EditorFont()
        {
            InitializeComponent();
            Update();
        }


        public NGFont SelectedFont
        {
            get { return selectedFont; }
            // An equal value is ignored, with no notification and no Update, which ends the
            // control round trip.
            set
            {
                if (!selectedFont.Equals(value))
                {
                    selectedFont = value;
                    OnPropertyChanged("SelectedFont");
                    Update();
                }
            }
        }

        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        private void sliderLetterSpacing_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Converts the slider value to tenths. For example, a slider at 1.25 gives (int)12.5 =
            // 12. Update then moves the slider to 1.2, which maps back to 12, so no further
            // assignment happens. The color comes from the text color picker here, not from
            // SelectedFont.
            if ((int)(sliderLetterSpacing.Value * 10) != SelectedFont.LetterSpacing)
            {
                SelectedFont = new NGFont(
                    SelectedFont.FontFamily,
                    SelectedFont.FontSize,
                    SelectedFont.Bold,
                    SelectedFont.Italic,
                    SelectedFont.UpperCase,
                    colorSelectorText.SelectedColor,
                    (int)(sliderLetterSpacing.Value * 10));
            }
        }

        private void colorSelectorText_ColorChanged(Color color)
        {
            // Takes the new color from the picker and the letter spacing from the slider.
            if (colorSelectorText.SelectedColor != SelectedFont.Color)
            {
                SelectedFont = new NGFont(
                    SelectedFont.FontFamily,
                    SelectedFont.FontSize,
                    SelectedFont.Bold,
                    SelectedFont.Italic,
                    SelectedFont.UpperCase,
                    colorSelectorText.SelectedColor,
                    (int)(sliderLetterSpacing.Value * 10));
            }
        }

        private void comboBoxFontFamily_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Every handler takes letter spacing from the slider rather than from SelectedFont, so
            // the new font carries whatever spacing the slider currently holds.
            if (comboBoxFontFamily.SelectedFontFamily != SelectedFont.FontFamily)
            {
                SelectedFont = new NGFont(
                    comboBoxFontFamily.SelectedFontFamily,
                    SelectedFont.FontSize,
                    SelectedFont.Bold,
                    SelectedFont.Italic,
                    SelectedFont.UpperCase,
                    SelectedFont.Color,
                    (int)(sliderLetterSpacing.Value * 10));
            }
        }

        private void comboBoxFontSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selected size is cast to int before comparing and storing, so a fractional size
            // loses its fraction, and two sizes that differ only below one compare equal.
            if ((int)comboBoxFontSize.SelectedFontSize != SelectedFont.FontSize)
            {
                SelectedFont = new NGFont(
                    SelectedFont.FontFamily,
                    (int)comboBoxFontSize.SelectedFontSize,
                    SelectedFont.Bold,
                    SelectedFont.Italic,
                    SelectedFont.UpperCase,
                    SelectedFont.Color,
                    (int)(sliderLetterSpacing.Value * 10));
            }
        }

        private void checkBoxBold_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a bool?; an unset box compares unequal and is stored as false through
            // "== true". The italic and upper-case handlers below work the same way.
            if (checkBoxBold.IsChecked != SelectedFont.Bold)
            {
                SelectedFont = new NGFont(
                    SelectedFont.FontFamily,
                    SelectedFont.FontSize,
                    checkBoxBold.IsChecked == true,
                    SelectedFont.Italic,
                    SelectedFont.UpperCase,
                    SelectedFont.Color,
                    (int)(sliderLetterSpacing.Value * 10));
            }
        }

        private void checkBoxItalic_Click(object sender, RoutedEventArgs e)
        {
            if (checkBoxItalic.IsChecked != SelectedFont.Italic)
            {
                SelectedFont = new NGFont(
                    SelectedFont.FontFamily,
                    SelectedFont.FontSize,
                    SelectedFont.Bold,
                    checkBoxItalic.IsChecked == true,
                    SelectedFont.UpperCase,
                    SelectedFont.Color,
                    (int)(sliderLetterSpacing.Value * 10));
            }
        }

        private void checkBoxUppercase_Click(object sender, RoutedEventArgs e)
        {
            if (checkBoxUppercase.IsChecked != SelectedFont.UpperCase)
            {
                SelectedFont = new NGFont(
                    SelectedFont.FontFamily,
                    SelectedFont.FontSize,
                    SelectedFont.Bold,
                    SelectedFont.Italic,
                    checkBoxUppercase.IsChecked == true,
                    SelectedFont.Color,
                    (int)(sliderLetterSpacing.Value * 10));
            }
        }

        /// <summary>
        /// Writes each field of the current font into its control, with the slider showing tenths
        /// divided by ten. Setting IsChecked does not raise Click, so only the combo boxes, color
        /// picker and slider can call back, and their handlers then find matching values.
        /// </summary>
        private void Update()
        {
            comboBoxFontFamily.SelectedFontFamily = selectedFont.FontFamily;
            comboBoxFontSize.SelectedFontSize = selectedFont.FontSize;
            checkBoxBold.IsChecked = selectedFont.Bold;
            checkBoxItalic.IsChecked = selectedFont.Italic;
            checkBoxUppercase.IsChecked = selectedFont.UpperCase;
            colorSelectorText.SelectedColor = selectedFont.Color;
            sliderLetterSpacing.Value = selectedFont.LetterSpacing / 10.0;
        }

        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
