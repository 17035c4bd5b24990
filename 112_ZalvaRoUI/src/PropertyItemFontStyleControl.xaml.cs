/*
 * Edits an NGFontStyle through three checkboxes (bold, italic, uppercase) and a color selector.
 * Update copies all four fields of the item's value into the controls. Each handler builds a new
 * NGFontStyle that copies three fields from the current value and takes the fourth from its
 * control, then assigns it to the item. The item's ValueChanged is observed only while the control
 * is loaded, which refreshes the controls after any change from elsewhere, including Reset.
 */
namespace ZalvaRo.UI {
    using System.Windows;
    using System.Windows.Documents;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Controls;
    using Microsoft.Win32;




    /// <summary>
    /// Interaktionslogik für PropertyItemFontStyleControl.xaml
    /// </summary>
    public partial class PropertyItemFontStyleControl : UserControl, IPropertyItemControl {

        public PropertyItemFontStyle PropertyItem { get; set; }

        public PropertyItemFontStyleControl() {
            InitializeComponent();
        }

        public PropertyItemFontStyleControl(PropertyItemFontStyle propertyItem) : this() {
            this.PropertyItem = propertyItem;
            // The color selector's Session follows the item's Session through a binding.
            this.colorSelectorText.SetBinding(ColorSelectorSmall.SessionProperty, new System.Windows.Data.Binding("Session") { Source = propertyItem });
            this.textBlockCaption.Text = propertyItem.Caption;
            this.Loaded += (s, e) => {
                Update();
                this.PropertyItem.ValueChanged += propertyItem_ValueChanged;
            };
            this.Unloaded += (s, e) => {
                this.PropertyItem.ValueChanged -= propertyItem_ValueChanged;
            };
            // Fills the controls at construction so they show the value before loading.
            Update();
        }

        private void buttonReset_Click(object sender, RoutedEventArgs e) {
            Reset();
        }

        void propertyItem_ValueChanged(PropertyItem item) {
            Update();
        }

        void Update() {
            this.checkBoxBold.IsChecked = PropertyItem.Value.Bold;
            this.checkBoxItalic.IsChecked = PropertyItem.Value.Italic;
            this.checkBoxUppercase.IsChecked = PropertyItem.Value.UpperCase;
            this.colorSelectorText.SelectedColor = PropertyItem.Value.Color;
        }

        public void Reset() {
            PropertyItem.Reset();
        }

        private void colorSelectorText_ColorChanged(Color color) {
            // Reads the selector's SelectedColor instead of the color argument and skips equal
            // colors, so a color pushed in by Update is not written back.
            if (colorSelectorText.SelectedColor != this.PropertyItem.Value.Color) {
                this.PropertyItem.Value = new NGFontStyle(
                    this.PropertyItem.Value.Bold,
                    this.PropertyItem.Value.Italic,
                    this.PropertyItem.Value.UpperCase,
                    this.colorSelectorText.SelectedColor            
                    );    
            }
        }

        private void checkBoxBold_Click(object sender, RoutedEventArgs e) {
            // IsChecked is a nullable bool. A null state compares unequal to the stored flag, and
            // the check below turns it into false.
            if (checkBoxBold.IsChecked != this.PropertyItem.Value.Bold) {
                // Only Bold comes from the checkbox. Italic, UpperCase and Color are kept from the
                // current value.
                this.PropertyItem.Value = new NGFontStyle(
                    this.checkBoxBold.IsChecked == true,
                    this.PropertyItem.Value.Italic,
                    this.PropertyItem.Value.UpperCase,
                    this.PropertyItem.Value.Color
                );
            }
        }

        private void checkBoxItalic_Click(object sender, RoutedEventArgs e) {
            if (checkBoxItalic.IsChecked != this.PropertyItem.Value.Italic) {
                // Only Italic changes, and the other three fields are copied from the current
                // value.
                this.PropertyItem.Value = new NGFontStyle(
                    this.PropertyItem.Value.Bold,
                    this.checkBoxItalic.IsChecked == true,
                    this.PropertyItem.Value.UpperCase,
                    this.PropertyItem.Value.Color
                );
            }
        }

        private void checkBoxUppercase_Click(object sender, RoutedEventArgs e) {
            if (checkBoxUppercase.IsChecked != this.PropertyItem.Value.UpperCase) {
                // Only UpperCase changes, and a null checkbox state counts as unchecked.
                this.PropertyItem.Value = new NGFontStyle(
                    this.PropertyItem.Value.Bold,
                    this.PropertyItem.Value.Italic,
                    this.checkBoxUppercase.IsChecked == true,
                    this.PropertyItem.Value.Color
                );
            }
        }        
    }
}
