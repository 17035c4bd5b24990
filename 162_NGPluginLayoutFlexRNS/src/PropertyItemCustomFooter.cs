/*
 * Holds one string setting with a default, and sends its change notice only when an assigned
 * string differs from the current one. It builds its WPF editor control once and caches it. That
 * control can reset the value to its default or open a dedicated edit window.
 */
using ZalvaRo.UI;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginLayoutFlexRNS
{
    public class PropertyItemCustomFooter : PropertyItem
    {
        public string DefaultValue { get; set; }

        string value;
        public string Value
        {
            get => value;
            set
            {
                // This compares string contents, so assigning an equal string held in a different
                // instance raises no notification.
                if (!value.Equals(this.value))
                {
                    this.value = value;
                    OnValueChanged();
                }
            }
        }

        public PropertyItemCustomFooter(string id, string caption, string category, string defaultValue,
            ValueChangedDelegate valueChanged, DependencyObject sessionObject)
        {
            this.id = id;
            this.caption = caption;
            this.category = category;
            this.DefaultValue = defaultValue;
            // The callback is added after the initial assignment, so it is not subscribed while
            // that first value is stored.
            Value = defaultValue;
            BindSession(sessionObject);
            if (valueChanged is not null)
                ValueChanged += valueChanged;
        }

        #region Visual Builder

        public override System.Windows.Controls.Control EditControl
        {
            get
            {
                if (editControl is null)
                    editControl = new PropertyItemCustomFooterControl(this);

                return editControl;
            }
        }

        #endregion

        public override void Reset()
        {
            // This goes through the setter, so resetting a value that already equals DefaultValue
            // raises nothing.
            Value = DefaultValue;
        }

        public override void CloneFrom(ZalvaRo.UI.PropertyItem propertyItem)
        {
            // The cast throws InvalidCastException if the source item is of another type.
            Value = ((PropertyItemCustomFooter)propertyItem).Value;
        }
    }

    /// <summary>
    /// Interaction logic for PropertyItemCustomFooterControl.xaml
    /// </summary>
    public partial class PropertyItemCustomFooterControl : UserControl, IPropertyItemControl
    {
        public PropertyItemCustomFooter PropertyItem { get; set; }

        public PropertyItemCustomFooterControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// this() runs InitializeComponent first, so the generated runHyperlink element exists
        /// before the caption is written into it.
        /// </summary>
        public PropertyItemCustomFooterControl(PropertyItemCustomFooter propertyItem)
            : this()
        {
            PropertyItem = propertyItem;

            runHyperlink.Text = propertyItem.Caption;
            Update();
        }

        void Update()
        {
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

        private void hyperlinkCaption_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the other edit windows in this document, this one is also handed the calling
            // control.
            WindowEditCustomFooter.Show(PropertyItem, this);
        }
    }
}
