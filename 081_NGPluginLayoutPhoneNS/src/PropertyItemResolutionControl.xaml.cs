/*
 * Edits a PropertyItemResolution through radio buttons for 320, 480 and 640. The item holds the
 * value: a click writes the item's Value, and the control shows changes by handling the item's
 * ValueChanged event, so the buttons keep up with resets and edits made elsewhere.
 */
using ZalvaRo.UI;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginLayoutPhoneNS
{
    public partial class PropertyItemResolutionControl : UserControl, IPropertyItemControl
    {

        private PropertyItemResolution propertyItem;

        /// <summary>
        /// Called first by the item constructor; used alone, it leaves propertyItem unset.
        /// </summary>
        public PropertyItemResolutionControl()
        {
            InitializeComponent();
        }

        public PropertyItemResolutionControl(PropertyItemResolution propertyItem):
            this()
        {

            this.propertyItem = propertyItem;

            textBlockCaption.Text = propertyItem.Caption;
            this.propertyItem.ValueChanged += new PropertyItem.ValueChangedDelegate(propertyItem_ValueChanged);
            // Runs once here so the buttons show the starting value before any change event
            // arrives.
            Update();

        }

        void propertyItem_ValueChanged(PropertyItem item)
        {
            Update();
        }

        private void Update()
        {
            // Any value other than the three offered falls back to checking the 480 button,
            // without changing the item's value.
            switch (propertyItem.Value)
            {
                case 320:
                    radioButton320.IsChecked = true;
                    break;

                case 480:
                    radioButton480.IsChecked = true;
                    break;

                case 640:
                    radioButton640.IsChecked = true;
                    break;

                default:
                    radioButton480.IsChecked = true;
                    break;
            }

        }

        private void buttonReset_Click(object sender, RoutedEventArgs e)
        {
            Reset();
        }

        public void Reset()
        {
            // The control keeps no value of its own, so resetting is left entirely to the item.
            propertyItem.Reset();
        }

        private void radioButton_Click(object sender, RoutedEventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;

            if (sender != null)
            {
                // The clicked button's Tag holds its resolution as text, and int.Parse throws if
                // that text is not a whole number.
                propertyItem.Value = int.Parse(radioButton.Tag.ToString());
            }

        }

    }

}
