/*
 * Keeps one string setting with a default and notifies listeners only when an assigned string
 * differs from the stored one. It supplies its WPF control lazily. The control labels a link with
 * the item's caption, and clicking it opens WindowEditInternationalSites on the item. The reset
 * button restores DefaultValue through the same change-checking setter.
 */
using ZalvaRo.UI;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginLayoutFlexRNS
{
    public class PropertyItemInternationalSites : PropertyItem
    {
        public string DefaultValue { get; set; }

        string value;
        public string Value
        {
            get => value;
            set
            {
                // Strings are compared by content, so reassigning the same text leaves the value
                // alone and raises nothing.
                if (!value.Equals(this.value))
                {
                    this.value = value;
                    OnValueChanged();
                }
            }
        }

        internal LayoutElement layoutElement;

        public PropertyItemInternationalSites(string id, string caption, string category, string defaultValue,
            ValueChangedDelegate valueChanged, DependencyObject sessionObject)
        {
            this.id = id;
            this.caption = caption;
            this.category = category;
            this.DefaultValue = defaultValue;
            // The setter runs before the callback is attached, so the caller's delegate is not yet
            // listening for this first value.
            Value = defaultValue;
            BindSession(sessionObject);

            // The as cast leaves this null when the session object is not a LayoutElement.
            this.layoutElement = sessionObject as LayoutElement;

            if (valueChanged is not null)
                ValueChanged += valueChanged;
        }

        #region Visual Builder

        public override System.Windows.Controls.Control EditControl
        {
            get
            {
                // The control is built on first access only; every later read returns the cached
                // instance.
                if (editControl is null)
                    editControl = new PropertyItemInternationalSitesControl(this);

                return editControl;
            }
        }

        #endregion

        public override void Reset()
        {
            Value = DefaultValue;
        }

        public override void CloneFrom(ZalvaRo.UI.PropertyItem propertyItem)
        {
            // This throws InvalidCastException when the source is not a
            // PropertyItemInternationalSites.
            Value = ((PropertyItemInternationalSites)propertyItem).Value;
        }
    }

    /// <summary>
    /// Interaction logic for PropertyItemInternationalSitesControl.xaml
    /// </summary>
    public partial class PropertyItemInternationalSitesControl : UserControl, IPropertyItemControl
    {
        public PropertyItemInternationalSites PropertyItem { get; set; }

        public PropertyItemInternationalSitesControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The parameterless constructor runs first to load the XAML, so runHyperlink exists when
        /// the caption is copied into it.
        /// </summary>
        public PropertyItemInternationalSitesControl(PropertyItemInternationalSites propertyItem)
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
            // The reset passes through the item's setter, so no notice fires if the value already
            // equals the default.
            PropertyItem.Reset();
        }

        private void hyperlinkCaption_Click(object sender, RoutedEventArgs e)
        {
            WindowEditInternationalSites.Show(PropertyItem);
        }
    }
}
