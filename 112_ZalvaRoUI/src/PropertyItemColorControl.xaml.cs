/*
 * Keeps a PropertyItemColor and a color selector in step in both directions. Update pushes the
 * item's color into the selector, and colorSelector_ColorChanged writes user picks back to the
 * item. The control listens to the item's ValueChanged only between Loaded and Unloaded, and it
 * refreshes on Loaded to pick up changes made while it was unloaded.
 */
namespace ZalvaRo.UI {
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Controls;
    using Microsoft.Win32;




    /// <summary>
    /// Interaktionslogik für PropertyItemColorControl.xaml
    /// </summary>
    public partial class PropertyItemColorControl : UserControl, IPropertyItemControl {

        public PropertyItemColor PropertyItem { get; set; }

        public PropertyItemColorControl() {
            InitializeComponent();
        }

        public PropertyItemColorControl(PropertyItemColor propertyItem) : this() {
            this.PropertyItem = propertyItem;
            // The selector's Session follows the item's Session through a binding with the item as
            // its source.
            this.colorSelector.SetBinding(ColorSelectorSmall.SessionProperty, new System.Windows.Data.Binding("Session") { Source = propertyItem });
            this.textBlockCaption.Text = propertyItem.Caption;
            this.colorSelector.AllowTransparent = propertyItem.AllowTransparent;
            // An empty caption leaves the selector's own transparent caption in place.
            if (propertyItem.CaptionTransparent != "") this.colorSelector.CaptionTransparent = propertyItem.CaptionTransparent;
            this.Loaded += (s, e) => {
                Update();
                this.PropertyItem.ValueChanged += propertyItem_ValueChanged;
            };
            this.Unloaded += (s, e) => {
                this.PropertyItem.ValueChanged -= propertyItem_ValueChanged;
            };
            // Fills the selector at construction so it shows the current value even before the
            // control is loaded.
            Update();
        }

        private void buttonReset_Click(object sender, RoutedEventArgs e) {
            Reset();
        }

        void propertyItem_ValueChanged(PropertyItem item) {
            Update();
        }

        void Update() {
            colorSelector.SelectedColor = PropertyItem.Value;
        }

        public void Reset() {
            PropertyItem.Reset();
        }

        private void colorSelector_ColorChanged(Color color) {
            // Skipping equal colors avoids writing back the value that Update just pushed into the
            // selector.
            if (color != this.PropertyItem.Value) PropertyItem.Value = color;
        }
    }
}
