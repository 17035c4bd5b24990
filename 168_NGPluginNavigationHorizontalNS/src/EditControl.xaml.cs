/*
 * Edits the settings of a horizontal navigation menu that is held as one text line in a
 * PropertyItemNavigation. The constructor that takes an item fills the level list, subscribes to
 * the item's ValueChanged event and calls Update. Update parses the line into currentValue and
 * copies each field into its control. Each control handler compares its control with the matching
 * field of currentValue. Only on a difference does it store the field and assign
 * currentValue.ToString() to PropertyItem.Value. currentValue is the state all members share:
 * Update replaces it, and the handlers change it in place.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ZalvaRo.UI;

namespace NGPluginNavigationHorizontalNS
{
    /// <summary>
    /// Edit panel of the horizontal menu: shows the fields of one NGValueHorizontal and writes the
    /// whole line back into the navigation property on every change.
    /// </summary>
    public partial class EditControl : UserControl
    {
        /// <summary>
        /// Set only by the constructor that takes an item, and set before Update runs, because
        /// Update and every handler read it.
        /// </summary>
        public PropertyItemNavigation PropertyItem { get; private set; }

        /// <summary>
        /// Starts as a value built from the bare plugin ID, using the same constructor Update calls
        /// with a full line. It stays in use while the property holds no value of this plugin, and
        /// any handler that fires then writes this value's line over the property.
        /// </summary>
        NGValueHorizontal currentValue = new NGValueHorizontal(NGPluginNavigationHorizontal.ID);

        public EditControl()
        {
            InitializeComponent();

            // Entries 1 to 10; entry index i stands for level i + 1.
            for (int i = 1; i <= 10; i++)
            {
                // The "level" resource is a format string filled with the entry's number.
                // FindResource throws if the key cannot be found, so the resource must be
                // reachable from this control.
                comboBoxLevel.Items.Add(string.Format((string)FindResource("level"), i));
            }
        }

        public EditControl(PropertyItemNavigation propertyItem)
            : this()
        {
            PropertyItem = propertyItem;
            // Subscribing before the first Update means every later ValueChanged of the item
            // reloads the controls through propertyItem_ValueChanged.
            propertyItem.ValueChanged += propertyItem_ValueChanged;

            // Fills the controls from the value the item holds at construction.
            Update();
        }

        /// <summary>
        /// Loads the controls from a value of this plugin; the handlers compare with currentValue,
        /// so setting the controls writes nothing back.
        /// </summary>
        private void Update()
        {
            // A value of another plugin leaves currentValue and all controls as they were. The
            // prefix test is the only check of which plugin owns the line.
            if (PropertyItem.Value.StartsWith(NGPluginNavigationHorizontal.ID))
            {
                // Parsing the whole line again replaces currentValue, so after a reload it mirrors
                // the property field by field.
                currentValue = new NGValueHorizontal(PropertyItem.Value);

                colorSelectorText.SelectedColor = currentValue.ColorText;
                colorSelectorBorder.SelectedColor = currentValue.ColorBorder;
                colorSelectorTextHover.SelectedColor = currentValue.ColorTextHover;
                colorSelectorTextActive.SelectedColor = currentValue.ColorTextActive;
                comboBoxFontFamily.SelectedFontFamily = currentValue.FontFamily;
                comboBoxFontSize.SelectedFontSize = currentValue.FontSize;
                checkBoxBold.IsChecked = currentValue.Bold;
                checkBoxItalic.IsChecked = currentValue.Italic;
                checkBoxUppercase.IsChecked = currentValue.Uppercase;
                // Level 3 selects index 2. A level outside 1 to 10, say 0 or 11, selects the first
                // entry, but currentValue keeps the out-of-range number. The level handler's
                // comparison then finds a difference and stores 1 when it runs.
                if (currentValue.Level >= 1 && currentValue.Level <= 10)
                {
                    comboBoxLevel.SelectedIndex = currentValue.Level - 1;
                }
                else
                {
                    comboBoxLevel.SelectedIndex = 0;
                }
                editorBackgroundHover.SelectedBackground = currentValue.BackgroundHover;
                editorBackgroundActive.SelectedBackground = currentValue.BackgroundActive;
                editorMargin.SelectedMargin = currentValue.Margin;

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

                // The search settings show only while the search box is switched on.
                var visibility = NGUI.BoolToVisibilty(currentValue.ShowSearch);
                // Visibility is set only in Update, so the search rows follow the check box once a
                // ValueChanged of the item reloads the controls.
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
        /// Does not look at which item changed; it always reloads from PropertyItem.
        /// </summary>
        private void propertyItem_ValueChanged(PropertyItem changedItem)
        {
            Update();
        }

        private void comboBoxLevel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The list index is one below the level: choosing the fourth entry (index 3) stores
            // level 4. With no selection the index is -1, so the comparison is made against level
            // 0.
            if (currentValue.Level != comboBoxLevel.SelectedIndex + 1)
            {
                currentValue.Level = comboBoxLevel.SelectedIndex + 1;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void colorSelectorText_ColorChanged(Color color)
        {
            // The color argument is not used: the selector's SelectedColor is both compared and
            // stored. The other color handlers below follow the same pattern.
            if (currentValue.ColorText != colorSelectorText.SelectedColor)
            {
                currentValue.ColorText = colorSelectorText.SelectedColor;
                PropertyItem.Value = currentValue.ToString();
            }
        }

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
            // IsChecked is a nullable bool. A null third state compares as different from both
            // true and false and is stored as false; the italic, uppercase and search check boxes
            // follow the same rule.
            if (currentValue.Bold != checkBoxBold.IsChecked)
            {
                currentValue.Bold = (checkBoxBold.IsChecked == true);
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void checkBoxItalic_Click(object sender, RoutedEventArgs e)
        {
            if (currentValue.Italic != checkBoxItalic.IsChecked)
            {
                currentValue.Italic = (checkBoxItalic.IsChecked == true);
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void checkBoxUppercase_Click(object sender, RoutedEventArgs e)
        {
            if (currentValue.Uppercase != checkBoxUppercase.IsChecked)
            {
                currentValue.Uppercase = (checkBoxUppercase.IsChecked == true);
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void editorMargin_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The editor reports changes of any of its properties by name, and only SelectedMargin
            // is acted on. Equals compares the margin values, so an equal margin loaded by Update
            // writes nothing.
            if (e.PropertyName == "SelectedMargin" && !currentValue.Margin.Equals(editorMargin.SelectedMargin))
            {
                currentValue.Margin = editorMargin.SelectedMargin;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void colorSelectorBorder_ColorChanged(Color color)
        {
            if (currentValue.ColorBorder != colorSelectorBorder.SelectedColor)
            {
                currentValue.ColorBorder = colorSelectorBorder.SelectedColor;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void colorSelectorTextHover_ColorChanged(Color color)
        {
            if (currentValue.ColorTextHover != colorSelectorTextHover.SelectedColor)
            {
                currentValue.ColorTextHover = colorSelectorTextHover.SelectedColor;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void editorBackgroundHover_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Uses the same name filter as the margin editor, here for the hover background's
            // SelectedBackground.
            if (e.PropertyName == "SelectedBackground" && !currentValue.BackgroundHover.Equals(editorBackgroundHover.SelectedBackground))
            {
                currentValue.BackgroundHover = editorBackgroundHover.SelectedBackground;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void colorSelectorTextActive_ColorChanged(Color color)
        {
            if (currentValue.ColorTextActive != colorSelectorTextActive.SelectedColor)
            {
                currentValue.ColorTextActive = colorSelectorTextActive.SelectedColor;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void editorBackgroundActive_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Same filter and comparison as the hover background, applied to the active
            // background.
            if (e.PropertyName == "SelectedBackground" && !currentValue.BackgroundActive.Equals(editorBackgroundActive.SelectedBackground))
            {
                currentValue.BackgroundActive = editorBackgroundActive.SelectedBackground;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void checkBoxShowSearch_Click(object sender, RoutedEventArgs e)
        {
            if (currentValue.ShowSearch != checkBoxShowSearch.IsChecked)
            {
                // Only the flag is stored here; the search rows' visibility changes in Update.
                currentValue.ShowSearch = (checkBoxShowSearch.IsChecked == true);
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void colorSelectorSearch_ColorChanged(Color color)
        {
            if (currentValue.SearchColor != colorSelectorSearch.SelectedColor)
            {
                currentValue.SearchColor = colorSelectorSearch.SelectedColor;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void editorBackgroundSearch_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedBackground" && !currentValue.SearchBackground.Equals(editorBackgroundSearch.SelectedBackground))
            {
                currentValue.SearchBackground = editorBackgroundSearch.SelectedBackground;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void colorSelectorSearchBorder_ColorChanged(Color color)
        {
            if (currentValue.SearchBorderColor != colorSelectorSearchBorder.SelectedColor)
            {
                currentValue.SearchBorderColor = colorSelectorSearchBorder.SelectedColor;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void editorSearchBorderWidth_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The border width is edited with a margin editor, so the change arrives under the
            // name SelectedMargin.
            if (e.PropertyName == "SelectedMargin" && !currentValue.SearchBorderWidth.Equals(editorSearchBorderWidth.SelectedMargin))
            {
                currentValue.SearchBorderWidth = editorSearchBorderWidth.SelectedMargin;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void editorSearchRoundedCorners_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change named SelectedRoundedCorners is stored.
            if (e.PropertyName == "SelectedRoundedCorners" && !currentValue.SearchRoundedCorners.Equals(editorSearchRoundedCorners.SelectedRoundedCorners))
            {
                currentValue.SearchRoundedCorners = editorSearchRoundedCorners.SelectedRoundedCorners;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void comboBoxStyleSelectorSearch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Stores the UID the style selector reports for the chosen entry.
            if (currentValue.SearchStyle != comboBoxStyleSelectorSearch.SelectedUID)
            {
                currentValue.SearchStyle = comboBoxStyleSelectorSearch.SelectedUID;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        // An empty number box gives null and is skipped until a number is entered.
        private void textBoxSearchTop_ValueChanged(object sender, RoutedEventArgs e)
        {
            if (currentValue.SearchTop != textBoxSearchTop.Value && textBoxSearchTop.Value != null)
            {
                // Once the null check has passed, the cast turns the box's nullable value into the
                // int the field holds.
                currentValue.SearchTop = (int)textBoxSearchTop.Value;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void textBoxSearchRight_ValueChanged(object sender, RoutedEventArgs e)
        {
            // Same null rule and cast as the top offset.
            if (currentValue.SearchRight != textBoxSearchRight.Value && textBoxSearchRight.Value != null)
            {
                currentValue.SearchRight = (int)textBoxSearchRight.Value;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void textBoxSearchWidth_ValueChanged(object sender, RoutedEventArgs e)
        {
            // Same null rule and cast as the top offset, here for the search box width.
            if (currentValue.SearchWidth != textBoxSearchWidth.Value && textBoxSearchWidth.Value != null)
            {
                currentValue.SearchWidth = (int)textBoxSearchWidth.Value;
                PropertyItem.Value = currentValue.ToString();
            }
        }
    }
}
