/*
 * Edits an integer property item through a numeric text box limited to the item's range, with its
 * unit shown beside it. Update pushes the item's value into the box, and the box's ValueChanged
 * event writes valid entries back. As with the other editors, the item is observed only while the
 * control is loaded.
 */
namespace ZalvaRo.UI {
    using System.Windows;
    using System.Windows.Media.Animation;
    using System.Windows.Controls;
    using Microsoft.Win32;




    /// <summary>
    /// Interaktionslogik für PropertyItemIntControl.xaml
    /// </summary>
    public partial class PropertyItemIntControl : UserControl, IPropertyItemControl {

        PropertyItemInt propertyItem;

        public PropertyItemIntControl() {
            InitializeComponent();
        }

        public PropertyItemIntControl(PropertyItemInt propertyItem) : this() {
            this.propertyItem = propertyItem;

            this.textBlockCaption.Text = propertyItem.Caption;

            // The range and unit are copied once, so later changes on the item do not reach this
            // control.
            textBoxValue.MinValue = propertyItem.MinValue;
            textBoxValue.MaxValue = propertyItem.MaxValue;

            textBlockUnit.Text = propertyItem.Unit;

            this.Loaded += (s, e) => {
                Update();
                this.propertyItem.ValueChanged += propertyItem_ValueChanged;
            };
            this.Unloaded += (s, e) => {
                this.propertyItem.ValueChanged -= propertyItem_ValueChanged;
            };
            // Shows the current value before the control is loaded.
            Update();
        }

        void propertyItem_ValueChanged(PropertyItem item) {
            Update();
        }


        void Update() {
            this.textBoxValue.Value = propertyItem.Value;
        }

        private void buttonReset_Click(object sender, RoutedEventArgs e) {
            Reset();
        }

        private void UpDownIntTextBox_ValueChanged(object sender, RoutedEventArgs e) {
            // A null box value, meaning no number, leaves the item unchanged.
            if (textBoxValue.Value != null) {
                // The nullable-to-int comparison skips values equal to the item's, so the value
                // Update just set is not assigned again.
                if (textBoxValue.Value != propertyItem.Value) {
                    propertyItem.Value = (int)textBoxValue.Value;
                }
            }
        }




        public void Reset() {
            propertyItem.Reset();
        }

    }
}
