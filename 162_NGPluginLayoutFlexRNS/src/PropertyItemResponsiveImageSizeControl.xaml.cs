/*
 * Mirrors a responsive image size property item into an embedded size editor and writes the
 * editor's selections back to the item. It listens for the item's changes only while the control
 * is loaded.
 */
using ZalvaRo.UI;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginLayoutFlexRNS
{
    public partial class PropertyItemResponsiveImageSizeControl : UserControl, IPropertyItemControl
    {
        public PropertyItemResponsiveImageSize PropertyItem { get; set; }

        public PropertyItemResponsiveImageSizeControl()
        {
            InitializeComponent();
        }

        public PropertyItemResponsiveImageSizeControl(PropertyItemResponsiveImageSize propertyItem)
            : this()
        {
            PropertyItem = propertyItem;

            textBlockCaption.Text = propertyItem.Caption;
            // The handler is subscribed on Loaded, after a refresh, so a value changed while the
            // control was unloaded still shows up. Unloaded removes the handler so the item stops
            // calling into a detached control.
            Loaded += (s, e) =>
            {
                Update();
                PropertyItem.ValueChanged += propertyItem_ValueChanged;
            };
            Unloaded += (s, e) =>
            {
                PropertyItem.ValueChanged -= propertyItem_ValueChanged;
            };
            // This initial refresh fills the editor at construction, before any Loaded event.
            Update();
        }

        void Update()
        {
            editorResponsiveSize.SelectedResponsiveImageSize = PropertyItem.Value;
        }

        void propertyItem_ValueChanged(ZalvaRo.UI.PropertyItem item)
        {
            Update();
        }

        void buttonReset_Click(object sender, RoutedEventArgs e)
        {
            Reset();
        }

        public void Reset()
        {
            PropertyItem.Reset();
        }

        private void editorResponsiveSize_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Update writing into the editor can raise this event again. The Equals check skips
            // writing back a value the item already holds, which ends that round trip.
            if (e.PropertyName == "SelectedResponsiveImageSize")
                if (!editorResponsiveSize.SelectedResponsiveImageSize.Equals(PropertyItem.Value))
                    PropertyItem.Value = editorResponsiveSize.SelectedResponsiveImageSize;
        }
    }
}
