/*
 * Wraps an NGDropDownMenu settings struct as a property item whose change notice fires only on a
 * real difference. It also supplies a WPF control that shows the caption as a link to the menu
 * edit window and can reset the value to its default. ApplyFontFamily pushes a font family into
 * the settings by replacing the whole struct through the setter, so listeners see a single change.
 */
using ZalvaRo.UI;
using System;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginLayoutFlexRNS
{
    public class PropertyItemDropDownMenu : PropertyItem, IApplyFontFamily
    {
        public NGDropDownMenu DefaultValue { get; set; }

        NGDropDownMenu value;
        public NGDropDownMenu Value
        {
            get => value;
            set
            {
                // NGDropDownMenu declares no Equals, so this compares every field, and changing
                // any one flag or string triggers OnValueChanged.
                if (!value.Equals(this.value))
                {
                    this.value = value;
                    OnValueChanged();
                }
            }
        }

        internal LayoutElement layoutElement;

        public PropertyItemDropDownMenu(string id, string caption, string category, NGDropDownMenu defaultValue,
            ValueChangedDelegate valueChanged, DependencyObject sessionObject)
        {
            this.id = id;
            this.caption = caption;
            this.category = category;
            this.DefaultValue = defaultValue;
            // The default is stored before the callback is attached, so the caller's delegate does
            // not see this initial assignment.
            Value = defaultValue;
            BindSession(sessionObject);

            // The field is internal, so other types in this assembly can read it. It is null when
            // the session object is not a LayoutElement.
            this.layoutElement = sessionObject as LayoutElement;

            if (valueChanged is not null)
                ValueChanged += valueChanged;
        }

        #region Visual Builder

        public override System.Windows.Controls.Control EditControl
        {
            get
            {
                if (editControl is null)
                    editControl = new PropertyItemDropDownMenuControl(this);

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
            // The cast throws InvalidCastException if given another PropertyItem type.
            Value = ((PropertyItemDropDownMenu)propertyItem).Value;
        }

        public void ApplyFontFamily(string fontFamily)
        {
            // Value returns a copy. NGDropDownMenu.ApplyFontFamily rewrites the four font strings
            // on that copy and returns it. Assigning it back is what stores the result, and this
            // fires the change notice only if some font string changed.
            Value = Value.ApplyFontFamily(fontFamily);
        }
    }


    /// <summary>
    /// Interaction logic for PropertyItemDropDownMenuControl.xaml
    /// </summary>
    public partial class PropertyItemDropDownMenuControl : UserControl, IPropertyItemControl
    {
        public PropertyItemDropDownMenu PropertyItem { get; set; }

        public PropertyItemDropDownMenuControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chaining to this() runs InitializeComponent before runHyperlink is used, and the caption
        /// is copied once rather than bound.
        /// </summary>
        public PropertyItemDropDownMenuControl(PropertyItemDropDownMenu propertyItem)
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
            // The editing happens in the window, which works on the item directly.
            WindowEditDropDownMenu.Show(PropertyItem);
        }
    }
}
