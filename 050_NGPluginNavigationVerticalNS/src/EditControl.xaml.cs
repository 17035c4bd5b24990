/*
 * Binds one navigation property's comma-separated value string to a set of WPF editors for colors,
 * font, flags, bullet, level, backgrounds and margin. Update parses PropertyItem.Value into
 * currentValue and pushes every field into its control. Each control's handler writes its one
 * field back into currentValue and stores the re-serialized string in PropertyItem.Value. Because
 * Update assigns control properties that can raise these same handlers, every handler first
 * compares the control with currentValue and writes only when they differ.
 */
using ZalvaRo.UI;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace NGPluginNavigationVerticalNS
{
    public partial class EditControl : UserControl
    {
        /// <summary>
        /// Set only by the constructor that takes a property item; Update and every handler
        /// dereference it, so that constructor must be used.
        /// </summary>
        public PropertyItemNavigation PropertyItem { get; private set; }

        /// <summary>
        /// Parsing the bare ID yields a single comma field instead of fifteen, so this starts out
        /// holding the struct's default settings until Update loads a real value.
        /// </summary>
        NGValueVertical currentValue = new NGValueVertical(NGPluginNavigationVertical.ID);
        
        public EditControl()
        {
            InitializeComponent();

            // Fills exactly ten entries so that list index i - 1 stands for level i; the "level"
            // resource is used as a format string receiving the number.
            for (int i = 1; i <= 10; i++)
            {
                comboBoxLevel.Items.Add(string.Format((string)this.FindResource("level"), i));
            }
        }

        public EditControl(PropertyItemNavigation propertyItem)
            : this()
        {
            PropertyItem = propertyItem;
            // Subscribing before the first Update keeps the controls in step with later outside
            // changes to the value.
            propertyItem.ValueChanged += propertyItem_ValueChanged;

            Update();
        }

        private void Update()
        {
            // A value that does not start with this plugin's ID is ignored, leaving the controls
            // and currentValue as they were; a prefixed value with the wrong field count still
            // parses, but to defaults.
            if (PropertyItem.Value.StartsWith(NGPluginNavigationVertical.ID))
            {
                currentValue = new NGValueVertical(PropertyItem.Value);

                colorSelectorText.SelectedColor = currentValue.ColorText;
                colorSelectorTextHover.SelectedColor = currentValue.ColorTextHover;
                colorSelectorTextActive.SelectedColor = currentValue.ColorTextActive;
                colorSelectorBorder.SelectedColor = currentValue.ColorBorder;
                comboBoxFontFamily.SelectedFontFamily = currentValue.FontFamily;
                comboBoxFontSize.SelectedFontSize = currentValue.FontSize;
                checkBoxBold.IsChecked = currentValue.Bold;
                checkBoxItalic.IsChecked = currentValue.Italic;
                checkBoxUppercase.IsChecked = currentValue.Uppercase;
                comboBoxBullet.SelectedUID = currentValue.Bullet;
                // A level outside 1..10, for example 0 or 12, selects the first entry;
                // currentValue.Level keeps the stray number until the level handler writes back
                // the selected level.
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
            }
        }

        private void propertyItem_ValueChanged(PropertyItem changedItem)
        {
            Update();
        }

        private void colorSelectorText_ColorChanged(Color color)
        {
            // Skips the write when Update has just set the control to the stored color, so loading
            // a value does not rewrite it.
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
            // IsChecked is a nullable bool; a null state compares unequal to either stored flag
            // and is saved as false.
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

        private void comboBoxBullet_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (currentValue.Bullet != comboBoxBullet.SelectedUID)
            {
                currentValue.Bullet = comboBoxBullet.SelectedUID;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void comboBoxLevel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // With no selection SelectedIndex is -1, which maps to level 0 here.
            if (currentValue.Level != comboBoxLevel.SelectedIndex + 1)
            {
                currentValue.Level = comboBoxLevel.SelectedIndex + 1;
                PropertyItem.Value = currentValue.ToString();
            }
            
        }

        private void editorBackgroundHover_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // PropertyChanged is raised for any property of the editor, so only SelectedBackground
            // changes count; Equals compares the background objects, not the references.
            if (e.PropertyName == "SelectedBackground" && !currentValue.BackgroundHover.Equals(editorBackgroundHover.SelectedBackground))
            {
                currentValue.BackgroundHover = editorBackgroundHover.SelectedBackground;
                PropertyItem.Value = currentValue.ToString();
            }
        }

        private void editorMargin_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reacts only to SelectedMargin and writes only when the margin actually differs from
            // the stored one.
            if (e.PropertyName == "SelectedMargin" && !currentValue.Margin.Equals(editorMargin.SelectedMargin))
            {
                currentValue.Margin = editorMargin.SelectedMargin;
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
            // Same filter as the hover background, applied to the active-item background.
            if (e.PropertyName == "SelectedBackground" && !currentValue.BackgroundActive.Equals(editorBackgroundActive.SelectedBackground))
            {
                currentValue.BackgroundActive = editorBackgroundActive.SelectedBackground;
                PropertyItem.Value = currentValue.ToString();
            }
        }
    }
}
