/*
 * Binds the editor controls to the string value of a navigation property item. The item's string
 * is parsed into the NGValueCommon held in currentValue, and Update copies its fields into the
 * controls. Each control handler changes one field, then serializes the whole struct back into
 * PropertyItem.Value. The item's ValueChanged event calls Update again, so changes made outside
 * this control reach the controls. Only the constructor that takes an item sets PropertyItem,
 * which every handler dereferences.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using ZalvaRo;
using ZalvaRo.UI;
using System.Collections.Generic;

namespace NGPluginNavigationCommonNS {
    /// <summary>
    /// Interaction logic for EditControl.xaml
    /// </summary>
    public partial class EditControl: UserControl {
        public PropertyItemNavigation PropertyItem { get; private set; }
        /// <summary>
        /// Built from the ID alone, which splits into one field instead of twelve, so this starts
        /// at the NGValueCommon defaults: black text, Tahoma 12, centered, pipe separator and
        /// underline on hover. Update replaces it only when the item's value carries the plugin
        /// prefix.
        /// </summary>
        private NGValueCommon currentValue = new NGValueCommon(NGPluginNavigationCommon.ID);
        public EditControl() {
            InitializeComponent();
        }
        public EditControl(PropertyItemNavigation propertyItem)
            : this() {
            PropertyItem = propertyItem;
            // Subscribing here, before the first Update, keeps the controls following later
            // changes to the item.
            propertyItem.ValueChanged += propertyItem_ValueChanged;
            Update();
        }

        private void Update() {
            // A value without the plugin prefix leaves currentValue and the controls unchanged. A
            // value with the prefix but not exactly twelve comma-separated fields still goes
            // through, and parses to the defaults.
            if (PropertyItem.Value.StartsWith("NGPluginNavigationCommon")) {
                // The control assignments below can raise their change handlers. Each handler
                // first compares the control with currentValue, which already holds the parsed
                // value, so these assignments do not write the property back.
                currentValue = new NGValueCommon(PropertyItem.Value);
                colorSelectorText.SelectedColor = currentValue.ColorText;
                colorSelectorTextHover.SelectedColor = currentValue.ColorTextHover;
                comboBoxFontFamily.SelectedFontFamily = currentValue.FontFamily;
                comboBoxFontSize.SelectedFontSize = currentValue.FontSize;
                checkBoxBold.IsChecked = currentValue.Bold;
                checkBoxItalic.IsChecked = currentValue.Italic;
                checkBoxUppercase.IsChecked = currentValue.Uppercase;
                comboBoxAlign.SelectedId = currentValue.Align;
                comboBoxSeparator.SelectedId = currentValue.Separator;
                checkBoxHoverUnderline.IsChecked = currentValue.UnderlineHover;
                checkBoxLightbox.IsChecked = currentValue.Lightbox;
            }
        }

        void propertyItem_ValueChanged(PropertyItem changedItem) {
            Update();
        }

        private void colorSelectorText_ColorChanged(Color color) {
            // Only a real difference is written back. The whole struct is serialized again, so one
            // edit rewrites all twelve fields of the string.
            if (currentValue.ColorText != colorSelectorText.SelectedColor) {
                currentValue.ColorText = colorSelectorText.SelectedColor;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void comboBoxFontFamily_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (currentValue.FontFamily != comboBoxFontFamily.SelectedFontFamily) {
                currentValue.FontFamily = comboBoxFontFamily.SelectedFontFamily;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void comboBoxFontSize_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (currentValue.FontSize != comboBoxFontSize.SelectedFontSize) {
                currentValue.FontSize = comboBoxFontSize.SelectedFontSize;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void checkBoxBold_Click(object sender, RoutedEventArgs e) {
            // IsChecked is a nullable bool. The lifted comparison treats an indeterminate (null)
            // state as different from both true and false, and GetValueOrDefault then stores it as
            // false.
            if (currentValue.Bold != checkBoxBold.IsChecked) {
                currentValue.Bold = checkBoxBold.IsChecked.GetValueOrDefault(false);
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void checkBoxItalic_Click(object sender, RoutedEventArgs e) {
            if (currentValue.Italic != checkBoxItalic.IsChecked) {
                currentValue.Italic = checkBoxItalic.IsChecked.GetValueOrDefault(false);
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void checkBoxUppercase_Click(object sender, RoutedEventArgs e) {
            if (currentValue.Uppercase != checkBoxUppercase.IsChecked) {
                currentValue.Uppercase = checkBoxUppercase.IsChecked.GetValueOrDefault(false);
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void colorSelectorTextHover_ColorChanged(Color color) {
            if (currentValue.ColorTextHover != colorSelectorTextHover.SelectedColor) {
                currentValue.ColorTextHover = colorSelectorTextHover.SelectedColor;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void comboBoxAlign_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // Align and Separator keep the selected id strings as they are, for example "center"
            // or "pipe" as in the defaults.
            if (currentValue.Align != comboBoxAlign.SelectedId) {
                currentValue.Align = comboBoxAlign.SelectedId;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void comboBoxSeparator_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (currentValue.Separator != comboBoxSeparator.SelectedId) {
                currentValue.Separator = comboBoxSeparator.SelectedId;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void checkBoxHoverUnderline_Click(object sender, RoutedEventArgs e) {
            if (currentValue.UnderlineHover != checkBoxHoverUnderline.IsChecked) {
                currentValue.UnderlineHover = checkBoxHoverUnderline.IsChecked.GetValueOrDefault(false);
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void checkBoxLightbox_Click(object sender, RoutedEventArgs e) {
            if (currentValue.Lightbox != checkBoxLightbox.IsChecked) {
                currentValue.Lightbox = checkBoxLightbox.IsChecked.GetValueOrDefault(false);
                PropertyItem.Value = currentValue.ToString();
            }
        }
    }
}
