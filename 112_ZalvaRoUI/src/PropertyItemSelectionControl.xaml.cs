/*
 * Edits a PropertyItemSelection with a combo box whose items are the item's PossibleValues as
 * key/value pairs. Picking an entry writes its key to the item's Value. While the control is
 * loaded, it also listens for ValueChanged and reselects the entry whose key matches. The listener
 * is added on Loaded and removed on Unloaded, so an unloaded control does not react to value
 * changes.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Windows.Controls.Primitives;


namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for PropertyItemSelectionControl.xaml
    /// </summary>
    public partial class PropertyItemSelectionControl : UserControl, IPropertyItemControl
    {
        /// <summary>
        /// Null when the parameterless constructor is used.
        /// </summary>
        PropertyItemSelection propertyItem;


        public PropertyItemSelectionControl()
        {
            this.InitializeComponent();
        }

        
        public PropertyItemSelectionControl(PropertyItemSelection propertyItem) : this()
        {
            this.propertyItem = propertyItem;

            textBlockCaption.Text = propertyItem.Caption;

            // Entries are added in the dictionary's enumeration order.
            foreach (KeyValuePair<string, string> item in propertyItem.PossibleValues)
            {
                comboBoxValue.Items.Add(item);
            }

            // Update runs again on load because the value may have changed while the control was
            // not listening.
            this.Loaded += (object s, RoutedEventArgs e) =>
            {
                Update();

                this.propertyItem.ValueChanged += new PropertyItem.ValueChangedDelegate(propertyItem_ValueChanged);
            };


            this.Unloaded += (object s, RoutedEventArgs e) =>
            {
                // A new delegate instance still unsubscribes, because delegates with the same
                // target and method compare equal.
                this.propertyItem.ValueChanged -= new PropertyItem.ValueChangedDelegate(propertyItem_ValueChanged);
            };

            // Sets the initial selection before the first load.
            Update();
        }


        private void propertyItem_ValueChanged(PropertyItem i)
        {
            Update();
        }


        /// <summary>
        /// Scans every entry for a key equal to Value; if none matches, the current selection is
        /// left unchanged.
        /// </summary>
        private void Update()
        {
            foreach (KeyValuePair<string, string> item in comboBoxValue.Items)
            {
                if (item.Key == propertyItem.Value)
                {
                    comboBoxValue.SelectedItem = item;
                }
            }
        }


        private void buttonReset_Click(object sender, RoutedEventArgs e)
        {
            Reset();
        }


        private void comboBoxValue_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboBoxValue.SelectedItem is KeyValuePair<string, string>)
            {
                KeyValuePair<string, string> item = (KeyValuePair<string, string>)comboBoxValue.SelectedItem;
                
                // Setting SelectedItem in Update raises this handler; the key check keeps that
                // from writing the same value back.
                if (item.Key != propertyItem.Value)
                {
                    propertyItem.Value = item.Key;
                }
            }
        }


        /// <summary>
        /// The item's ValueChanged event then updates the combo box, provided the control is
        /// loaded.
        /// </summary>
        public void Reset()
        {
            propertyItem.Reset();
        }
    }
}
