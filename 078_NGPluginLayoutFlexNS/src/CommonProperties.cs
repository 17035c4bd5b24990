/*
 * Holds the layout-wide settings a property editor shows as the "common" group: total width,
 * margin, centering, main background and caption position. The constructor builds one property
 * item per setting with its default and adds each to PropertyItems in the order the editor lists
 * them. Each item is given HandleValueChanged as its callback, so any edit reaches subscribers
 * through the single ValueChanged event. Captions and labels are read from PluginResources, and
 * Session is a dependency property, so it can be set or bound from outside.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Effects;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginLayoutFlexNS
{
    public class CommonProperties : DependencyObject, IPropertyItemContainer
    {

        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        private PluginResources pluginResources = new PluginResources();

        public PropertyItemBoolean PropertyItemCenterLayout { get; private set; }
        public PropertyItemBackground PropertyItemBackground { get; private set; }
        public PropertyItemInt PropertyItemWidth { get; private set; }
        public PropertyItemMargin PropertyItemMargin { get; private set; }
        public PropertyItemSelection PropertyItemCaptionPosition { get; private set; }

        public event PropertyItem.ValueChangedDelegate ValueChanged;

        public Selectable.Types IsSelected { get; set; }

        private Dictionary<string, string> captionPositions;
        private List<PropertyItem> propertyItems;
        public List<PropertyItem> PropertyItems
        {
            get { return propertyItems; }
        }

        public string Caption
        {
            // Looked up in the plugin resources on each read rather than cached.
            get { return (string)pluginResources["common"]; }
        }

        private Thickness indent;
        public Thickness Indent
        {
            get { return indent; }
        }

        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(CommonProperties),
            new UIPropertyMetadata(null, null));

        #region constructor
        public CommonProperties(NGSession session)
        {
            // Maps the stored key of each caption position to its localized label; the empty key
            // is the "no caption" choice, and the selection item below gets this map with
            // "content" as its default key.
            captionPositions = new Dictionary<string, string>()
                {
                    { "", (string)pluginResources["captionNone"] },
                    { "header", (string)pluginResources["captionHeader"] },
                    { "sidebarleft", (string)pluginResources["captionSidebarLeft"] },
                    { "content", (string)pluginResources["captionContent"] },
                    { "sidebarright", (string)pluginResources["captionSidebarRight"] },
                    { "footer", (string)pluginResources["captionFooter"] },
            };

            // Starts unselected; the property only stores the value and reacts to nothing.
            IsSelected = Selectable.Types.None;

            propertyItems = new List<PropertyItem>();

            // Defaults: 960 for the total width, zero margin, centering on, a solid white main
            // background and the "content" caption position.
            PropertyItemWidth = new PropertyItemInt("width", (string)pluginResources["totalwidth"], (string)pluginResources["categoryBasic"],
                960, HandleValueChanged);

            PropertyItemMargin = new PropertyItemMargin("margin", (string)pluginResources["margin"], (string)pluginResources["categoryBasic"],
                 new NGMargin(0), HandleValueChanged);

            PropertyItemCenterLayout = new PropertyItemBoolean("center", (string)pluginResources["center"], 
                (string)pluginResources["categoryCommon"], true, HandleValueChanged);

            // Passes this object as the item's owner; the two trailing flags are handed to
            // PropertyItemBackground unchanged.
            PropertyItemBackground = new PropertyItemBackground("backgroundmain", (string)pluginResources["background"], (string)pluginResources["categoryCommon"],
                NGBackground.CreateSolidColor(Colors.White), HandleValueChanged, this, false, true);

            PropertyItemCaptionPosition = new PropertyItemSelection("captionposition", (string)pluginResources["captionPosition"], 
                (string)pluginResources["categoryCommon"], "content", captionPositions, HandleValueChanged);

            // The order of these Add calls is the order in which PropertyItems lists the items.
            propertyItems.Add(PropertyItemWidth);
            propertyItems.Add(PropertyItemMargin);
            propertyItems.Add(PropertyItemCenterLayout);
            propertyItems.Add(PropertyItemBackground);
            propertyItems.Add(PropertyItemCaptionPosition);

            // Indent is fixed at zero here and has no setter, so the common group never reports an
            // indentation.
            indent = new Thickness(0);   //no horizontal indentation for columns within a layout; they are in the layout already
        }
        #endregion

        #region binding
        private Binding createSessionBinding()
        {
            Binding binding = new Binding("Session");
            binding.Source = this;
            return binding;
        }
        #endregion

        #region event handling
        /// <summary>
        /// Every item built in the constructor calls this on an edit; it only forwards the changed
        /// item, and the null check covers the case where no one has subscribed yet.
        /// </summary>
        public void HandleValueChanged(PropertyItem item)
        {
            if (ValueChanged != null)
                ValueChanged(item);
        }
        #endregion

        #region utilities
        /// <summary>
        /// Always true, so this container never hides the common group.
        /// </summary>
        public Boolean Visible
        {
            get { return true; }
        }
        #endregion
    }
}
