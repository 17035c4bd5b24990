/*
 * Gathers the layout's common settings (page widths, caption and breadcrumb placement,
 * backgrounds, theme colour and back-to-top button styling) into one container of property items
 * that an editor can list and edit. The constructor builds every item up front and adds it to
 * PropertyItems. Each item is given HandleValueChanged as its callback, so any edit is forwarded
 * to whoever subscribes to ValueChanged. The item fields are set once there and are read-only from
 * outside the class. Session is a dependency property, so it can also be set or bound through WPF.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginLayoutFlexRNS
{
    public class CommonProperties: DependencyObject, IPropertyItemContainer
    {


        #region ################## Properties ##############################


        /// <summary>
        /// Registered with a null default, so Session stays null until a caller sets it.
        /// </summary>
        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession),typeof(CommonProperties), new UIPropertyMetadata(null));


        
        /// <summary>
        /// Common items are shown without nesting, so the indent is always zero on every side.
        /// </summary>
        public Thickness Indent
        {
            get { return new Thickness(0d); }
        }

        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        
        public PropertyItemBackgroundNoFixed PropertyItemBackground { get; private set; }

        public PropertyItemBackgroundNoFixed PropertyItemFillTop { get; private set; }

        public PropertyItemInt PropertyItemWidth { get; private set; }

        public PropertyItemInt PropertyItemMobileWidth { get; private set; }

        public PropertyItemSelection PropertyItemCaptionPosition { get; private set; }

        public PropertyItemBoolean PropertyItemBreadCrumbs { get; private set; }

        public PropertyItemSelection PropertyItemBreadCrumbsAlignment { get; private set; }

        public PropertyItemStyle PropertyItemToTopStyle { get; private set; }

        public PropertyItemColor PropertyItemToTopColor { get; private set; }

        public PropertyItemColor PropertyItemThemeColor { get; private set; }

        /// <summary>
        /// Raised once for every change reported by any of the items built in the constructor.
        /// </summary>
        public event PropertyItem.ValueChangedDelegate ValueChanged;

        #endregion ################## Properties ##############################



        #region ################## IPropertyItemContainer ##################

        /// <summary>
        /// Starts as None in the constructor and is otherwise only changed by callers.
        /// </summary>
        public Selectable.Types IsSelected { get; set; }
        
        /// <summary>
        /// Returns the list itself, not a copy, so callers that change it change what this
        /// container exposes.
        /// </summary>
        public List<ZalvaRo.UI.PropertyItem> PropertyItems
        {
            get { return propertyItems; }
        }

        public String Caption
        {
            get { return (String)pluginResources["common"]; }
        }


        #endregion ################## IPropertyItemContainer ##################


        #region ################## Variables ##############################

        private List<PropertyItem> propertyItems;
        /// <summary>
        /// Field initialisers run before the constructor body, so the resource lookups made while
        /// building the items can already use this instance.
        /// </summary>
        private PluginResources pluginResources = new PluginResources();



        #endregion ################## Variables ##############################


        #region ################## Constructors ############################
        public CommonProperties(NGSession session)
        {

            IsSelected = Selectable.Types.None;


            propertyItems = new List<PropertyItem>();


            /*
             * 
             * Properties
             * 
             */

            PropertyItemWidth = new PropertyItemInt("width", (String)pluginResources["maxwidth"], (String)pluginResources["categoryBasic"], 1200, HandleValueChanged)
            {
                MinValue = 700,
                MaxValue = 1600,
                Unit = "Pixel"
            };

            // The default of 1024 pixels is also the maximum, so a fresh mobile width can only be
            // lowered, down to 320.
            PropertyItemMobileWidth = new PropertyItemInt("mobilewidth", (String)pluginResources["mobilewidth"], (String)pluginResources["categoryBasic"], 1024, HandleValueChanged)
            {
                MinValue = 320,
                MaxValue = 1024,
                Unit = "Pixel"
            };

            // Keys are the stored values and the resource strings are the labels offered for them;
            // "content" is the starting choice.
            PropertyItemCaptionPosition = new PropertyItemSelection("captionposition", (String)pluginResources["captionPosition"], (String)pluginResources["categoryBasic"], "content",
                new Dictionary<String, String> { { "", (String)pluginResources["captionPositionNone"] },
                    { "header", (String)pluginResources["captionPositionHeader"] }, { "content", (String)pluginResources["captionPositionContent"] } }, HandleValueChanged);

            PropertyItemBreadCrumbs = new PropertyItemBoolean("breadcrumbs", (String)pluginResources["breadcrumbs"], (String)pluginResources["categoryBasic"], true, HandleValueChanged);

            PropertyItemBreadCrumbsAlignment = new PropertyItemSelection("breadcrumbsalignment", (String)pluginResources["breadcrumbsAligment"], (String)pluginResources["categoryBasic"], "content",
                new Dictionary<String, String> { { "left", (String)pluginResources["breadcrumbsAligmentLeft"] }, { "center", (String)pluginResources["breadcrumbsAligmentCenter"] },
                    { "right", (String)pluginResources["breadcrumbsAligmentRight"] }, { "justify", (String)pluginResources["breadcrumbsAligmentJustify"] } }, HandleValueChanged);

            // Defaults to a solid white background; the two trailing flags are passed through as
            // given and differ from those of the fill-top item below.
            PropertyItemBackground = new PropertyItemBackgroundNoFixed("backgroundmain", (String)pluginResources["background"], (String)pluginResources["categoryCommon"], NGBackground.CreateSolidColor(Colors.White), HandleValueChanged, this, false, true);

            PropertyItemFillTop = new PropertyItemBackgroundNoFixed("filltop", (String)pluginResources["filltop"], (String)pluginResources["categoryCommon"], NGBackground.CreateSolidColor(Colors.Transparent), HandleValueChanged, this, true, true);

            // The last argument is the folder the style item draws its back-to-top styles from;
            // "none" is the starting style.
            PropertyItemToTopStyle = new PropertyItemStyle("totopstyle", (String)pluginResources["style"], (String)pluginResources["categoryToTop"], "none", HandleValueChanged, this, "/classes/plugins/ngpluginlayout/ngpluginlayoutflexr/styles/totop");

            // The default is a medium grey with red, green and blue each at 195.
            PropertyItemToTopColor = new PropertyItemColor("totopcolor", (String)pluginResources["color"], (String)pluginResources["categoryToTop"], Color.FromRgb(195, 195, 195), HandleValueChanged, this, false, "");

            // Starts transparent, and the "default" resource string is passed as the item's extra
            // label.
            PropertyItemThemeColor = new PropertyItemColor("themecolor", (String)pluginResources["themecolor"], (String)pluginResources["categoryCommon"], Colors.Transparent, HandleValueChanged, this, true, (String)pluginResources["default"]);


            // Items are added in this order, which is the order PropertyItems returns them in;
            // theme colour comes before the two back-to-top items, unlike the order they were
            // built in.
            propertyItems.Add(PropertyItemWidth);
            propertyItems.Add(PropertyItemMobileWidth);
            propertyItems.Add(PropertyItemCaptionPosition);
            propertyItems.Add(PropertyItemBreadCrumbs);
            propertyItems.Add(PropertyItemBreadCrumbsAlignment);
            propertyItems.Add(PropertyItemBackground);
            propertyItems.Add(PropertyItemFillTop);
            propertyItems.Add(PropertyItemThemeColor);
            propertyItems.Add(PropertyItemToTopStyle);
            propertyItems.Add(PropertyItemToTopColor);

            
            
        } 
        #endregion ################## Constructors ############################


        #region ################## Methods##################################


        #region Internal Methods

        private Binding createSessionBinding()
        {
            return new Binding("Session") { Source = this };
        }

        #endregion Internal Methods


        #region IPropertyItemContainer -------------------------

        /// <summary>
        /// Passed to every item as its change callback; when nothing is subscribed to ValueChanged
        /// the change is simply not forwarded.
        /// </summary>
        public void HandleValueChanged(PropertyItem item)
        {
            if (ValueChanged != null)
                ValueChanged(item);
        }

        /// <summary>
        /// The common group is never hidden.
        /// </summary>
        public bool Visible
        {
            get { return true; }
        }

        #endregion IPropertyItemContainer -------------------------

        #endregion ################## Methods ##################################


    }
}
