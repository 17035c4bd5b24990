/*
 * Connects a PropertyItemShadow to a shadow editor. Update pushes the item's Value into
 * editorShadow.SelectedShadow. When the editor reports a changed SelectedShadow that differs from
 * the item's Value, that shadow is written back to the item. Item changes reach the editor only
 * between Loaded and Unloaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using System.ComponentModel;


namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for PropertyItemShadowControl.xaml
    /// </summary>
    public partial class PropertyItemShadowControl : UserControl, IPropertyItemControl
    {
        PropertyItemShadow propertyItem;


        public PropertyItemShadowControl()
        {
            this.InitializeComponent();
        }

        
        public PropertyItemShadowControl(PropertyItemShadow propertyItem) : this()
        {
            this.propertyItem = propertyItem;

            textBlockCaption.Text = propertyItem.Caption;

            // Refreshes on load, then follows ValueChanged until the control is unloaded.
            this.Loaded += (object s, RoutedEventArgs e) =>
            {
                Update();

                this.propertyItem.ValueChanged += new PropertyItem.ValueChangedDelegate(propertyItem_ValueChanged);
            };


            this.Unloaded += (object s, RoutedEventArgs e) =>
            {
                this.propertyItem.ValueChanged -= new PropertyItem.ValueChangedDelegate(propertyItem_ValueChanged);
            };

            // Shows the current value before the first load.
            Update();
        }


        private void buttonReset_Click(object sender, RoutedEventArgs e)
        {
            Reset();
        }


        private void propertyItem_ValueChanged(PropertyItem item)
        {
            Update();
        }


        public void Reset()
        {
            propertyItem.Reset();
        }


        private void Update()
        {
            editorShadow.SelectedShadow = propertyItem.Value;
        }


        /// <summary>
        /// Reacts only to "SelectedShadow"; the Equals check stops an editor update made by Update
        /// from being written straight back.
        /// </summary>
        private void editorShadow_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName ==  "SelectedShadow")
            {
                if (!editorShadow.SelectedShadow.Equals(propertyItem.Value))
                {
                    propertyItem.Value = editorShadow.SelectedShadow;
                }
            }
        }
    }
}
