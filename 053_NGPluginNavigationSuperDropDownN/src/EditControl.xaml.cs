/*
 * A WPF editor panel that shows one navigation property's serialized value in a set of controls
 * and writes the user's edits back as a string. Update parses PropertyItem.Value into currentValue
 * and copies each field into its matching control. Each change handler then compares its control
 * with currentValue, and only on a real difference stores the new value, reserializes the whole
 * object with ToString and assigns the string to PropertyItem.Value. The control subscribes to
 * PropertyItem.ValueChanged, so when that event is raised, including after the panel's own writes,
 * Update runs again and resets every control from the current string.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using ZalvaRo.UI;

namespace NGPluginNavigationSuperDropDownNS
{
    public partial class EditControl : UserControl
    {
        /// <summary>
        /// Starts as a value built from the plugin ID, so the handlers have an object to compare
        /// against even when Update never parses a stored string.
        /// </summary>
        NGValueSuperDropDown currentValue = new NGValueSuperDropDown(NGPluginNavigationSuperDropDown.ID);

        /// <summary>
        /// Set only by the parameterized constructor, and every handler reads or assigns it, so the
        /// control must be built through that constructor before any edit can succeed.
        /// </summary>
        public PropertyItemNavigation PropertyItem { get; private set; }


        public EditControl()
        {
            InitializeComponent();

            // Fills ten entries so that index i-1 holds level i, the mapping that Update (Level -
            // 1) and comboBoxLevel_SelectionChanged (SelectedIndex + 1) both rely on; the "level"
            // resource is a format string given i and i + 1, e.g. 3 and 4 for the third entry.
            for (int i = 1; i <= 10; i++)
            {
                comboBoxLevel.Items.Add(string.Format((string)FindResource("level"), i, i + 1));
            }
        }


        /// <summary>
        /// Chains to the parameterless constructor first, so the XAML controls and level entries
        /// exist before Update writes into them.
        /// </summary>
        public EditControl(PropertyItemNavigation propertyItem) : this()
        {
            this.PropertyItem = propertyItem;
            // Subscribing before the first Update means any later change to the property, from
            // outside or from this panel, refreshes the controls.
            PropertyItem.ValueChanged += PropertyItem_ValueChanged;
            Update();
        }


        private void Update()
        {
            // Strings without the plugin prefix are ignored: the controls keep what they showed
            // and currentValue is not replaced, so the next edit serializes the older object over
            // the stored string.
            if(PropertyItem.Value.StartsWith("NGPluginNavigationSuperDropDown"))
            {
                // currentValue is replaced before any control is set, so a change handler fired by
                // the assignments below finds its control equal to the new object and does not
                // write back.
                currentValue = new NGValueSuperDropDown(PropertyItem.Value);
                colorSelectorText.SelectedColor = currentValue.ColorText;
                colorSelectorBorder.SelectedColor = currentValue.ColorBorder;
                colorSelectorTextHover.SelectedColor = currentValue.ColorTextHover;
                colorSelectorTextActive.SelectedColor = currentValue.ColorTextActive;

                editorBackgroundHover.SelectedBackground = currentValue.BackgroundHover;
                editorBackgroundActive.SelectedBackground = currentValue.BackgroundActive;

                checkBoxAnimate.IsChecked = currentValue.Animate;

                soundSelectorSmall.SelectedUID = currentValue.Sound;

                comboBoxFontFamily.SelectedFontFamily = currentValue.FontFamily;
                comboBoxFontSize.SelectedFontSize = currentValue.FontSize;
                checkBoxBold.IsChecked = currentValue.Bold;
                checkBoxItalic.IsChecked = currentValue.Italic;
                checkBoxUppercase.IsChecked = currentValue.Uppercase;

                // A level outside 1..10 (say 0 or 12) shows the first entry, but
                // currentValue.Level keeps the stored number; if the selection actually changes to
                // index 0, the handler then sees 12 != 1 and writes level 1 back.
                if (currentValue.Level >= 1 && currentValue.Level <= 10)
                {
                    comboBoxLevel.SelectedIndex = currentValue.Level - 1;
                }
                else
                {
                    comboBoxLevel.SelectedIndex = 0;
                }

                editorBackground.SelectedBackground = currentValue.Background;

                editorMargin.SelectedMargin = currentValue.Margin;

                comboBoxFontFamilyHeadline.SelectedFontFamily = currentValue.FontFamilyHeadline;
                comboBoxFontSizeHeadline.SelectedFontSize = currentValue.FontSizeHeadline;
                checkBoxBoldHeadline.IsChecked = currentValue.BoldHeadline;
                checkBoxItalicHeadline.IsChecked = currentValue.ItalicHeadline;
                checkBoxUppercaseHeadline.IsChecked = currentValue.UppercaseHeadline;

                comboBoxCropRatio.SelectedRatio = currentValue.CropRatio;

                colorSelectorHeadline.SelectedColor = currentValue.ColorHeadline;

                checkBoxShowSearch.IsChecked = currentValue.ShowSearch;
                colorSelectorSearch.SelectedColor = currentValue.SearchColor;
                editorBackgroundSearch.SelectedBackground = currentValue.SearchBackground;
                colorSelectorSearchBorder.SelectedColor = currentValue.SearchBorderColor;
                editorSearchBorderWidth.SelectedMargin = currentValue.SearchBorderWidth;
                editorSearchRoundedCorners.SelectedRoundedCorners = currentValue.SearchRoundedCorners;
                comboBoxStyleSelectorSearch.SelectedUID = currentValue.SearchStyle;
                textBoxSearchTop.Value = currentValue.SearchTop;
                textBoxSearchRight.Value = currentValue.SearchRight;
                textBoxSearchWidth.Value = currentValue.SearchWidth;

                // One visibility derived from ShowSearch is applied to the search labels and
                // editors below; textBoxSearchTop and textBoxSearchRight are not switched
                // individually here, only gridMargin is.
                Visibility visibility = currentValue.ShowSearch.BoolToVisibilty();
                labelSearchColor.Visibility = visibility;
                colorSelectorSearch.Visibility = visibility;
                labelSearchBackground.Visibility = visibility;
                editorBackgroundSearch.Visibility = visibility;
                labelSearchBorder.Visibility = visibility;
                colorSelectorSearchBorder.Visibility = visibility;
                labelSearchBorderWidth.Visibility = visibility;
                editorSearchBorderWidth.Visibility = visibility;
                labelSearchRoundedCorners.Visibility = visibility;
                editorSearchRoundedCorners.Visibility = visibility;
                labelSearchStyle.Visibility = visibility;
                comboBoxStyleSelectorSearch.Visibility = visibility;
                labelSearchMargin.Visibility = visibility;
                gridMargin.Visibility = visibility;
                labelSearchWidth.Visibility = visibility;
                textBoxSearchWidth.Visibility = visibility;
            }
        }


        /// <summary>
        /// Every change to the property, including the ones this panel makes in its handlers,
        /// re-reads the whole value into the controls.
        /// </summary>
        private void PropertyItem_ValueChanged(PropertyItem changedItem)
        {
            Update();
        }


        /// <summary>
        /// Comparing first means a write happens only on a real difference, and each write
        /// reserializes every field of currentValue, not just the font family.
        /// </summary>
        private void comboBoxFontFamily_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (currentValue.FontFamily != comboBoxFontFamily.SelectedFontFamily)
            {
                currentValue.FontFamily = comboBoxFontFamily.SelectedFontFamily;

                PropertyItem.Value = currentValue.ToString();
            }
        }


        private void comboBoxFontSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (currentValue.FontSize != comboBoxFontSize.SelectedFontSize)
            {
                currentValue.FontSize = comboBoxFontSize.SelectedFontSize;

                PropertyItem.Value = currentValue.ToString();
            }
        }


        private void checkBoxBold_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so an indeterminate (null) box differs from both true
            // and false and takes this branch, and "== true" then stores false.
            if (currentValue.Bold != checkBoxBold.IsChecked)
            {
                currentValue.Bold = checkBoxBold.IsChecked == true;
                PropertyItem.Value = currentValue.ToString();
            }
        }


        private void checkBoxUppercase_Click(object sender, RoutedEventArgs e)
        {
            if (currentValue.Uppercase != checkBoxUppercase.IsChecked)
            {
                currentValue.Uppercase = checkBoxUppercase.IsChecked == true;
                PropertyItem.Value = currentValue.ToString();
            }
        }


        private void checkBoxItalic_Click(object sender, RoutedEventArgs e)
        {
            if (currentValue.Italic != checkBoxItalic.IsChecked)
            {
                currentValue.Italic = checkBoxItalic.IsChecked == true;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void comboBoxLevel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, which makes the computed level 0 and
            // writes that to the value.
            if (currentValue.Level != comboBoxLevel.SelectedIndex + 1)
            {
               currentValue.Level = comboBoxLevel.SelectedIndex + 1;

                PropertyItem.Value = currentValue.ToString();
            }
        }


        private void editorMargin_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // PropertyChanged is raised for any property of the editor, so only "SelectedMargin"
            // notifications are acted on.
            if (e.PropertyName == "SelectedMargin")
            {
                // The margins are compared with Equals rather than !=, and the editor's value is
                // copied into currentValue only when they differ.
                if (!currentValue.Margin.Equals(editorMargin.SelectedMargin))
                {
                    currentValue.Margin = editorMargin.SelectedMargin;
                    PropertyItem.Value = currentValue.ToString();
                }
            }
        }


        private void editorBackgroundHover_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Same pattern as the margin editor, filtered on "SelectedBackground" for the hover
            // background.
            if (e.PropertyName == "SelectedBackground")
            {
                if (!currentValue.BackgroundHover.Equals(editorBackgroundHover.SelectedBackground))
                {
                    currentValue.BackgroundHover = editorBackgroundHover.SelectedBackground;
                    PropertyItem.Value = currentValue.ToString();
                }
            }
        }


        private void editorBackground_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedBackground")
            {
                // Background is compared with Equals; an equal value, such as the one Update just
                // set, causes no write.
                if (!currentValue.Background.Equals(editorBackground.SelectedBackground))
                {
                    currentValue.Background = editorBackground.SelectedBackground;
                    PropertyItem.Value = currentValue.ToString();
                }
            }
        }


        /// <summary>
        /// The color selectors pass the new color as an argument, which is compared directly with
        /// the stored color.
        /// </summary>
        private void colorSelectorText_ColorChanged(System.Windows.Media.Color color)
        {
            if(currentValue.ColorText != color)
            {
                currentValue.ColorText = color;
                PropertyItem.Value = currentValue.ToString();
            }
        }


        private void colorSelectorBorder_ColorChanged(System.Windows.Media.Color color)
        {
            // Writes the border color only when it differs from the one in currentValue.
            if (currentValue.ColorBorder != color)
            {
                currentValue.ColorBorder = color;
                PropertyItem.Value = currentValue.ToString();
            }
        }


        private void colorSelectorTextHover_ColorChanged(System.Windows.Media.Color color)
        {
            // Same comparison for the text color shown on hover.
            if (currentValue.ColorTextHover != color)
            {
                currentValue.ColorTextHover = color;
                PropertyItem.Value = currentValue.ToString();
            }
        }


        private void checkBoxAnimate_Click(object sender, RoutedEventArgs e)
        {
            // Same nullable-bool comparison as the bold box: an indeterminate state is stored as
            // false.
            if (currentValue.Animate != checkBoxAnimate.IsChecked)
            {
                currentValue.Animate = checkBoxAnimate.IsChecked == true;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void soundSelectorSmall_SelectedSoundChanged(object sender, RoutedEventArgs e)
        {
            // The sound is held as the selector's UID, so the comparison and the stored value are
            // both that identifier.
            if (currentValue.Sound != soundSelectorSmall.SelectedUID)
            {
                currentValue.Sound = soundSelectorSmall.SelectedUID;
                PropertyItem.Value = currentValue.ToString();
            }
        }


        private void checkBoxBoldHeadline_Click(object sender, RoutedEventArgs e)
        {
            // The headline flags follow the body-text checkboxes, with a null IsChecked stored as
            // false.
            if (currentValue.BoldHeadline != checkBoxBoldHeadline.IsChecked)
            {
                currentValue.BoldHeadline = checkBoxBoldHeadline.IsChecked == true;
                PropertyItem.Value = currentValue.ToString();
            }
        }


        private void checkBoxItalicHeadline_Click(object sender, RoutedEventArgs e)
        {
            // Same handling for the italic headline flag.
            if (currentValue.ItalicHeadline != checkBoxItalicHeadline.IsChecked)
            {
                currentValue.ItalicHeadline = checkBoxItalicHeadline.IsChecked == true;
                PropertyItem.Value = currentValue.ToString();
            }
        }


        private void checkBoxUppercaseHeadline_Click(object sender, RoutedEventArgs e)
        {
            // Same handling for the uppercase headline flag.
            if (currentValue.UppercaseHeadline != checkBoxUppercaseHeadline.IsChecked)
            {
                currentValue.UppercaseHeadline = checkBoxUppercaseHeadline.IsChecked == true;
                PropertyItem.Value = currentValue.ToString();
            }
        }


        private void colorSelectorHeadline_ColorChanged(System.Windows.Media.Color color)
        {
            // Stores the headline color only when it differs from currentValue.ColorHeadline.
            if (currentValue.ColorHeadline != color)
            {
                currentValue.ColorHeadline = color;
                PropertyItem.Value = currentValue.ToString();
            }
        }


        private void comboBoxFontSizeHeadline_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Headline font size is compared and stored like the body font size above.
            if (currentValue.FontSizeHeadline != comboBoxFontSizeHeadline.SelectedFontSize)
            {
                currentValue.FontSizeHeadline = comboBoxFontSizeHeadline.SelectedFontSize;

                PropertyItem.Value = currentValue.ToString();
            }
        }


        private void comboBoxFontFamilyHeadline_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Headline font family follows the same compare-then-write steps as the body font
            // family.
            if (currentValue.FontFamilyHeadline != comboBoxFontFamilyHeadline.SelectedFontFamily)
            {
                currentValue.FontFamilyHeadline = comboBoxFontFamilyHeadline.SelectedFontFamily;

                PropertyItem.Value = currentValue.ToString();
            }
        }


        private void comboBoxCropRatio_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Stores the crop ratio only when the combo box selection differs from currentValue.
            if (currentValue.CropRatio != comboBoxCropRatio.SelectedRatio)
            {
                currentValue.CropRatio = comboBoxCropRatio.SelectedRatio;

                PropertyItem.Value = currentValue.ToString();
            }
        }


        private void checkBoxShowSearch_Click(object sender, RoutedEventArgs e)
        {
            // Only the value is written here; the search controls are shown or hidden later, when
            // Update runs again and recomputes the visibility from ShowSearch.
            if (currentValue.ShowSearch != checkBoxShowSearch.IsChecked)
            {
                currentValue.ShowSearch = checkBoxShowSearch.IsChecked == true;
                PropertyItem.Value = currentValue.ToString();
            }
        }


        private void colorSelectorSearch_ColorChanged(System.Windows.Media.Color color)
        {
            // Unlike the other color handlers, this one reads colorSelectorSearch.SelectedColor
            // rather than the color argument.
            if (currentValue.SearchColor != colorSelectorSearch.SelectedColor)
            {
                currentValue.SearchColor = colorSelectorSearch.SelectedColor;
                PropertyItem.Value = currentValue.ToString();
            }
        }


        private void editorBackgroundSearch_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedBackground")
            {
                // Filtered on "SelectedBackground", then compared with Equals against the stored
                // search background.
                if (!currentValue.SearchBackground.Equals(editorBackgroundSearch.SelectedBackground))
                {
                    currentValue.SearchBackground = editorBackgroundSearch.SelectedBackground;
                    PropertyItem.Value = currentValue.ToString();
                }
            }
        }


        private void colorSelectorSearchBorder_ColorChanged(System.Windows.Media.Color color)
        {
            // Also reads the selector's SelectedColor instead of the passed color.
            if (currentValue.SearchBorderColor != colorSelectorSearchBorder.SelectedColor)
            {
                currentValue.SearchBorderColor = colorSelectorSearchBorder.SelectedColor;
                PropertyItem.Value = currentValue.ToString();
            }
        }


        private void editorSearchBorderWidth_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The border width comes from a margin editor, so it listens for "SelectedMargin" and
            // stores that value as SearchBorderWidth.
            if (e.PropertyName == "SelectedMargin")
            {
                if (!currentValue.SearchBorderWidth.Equals(editorSearchBorderWidth.SelectedMargin))
                {
                    currentValue.SearchBorderWidth = editorSearchBorderWidth.SelectedMargin;
                    PropertyItem.Value = currentValue.ToString();
                }
            }
        }


        private void editorSearchRoundedCorners_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // This editor reports its value under "SelectedRoundedCorners", so only that name
            // triggers the comparison.
            if (e.PropertyName == "SelectedRoundedCorners")
            {
                if (!currentValue.SearchRoundedCorners.Equals(editorSearchRoundedCorners.SelectedRoundedCorners))
                {
                    currentValue.SearchRoundedCorners = editorSearchRoundedCorners.SelectedRoundedCorners;
                    PropertyItem.Value = currentValue.ToString();
                }
            }
        }


        private void comboBoxStyleSelectorSearch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The search style is held as the style selector's UID.
            if (currentValue.SearchStyle != comboBoxStyleSelectorSearch.SelectedUID)
            {
                currentValue.SearchStyle = comboBoxStyleSelectorSearch.SelectedUID;
                PropertyItem.Value = currentValue.ToString();
            }
        }


        private void textBoxSearchTop_ValueChanged(object sender, RoutedEventArgs e)
        {
            // A cleared box yields null, which differs from any stored number and passes this
            // test, but the inner check skips it, so the previous SearchTop stays in the value.
            if (currentValue.SearchTop != textBoxSearchTop.Value)
            {
                if (textBoxSearchTop.Value != null)
                {
                    // The cast is reached only for a non-null value, so it cannot fail on an empty
                    // box.
                    currentValue.SearchTop = (int)textBoxSearchTop.Value;
                    PropertyItem.Value = currentValue.ToString();
                }
            }
        }


        private void textBoxSearchRight_ValueChanged(object sender, RoutedEventArgs e)
        {
            // Same null handling as the top offset: an empty box leaves SearchRight unchanged.
            if (currentValue.SearchRight != textBoxSearchRight.Value)
            {
                if (textBoxSearchRight.Value != null)
                {
                    currentValue.SearchRight = (int)textBoxSearchRight.Value;
                    PropertyItem.Value = currentValue.ToString();
                }
            }
        }


        private void textBoxSearchWidth_ValueChanged(object sender, RoutedEventArgs e)
        {
            // Same null handling for the width: only a non-null number is stored and written.
            if (currentValue.SearchWidth != textBoxSearchWidth.Value)
            {
                if (textBoxSearchWidth.Value != null)
                {
                    currentValue.SearchWidth = (int)textBoxSearchWidth.Value;
                    PropertyItem.Value = currentValue.ToString();
                }
            }
        }


        private void colorSelectorTextActive_ColorChanged(System.Windows.Media.Color color)
        {
            // Stores the active text color only when it differs from the one in currentValue.
            if (currentValue.ColorTextActive != color)
            {
                currentValue.ColorTextActive = color;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void editorBackgroundActive_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Same "SelectedBackground" filter and Equals comparison for the active background.
            if (e.PropertyName == "SelectedBackground")
            {
                if (!currentValue.BackgroundActive.Equals(editorBackgroundActive.SelectedBackground))
                {
                    currentValue.BackgroundActive = editorBackgroundActive.SelectedBackground;
                    PropertyItem.Value = currentValue.ToString();
                }
            }
        }
    }
}
