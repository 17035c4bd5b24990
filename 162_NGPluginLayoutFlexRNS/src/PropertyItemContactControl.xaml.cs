/*
 * Defines a contact record made of string fields and a property item that holds one such record.
 * The item raises its change notice only when an assigned record differs from the stored one, and
 * builds its WPF editor control on first request. The control shows the item's caption as a link
 * that opens a separate window for editing the item. Its reset button returns the item to the
 * default it was constructed with.
 */
using ZalvaRo.UI;
using System;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginLayoutFlexRNS
{
    /// <summary>
    /// This is a plain field struct with no Equals of its own, so the Value setter compares two
    /// records field by field. A difference in any one string counts as a change.
    /// </summary>
    public struct NGContact
    {
        public string Phone;
        public string PhoneIso;
        public string Address;
        public string Mail;
        
        public string Facebook;
        public string Twitter;
        public string GooglePlus;
        public string LinkedIn;
        public string Instagram;
        public string Xing;
        public string YouTube;
        public string Pinterest;
        public string TikTok;
        public string Reddit;
        public string SoundCloud;
        public string Discord;
        public string WhatsApp;
        public string Navigation;

        /// <summary>
        /// Shared starting record. The static constructor sets all eighteen strings to empty,
        /// whereas new NGContact() or default leaves each of them null.
        /// </summary>
        static public NGContact Default;
        
        static NGContact()
        {
            Default = new NGContact { Phone = "", PhoneIso = "", Address = "", Mail = "", Facebook = "", GooglePlus = "", Instagram = "", LinkedIn = "", Xing = "", YouTube = "", Pinterest = "", TikTok = "", SoundCloud = "", Discord = "", WhatsApp = "", Reddit = "", Twitter = "", Navigation = ""};
        }
    }

    public class PropertyItemContact : PropertyItem
    {
        public NGContact DefaultValue { get; set; }

        NGContact value;
        public NGContact Value
        {
            get => value;
            set
            {
                // Assigning a record equal to the current one does nothing, so OnValueChanged runs
                // only when something actually differs.
                if (!value.Equals(this.value))
                {
                    this.value = value;
                    OnValueChanged();
                }
            }
        }

        internal LayoutElement layoutElement;

        public PropertyItemContact(string id, string caption, string category, NGContact defaultValue,
            ValueChangedDelegate valueChanged, DependencyObject sessionObject)
        {
            this.id = id;
            this.caption = caption;
            this.category = category;
            this.DefaultValue = defaultValue;
            // The default is stored through the setter before the callback below is attached, so
            // the caller's delegate is not subscribed when this first value goes in.
            Value = defaultValue;
            BindSession(sessionObject);

            // This is null when the session object is not a LayoutElement, because as yields null
            // instead of throwing.
            this.layoutElement = sessionObject as LayoutElement;

            if (valueChanged is not null)
                ValueChanged += valueChanged;
        }

        #region Visual Builder

        public override System.Windows.Controls.Control EditControl
        {
            get
            {
                // The control is created once and cached in editControl, so later reads return
                // that same instance.
                if (editControl is null)
                    editControl = new PropertyItemContactControl(this);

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
            // The cast throws InvalidCastException if the source is a different PropertyItem type.
            Value = ((PropertyItemContact)propertyItem).Value;
        }
    }

    /// <summary>
    /// Interaction logic for PropertyItemContactControl.xaml
    /// </summary>
    public partial class PropertyItemContactControl : UserControl, IPropertyItemControl
    {
        public PropertyItemContact PropertyItem { get; set; }

        public PropertyItemContactControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chaining to this() runs InitializeComponent first, which creates runHyperlink before its
        /// text is set. The caption is copied once here, not bound.
        /// </summary>
        public PropertyItemContactControl(PropertyItemContact propertyItem)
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
            // The window receives the item itself, and this control keeps no separate copy of the
            // contact.
            WindowEditContact.Show(PropertyItem);
        }
    }
}
