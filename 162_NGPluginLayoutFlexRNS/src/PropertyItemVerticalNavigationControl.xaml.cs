/*
 * Defines NGDropDownMenu, a flat struct of menu appearance and behavior settings with a shared
 * Default. Alongside it is a property item for a vertical navigation value that notifies only on
 * real changes and can push a font family into its value. The item's control shows the caption as
 * a link to the vertical navigation edit window, and its reset button restores the constructed
 * default. Font updates on both value types return a rewritten struct, which is then assigned back
 * through the setter.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginLayoutFlexRNS
{
    /// <summary>
    /// As a plain value type, copying it copies every setting. With no Equals override, equality
    /// compares all fields.
    /// </summary>
    public struct NGDropDownMenu
    {
        public string PaddingPri;
        public string BackgroundPri;
        /// <summary>
        /// FontPri, FontSec, FontTer and FontSearch hold comma-separated font text. ApplyFontFamily
        /// parses each one through NGFont and writes it back with ToString.
        /// </summary>
        public string FontPri;
        public string BackgroundPriOpen;
        public string ColorPriOpen;
        public string PaddingSec;
        public string BackgroundSec;
        public string FillSec;
        public string FontSec;
        public bool Divider;
        public bool Hover;
        public bool Animate;
        public string Logo;
        public string StyleMore;
        public string StyleHome;
        public string StyleMenu;
        public string StyleCart;
        public string StyleAccount;
        public string PaddingSearch;
        public string BackgroundSearch;
        public string StyleSearch;
        public string FontSearch;
        public bool ShowSearch;
        public bool SearchSuggestKeywords;
        public bool IncludeHome;
        public bool MarkActive;
        public bool Shadow;
        public bool Fixed;
        public bool AutoHide;
        public string ToTopStyle;
        public string ToTopColor;
        public string ColorBubble;
        public string BackgroundBubble;
        public bool Super;
        public bool HideSimple;
        public bool Simple;
        public bool OnePage;
        public bool HamburgerDesktop;
        public string HamburgerPosition;
        public int HamburgerWidth;
        public bool Center;
        public int Columns;
        public string HoverColor;
        public string PaddingTer;
        public string FontTer;
        public string PicturesPri;
        public string PicturesSec;
        public string PicturesTer;
        public bool SummaryPri;
        public bool SummarySec;
        public bool SummaryTer;

        /// <summary>
        /// Filled by the static constructor, which gives every string field a non-null value and
        /// sets Columns to 4 and HamburgerWidth to 400. The three Summary flags are omitted from
        /// the initializer and stay false.
        /// </summary>
        static public NGDropDownMenu Default;
        
        static NGDropDownMenu()
        {
            Default = new NGDropDownMenu {BackgroundPri ="", BackgroundPriOpen = "solid fcfcfc", BackgroundSec = "solid fcfcfc", FillSec = "", ColorPriOpen = "828282", FontPri = "Open Sans,15,false,false,false,ebebeb", FontSec = "Open Sans,15,false,false,false,828282", PaddingPri = "15", PaddingSec = "15", Divider = true, Hover = true, Animate = true, Logo = "", StyleMore = "moredefault", StyleHome = "homedefault", StyleMenu = "menudefault", StyleCart = "none", StyleAccount = "none", PaddingSearch = "8", BackgroundSearch = "solid ffffff", StyleSearch = "searchdefault", FontSearch = "Open Sans,15,false,false,false,828282", ShowSearch = true, SearchSuggestKeywords = true, IncludeHome = true, MarkActive = true, Shadow = true, Fixed = false, AutoHide = false, ToTopColor="c3c3c3", ToTopStyle = "none", ColorBubble = "ffffff", BackgroundBubble = "solid f79646", PaddingTer = "8 15 8 15", FontTer = "Open Sans,13,false,false,false,828282", Super = false, HideSimple = false, HoverColor = "000000", Columns = 4, PicturesPri = "Hidden", PicturesSec = "Hidden", PicturesTer = "Hidden", Simple=false, OnePage=false, HamburgerDesktop=false, Center=false, HamburgerPosition = "left", HamburgerWidth=400};
        }

        /// <summary>
        /// Mutates this instance's four font fields and returns a copy of the result, leaving every
        /// other field as it was. When it is called on a property's value it works on a temporary
        /// copy, so the caller must assign the returned struct to keep the change.
        /// </summary>
        public NGDropDownMenu ApplyFontFamily(string fontFamily)
        {
            FontPri = new NGFont(FontPri).ApplyFontFamily(fontFamily).ToString();
            FontSec = new NGFont(FontSec).ApplyFontFamily(fontFamily).ToString();
            FontTer = new NGFont(FontTer).ApplyFontFamily(fontFamily).ToString();
            FontSearch = new NGFont(FontSearch).ApplyFontFamily(fontFamily).ToString();

            return this;
        }
    }

    public class PropertyItemVerticalNavigation : PropertyItem, IApplyFontFamily
    {
        public NGVerticalNavigation DefaultValue { get; set; }

        NGVerticalNavigation value;
        public NGVerticalNavigation Value
        {
            get => value;
            set
            {
                // Assigning a value equal to the current one raises nothing; only a differing
                // value is stored and announced.
                if (!value.Equals(this.value))
                {
                    this.value = value;
                    OnValueChanged();
                }
            }
        }

        /// <summary>
        /// This is internal and ends up null when the session object passed to the constructor is
        /// not a LayoutElement.
        /// </summary>
        internal LayoutElement layoutElement;

        public PropertyItemVerticalNavigation(string id, string caption, string category, NGVerticalNavigation defaultValue,
            ValueChangedDelegate valueChanged, DependencyObject sessionObject)
        {
            this.id = id;
            this.caption = caption;
            this.category = category;
            this.DefaultValue = defaultValue;
            // The default passes through the setter before the callback below is subscribed, so
            // the caller's delegate is not notified of it.
            Value = defaultValue;
            BindSession(sessionObject);

            // The as operator yields null here rather than throwing when the session object has
            // another type.
            this.layoutElement = sessionObject as LayoutElement;

            if (valueChanged is not null)
                ValueChanged += valueChanged;
        }

        #region Visual Builder

        public override System.Windows.Controls.Control EditControl
        {
            get
            {
                // The control is built on first access and cached, so each later read returns the
                // same instance.
                if (editControl is null)
                    editControl = new PropertyItemVerticalNavigationControl(this);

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
            // The cast throws InvalidCastException if the source item is not a
            // PropertyItemVerticalNavigation.
            Value = ((PropertyItemVerticalNavigation)propertyItem).Value;
        }

        public void ApplyFontFamily(string fontFamily)
        {
            // The value's ApplyFontFamily works on the copy returned by the getter. Assigning its
            // result through the setter is what stores it, and the change notice fires only if the
            // new value differs from the old one.
            Value = Value.ApplyFontFamily(fontFamily);
        }
    }


    /// <summary>
    /// Interaction logic for PropertyItemVerticalNavigationControl.xaml
    /// </summary>
    public partial class PropertyItemVerticalNavigationControl : UserControl, IPropertyItemControl
    {
        public PropertyItemVerticalNavigation PropertyItem { get; set; }

        public PropertyItemVerticalNavigationControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chaining to this() runs InitializeComponent first, so runHyperlink exists when the
        /// caption is copied into it. Later caption changes are not reflected.
        /// </summary>
        public PropertyItemVerticalNavigationControl(PropertyItemVerticalNavigation propertyItem)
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
            // Reset goes through the item's setter, so a value already equal to DefaultValue
            // produces no notification.
            PropertyItem.Reset();
        }

        private void hyperlinkCaption_Click(object sender, RoutedEventArgs e)
        {
            // The window is handed the item itself and makes its edits there, not in this control.
            WindowEditVerticalNavigation.Show(PropertyItem);
        }
    }
}
