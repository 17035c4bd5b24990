/*
 * Binds one navigation plugin's property string to a panel of WPF editors. Update parses
 * PropertyItem.Value into an NGValueHorizontalHierarchical and copies each field into its control:
 * text styles for two groups (A and B), a level, two margins and the search box settings. Each
 * change handler then writes the edited field back into that object and reassigns
 * PropertyItem.Value with its ToString() text. The ValueChanged subscription re-runs Update
 * whenever the property changes. Before writing, each handler compares the control with the stored
 * field, so a control that only echoes a value Update just gave it causes no write back.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo.UI;

namespace NGPluginNavigationHorizontalHierarchicalNS
{
    public partial class EditControl : UserControl
    {
        /// <summary>
        /// Working copy shared by Update and every handler. It starts as a value built from the
        /// plugin ID and is replaced each time Update parses a matching property string. Handlers
        /// that fire before that edit this initial object.
        /// </summary>
        NGValueHorizontalHierarchical currentValue = new NGValueHorizontalHierarchical(NGPluginNavigationHorizontalHierarchical.ID);

        /// <summary>
        /// Set only by the constructor that takes a property item. After the parameterless
        /// constructor alone it stays null, yet Update and every handler dereference it.
        /// </summary>
        public PropertyItemNavigation PropertyItem { get; private set; }
        /// <summary>
        /// Builds the XAML tree and fills the level list. The named controls used below only exist
        /// after InitializeComponent.
        /// </summary>
        public EditControl()
        {
            InitializeComponent();
            
            // Adds nine entries in order, so list index i-1 stands for level i. Update and
            // comboBoxLevel_SelectionChanged both rely on this mapping. The "level" resource is a
            // format string that gets i and i+1: for i = 3 it is formatted with 3 and 4.
            for (int i = 1; i <= 9; i++)
            {                
                comboBoxLevel.Items.Add(string.Format((string)FindResource("level"), i, i + 1));                
            }
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the controls and level entries exist
        /// before the event hook and the first Update run.
        /// </summary>
        public EditControl(PropertyItemNavigation propertyItem) : this()
        {
            this.PropertyItem = propertyItem;
            // Subscribes before the first Update, so later changes to the property also refresh
            // the controls.
            propertyItem.ValueChanged += propertyItem_ValueChanged;

            Update();
        }

        /// <summary>
        /// Loads the current property string into the controls. If the string lacks the expected
        /// prefix, nothing is parsed: the controls and currentValue keep whatever they held before.
        /// </summary>
        void Update()
        {
            if (PropertyItem.Value.StartsWith("NGPluginNavigationHorizontalHierarchical"))
            {                             
                // Replaces the working copy wholesale. Later comparisons in the handlers are made
                // against this freshly parsed state, not against earlier edits.
                currentValue = new NGValueHorizontalHierarchical(PropertyItem.Value);

                colorSelectorTextA.SelectedColor = currentValue.ColorTextA;
                colorSelectorTextHoverA.SelectedColor = currentValue.ColorTextHoverA;
                colorSelectorTextActiveA.SelectedColor = currentValue.ColorTextActiveA;
                comboBoxFontFamilyA.SelectedFontFamily = currentValue.FontFamilyA;
                comboBoxFontSizeA.SelectedFontSize = currentValue.FontSizeA;
                checkBoxBoldA.IsChecked = currentValue.BoldA;
                checkBoxItalicA.IsChecked = currentValue.ItalicA;
                checkBoxUppercaseA.IsChecked = currentValue.UppercaseA;
                
                colorSelectorTextB.SelectedColor = currentValue.ColorTextB;
                colorSelectorTextHoverB.SelectedColor = currentValue.ColorTextHoverB;
                colorSelectorTextActiveB.SelectedColor = currentValue.ColorTextActiveB;
                comboBoxFontFamilyB.SelectedFontFamily = currentValue.FontFamilyB;
                comboBoxFontSizeB.SelectedFontSize = currentValue.FontSizeB;
                checkBoxBoldB.IsChecked = currentValue.BoldB;
                checkBoxItalicB.IsChecked = currentValue.ItalicB;
                checkBoxUppercaseB.IsChecked = currentValue.UppercaseB;

                // Maps the stored level to a list index, clamping out-of-range values to the first
                // entry. Level 4 selects index 3. Level 0 or 12 selects index 0, which the list
                // shows as level 1.
                if (currentValue.Level >= 1 && currentValue.Level <= 9)
                {
                    comboBoxLevel.SelectedIndex = currentValue.Level - 1;
                }
                else
                {
                    comboBoxLevel.SelectedIndex = 0;
                }

                editorMarginA.SelectedMargin = currentValue.MarginA;
                editorMarginB.SelectedMargin = currentValue.MarginB;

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

                // One visibility value, taken from ShowSearch as parsed, is applied to every
                // search-related label and editor listed below. checkBoxShowSearch_Click does not
                // touch visibility itself. The panel only shows or hides once Update runs again
                // with the new property string.
                var visibility = NGUI.BoolToVisibilty(currentValue.ShowSearch);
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
        /// Runs for any change to the property, including those written by this control's own
        /// handlers, and re-parses the whole string.
        /// </summary>
        void propertyItem_ValueChanged(PropertyItem changedItem)
        {
            Update();
        }

        /// <summary>
        /// Color handlers ignore the color argument and read SelectedColor from the selector
        /// instead. The stored value and the property string then both come from the control's
        /// current state.
        /// </summary>
        void colorSelectorTextA_ColorChanged(System.Windows.Media.Color color)
        {
            // Skips the write when the selector already matches, so setting the selector inside
            // Update does not immediately rewrite the property with the same text.
            if (currentValue.ColorTextA != colorSelectorTextA.SelectedColor)
            {
                currentValue.ColorTextA = colorSelectorTextA.SelectedColor;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Font family and size handlers follow the same compare-then-write pattern, reading the
        /// combo box's selected value rather than the event arguments.
        /// </summary>
        void comboBoxFontFamilyA_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (currentValue.FontFamilyA != comboBoxFontFamilyA.SelectedFontFamily)
            {
                currentValue.FontFamilyA = comboBoxFontFamilyA.SelectedFontFamily;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        void comboBoxFontSizeA_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (currentValue.FontSizeA != comboBoxFontSizeA.SelectedFontSize)
            {
                currentValue.FontSizeA = comboBoxFontSizeA.SelectedFontSize;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void checkBoxBoldA_Click(object sender, RoutedEventArgs e)
        {
            // Parses as (BoldA != IsChecked) == true. A null IsChecked counts as unequal to either
            // bool, so it takes this branch and stores false. The same expression shape is used by
            // every check box handler below.
            if (currentValue.BoldA != checkBoxBoldA.IsChecked == true)
            {
                currentValue.BoldA = checkBoxBoldA.IsChecked == true;
                PropertyItem.Value = currentValue.ToString();
            }

        }

        /// <summary>
        /// Same pattern as the bold handler, applied to the italic flag of group A.
        /// </summary>
        private void checkBoxItalicA_Click(object sender, RoutedEventArgs e)
        {
            if (currentValue.ItalicA != checkBoxItalicA.IsChecked == true)
            {
                currentValue.ItalicA = checkBoxItalicA.IsChecked == true;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Same pattern, applied to the uppercase flag of group A.
        /// </summary>
        private void checkBoxUppercaseA_Click(object sender, RoutedEventArgs e)
        {
            if (currentValue.UppercaseA != checkBoxUppercaseA.IsChecked == true)
            {
                currentValue.UppercaseA = checkBoxUppercaseA.IsChecked == true;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Hover color for group A. Only a real difference from the stored color produces a new
        /// property string.
        /// </summary>
        private void colorSelectorTextHoverA_ColorChanged(System.Windows.Media.Color color)
        {
            if (currentValue.ColorTextHoverA != colorSelectorTextHoverA.SelectedColor)
            {
                currentValue.ColorTextHoverA = colorSelectorTextHoverA.SelectedColor;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Group B handlers mirror the group A ones field for field, each writing the full
        /// serialized value, not just the changed field.
        /// </summary>
        private void colorSelectorTextB_ColorChanged(System.Windows.Media.Color color)
        {
            if (currentValue.ColorTextB != colorSelectorTextB.SelectedColor)
            {
                currentValue.ColorTextB = colorSelectorTextB.SelectedColor;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        void comboBoxFontFamilyB_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (currentValue.FontFamilyB != comboBoxFontFamilyB.SelectedFontFamily)
            {
                currentValue.FontFamilyB = comboBoxFontFamilyB.SelectedFontFamily;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        void comboBoxFontSizeB_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (currentValue.FontSizeB != comboBoxFontSizeB.SelectedFontSize)
            {
                currentValue.FontSizeB = comboBoxFontSizeB.SelectedFontSize;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Same check box pattern as group A. A null IsChecked stores false for group B as well.
        /// </summary>
        private void checkBoxBoldB_Click(object sender, RoutedEventArgs e)
        {
            if (currentValue.BoldB != checkBoxBoldB.IsChecked == true)
            {
                currentValue.BoldB = checkBoxBoldB.IsChecked == true;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void checkBoxItalicB_Click(object sender, RoutedEventArgs e)
        {
            if (currentValue.ItalicB != checkBoxItalicB.IsChecked == true)
            {
                currentValue.ItalicB = checkBoxItalicB.IsChecked == true;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void checkBoxUppercaseB_Click(object sender, RoutedEventArgs e)
        {
            if (currentValue.UppercaseB != checkBoxUppercaseB.IsChecked == true)
            {
                currentValue.UppercaseB = checkBoxUppercaseB.IsChecked == true;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Hover color for group B, using the same guard as the other color handlers.
        /// </summary>
        private void colorSelectorTextHoverB_ColorChanged(System.Windows.Media.Color color)
        {
            if (currentValue.ColorTextHoverB != colorSelectorTextHoverB.SelectedColor)
            {
                currentValue.ColorTextHoverB = colorSelectorTextHoverB.SelectedColor;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Converts the list index back to a level using the index + 1 mapping from the
        /// constructor. With no selection, SelectedIndex is -1, so the level written becomes 0.
        /// </summary>
        private void comboBoxLevel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (currentValue.Level != comboBoxLevel.SelectedIndex + 1)
            {
                currentValue.Level = comboBoxLevel.SelectedIndex + 1;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// These editors raise PropertyChanged for more than one property. Only a "SelectedMargin"
        /// notification whose new value differs from the stored margin, compared with Equals, leads
        /// to a write.
        /// </summary>
        private void editorMarginA_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedMargin" && !currentValue.MarginA.Equals(editorMarginA.SelectedMargin))
            {
                currentValue.MarginA = editorMarginA.SelectedMargin;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Same filter as the group A margin, applied to the group B margin editor.
        /// </summary>
        private void editorMarginB_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedMargin" && !currentValue.MarginB.Equals(editorMarginB.SelectedMargin))
            {
                currentValue.MarginB = editorMarginB.SelectedMargin;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Stores the flag and rewrites the property. The search controls are shown or hidden
        /// later, when Update reapplies visibility from the reparsed value.
        /// </summary>
        private void checkBoxShowSearch_Click(object sender, RoutedEventArgs e)
        {
            if (currentValue.ShowSearch != checkBoxShowSearch.IsChecked == true)
            {
                currentValue.ShowSearch = checkBoxShowSearch.IsChecked == true;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Text color of the search box, following the same guarded color pattern.
        /// </summary>
        private void colorSelectorSearch_ColorChanged(System.Windows.Media.Color color)
        {
            if (currentValue.SearchColor != colorSelectorSearch.SelectedColor)
            {
                currentValue.SearchColor = colorSelectorSearch.SelectedColor;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Filters on the "SelectedBackground" property name. Background values are compared with
        /// Equals before the write.
        /// </summary>
        private void editorBackgroundSearch_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedBackground" && !currentValue.SearchBackground.Equals(editorBackgroundSearch.SelectedBackground))
            {
                currentValue.SearchBackground = editorBackgroundSearch.SelectedBackground;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void colorSelectorSearchBorder_ColorChanged(System.Windows.Media.Color color)
        {
            if (currentValue.SearchBorderColor != colorSelectorSearchBorder.SelectedColor)
            {
                currentValue.SearchBorderColor = colorSelectorSearchBorder.SelectedColor;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// The border width editor reports its value as SelectedMargin, so that is the property
        /// name this handler filters on.
        /// </summary>
        private void editorSearchBorderWidth_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedMargin" && !currentValue.SearchBorderWidth.Equals(editorSearchBorderWidth.SelectedMargin))
            {
                currentValue.SearchBorderWidth = editorSearchBorderWidth.SelectedMargin;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Filters on "SelectedRoundedCorners" and compares the corner settings with Equals before
        /// storing them.
        /// </summary>
        private void editorSearchRoundedCorners_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedRoundedCorners" && !currentValue.SearchRoundedCorners.Equals(editorSearchRoundedCorners.SelectedRoundedCorners))
            {
                currentValue.SearchRoundedCorners = editorSearchRoundedCorners.SelectedRoundedCorners;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Stores the selected style UID whenever it differs from the stored one.
        /// </summary>
        private void comboBoxStyleSelectorSearch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (currentValue.SearchStyle != comboBoxStyleSelectorSearch.SelectedUID)
            {
                currentValue.SearchStyle = comboBoxStyleSelectorSearch.SelectedUID;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// The numeric box's Value can be null. A null value passes the first comparison but is
        /// stopped by the inner check, so an empty box leaves the stored top offset and the
        /// property string unchanged.
        /// </summary>
        private void textBoxSearchTop_ValueChanged(object sender, RoutedEventArgs e)
        {
            if (currentValue.SearchTop != textBoxSearchTop.Value)
            {
                if (textBoxSearchTop.Value != null)
                {
                    currentValue.SearchTop = (int)textBoxSearchTop.Value;
                    PropertyItem.Value = currentValue.ToString();
                }
            }
        }

        /// <summary>
        /// Same null handling as the top offset: clearing the box keeps the previous right offset.
        /// </summary>
        private void textBoxSearchRight_ValueChanged(object sender, RoutedEventArgs e)
        {
            if (currentValue.SearchRight != textBoxSearchRight.Value)
            {
                if (textBoxSearchRight.Value != null)
                {
                    currentValue.SearchRight = (int)textBoxSearchRight.Value;
                    PropertyItem.Value = currentValue.ToString();
                }
            }
        }

        /// <summary>
        /// Same null handling for the search width: only a non-null number that differs from the
        /// stored width is written.
        /// </summary>
        private void textBoxSearchWidth_ValueChanged(object sender, RoutedEventArgs e)
        {
            if (currentValue.SearchWidth != textBoxSearchWidth.Value)
            {
                if (textBoxSearchWidth.Value != null)
                {
                    currentValue.SearchWidth = (int)textBoxSearchWidth.Value;
                    PropertyItem.Value = currentValue.ToString();
                }
            }
        }

        /// <summary>
        /// Active text color for group A, using the same guarded pattern as the other color
        /// handlers.
        /// </summary>
        private void colorSelectorTextActiveA_ColorChanged(System.Windows.Media.Color color)
        {
            if (currentValue.ColorTextActiveA != colorSelectorTextActiveA.SelectedColor)
            {
                currentValue.ColorTextActiveA = colorSelectorTextActiveA.SelectedColor;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        /// <summary>
        /// Active text color for group B, following the same compare-then-serialize steps as its
        /// group A counterpart.
        /// </summary>
        private void colorSelectorTextActiveB_ColorChanged(System.Windows.Media.Color color)
        {
            if (currentValue.ColorTextActiveB != colorSelectorTextActiveB.SelectedColor)
            {
                currentValue.ColorTextActiveB = colorSelectorTextActiveB.SelectedColor;
                PropertyItem.Value = currentValue.ToString();
            }
        }
    }
}
