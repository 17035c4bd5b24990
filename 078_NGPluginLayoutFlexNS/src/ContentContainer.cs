/*
 * A Border whose look comes from a set of property items: background, border colour and width,
 * corner radii, margin, padding, drop shadow, and optional fill colour, edge colour and "panorama"
 * fill with top and bottom lines. Every item calls OnValueChanged, which first reapplies all
 * values to the Border through Update and then raises ValueChanged. The Loaded handler rebuilds
 * PropertyItems from the ShowFillColor, ShowEdgeColor and ShowPanorama flags and, unless
 * UseCustomBackground is set, binds the Border's Background to BackgroundBrush.Brush. So these
 * flags must be set before the control is loaded to have any effect. BackgroundBrush receives
 * Session through a binding to this control's own Session, and Update pushes the background item's
 * value into it.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Effects;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginLayoutFlexNS
{
    public class ContentContainer : Border, IPropertyItemContainer
    {
        #region properties
        /// <summary>
        /// Defaults to true; the change callback maps every new value onto the element's
        /// Visibility.
        /// </summary>
        public static readonly DependencyProperty VisibleProperty =
            DependencyProperty.Register("Visible", typeof(Boolean), typeof(ContentContainer),
            new UIPropertyMetadata(true, (s, e) => { ((ContentContainer)s).UpdateVisible(); }));

        [CategoryAttribute("Common Properties")]
        public Boolean Visible
        {
            get { return (Boolean)GetValue(VisibleProperty); }
            set { SetValue(VisibleProperty, value); }
        }
        #endregion

        /// <summary>
        /// Runs only from the Visible change callback, so Visibility is not touched while Visible
        /// keeps its default.
        /// </summary>
        private void UpdateVisible()
        {
            Visibility = NGUI.BoolToVisibilty(Visible);
        }

        #region fields
        public PropertyItemBackground PropertyItemBackground;
        public PropertyItemMargin PropertyItemBorderWidth;
        public PropertyItemColor PropertyItemBorderColor;
        public PropertyItemRoundedCorners PropertyItemRoundedCorners;
        public PropertyItemMargin PropertyItemMargin;
        public PropertyItemMargin PropertyItemPadding;
        public PropertyItemShadow PropertyItemShadow;
        public PropertyItemColor PropertyItemFillColor;
        public PropertyItemColor PropertyItemEdgeColor;
        public PropertyItemBackground PropertyItemFill;
        public PropertyItemLine PropertyItemLineTop;
        public PropertyItemLine PropertyItemLineBottom;


        /// <summary>
        /// A single effect instance is created once and reused. Update attaches or detaches it and
        /// changes its properties in place instead of building a new one.
        /// </summary>
        private DropShadowEffect dropShadowEffect;
        #endregion

        #region session
        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(ContentContainer),
            new UIPropertyMetadata(null, null));

        [CategoryAttribute("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }
        #endregion

        #region caption
        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register("Caption", typeof(String), typeof(ContentContainer),
            new UIPropertyMetadata(""));

        [CategoryAttribute("Common Properties")]
        public String Caption
        {
            get { return (String)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }
        #endregion

        #region indent
        public static readonly DependencyProperty IndentProperty =
            DependencyProperty.Register("Indent", typeof(Thickness), typeof(ContentContainer),
            new UIPropertyMetadata(new Thickness(0)));

        [CategoryAttribute("Common Properties")]
        public Thickness Indent
        {
            get { return (Thickness)GetValue(IndentProperty); }
            set { SetValue(IndentProperty, value); }
        }
        #endregion

        #region ShowFillColor
        /// <summary>
        /// Read only in the Loaded handler, where it decides whether the fill colour item is
        /// listed.
        /// </summary>
        public static readonly DependencyProperty ShowFillColorProperty =
            DependencyProperty.Register("ShowFillColor", typeof(Boolean), typeof(ContentContainer),
            new UIPropertyMetadata(false));

        [CategoryAttribute("Common Properties")]
        public Boolean ShowFillColor
        {
            get { return (Boolean)GetValue(ShowFillColorProperty); }
            set { SetValue(ShowFillColorProperty, value); }
        }
        #endregion

        #region ShowEdgeColor
        /// <summary>
        /// Read only in the Loaded handler, where it decides whether the edge colour item is
        /// listed.
        /// </summary>
        public static readonly DependencyProperty ShowEdgeColorProperty =
            DependencyProperty.Register("ShowEdgeColor", typeof(Boolean), typeof(ContentContainer),
            new UIPropertyMetadata(false));

        [CategoryAttribute("Common Properties")]
        public Boolean ShowEdgeColor
        {
            get { return (Boolean)GetValue(ShowEdgeColorProperty); }
            set { SetValue(ShowEdgeColorProperty, value); }
        }
        #endregion

        #region UseCustomBackground
        /// <summary>
        /// When true, the Loaded handler skips binding Background to BackgroundBrush, so Background
        /// is left to whatever else sets it; Update still feeds BackgroundBrush either way.
        /// </summary>
        public static readonly DependencyProperty UseCustomBackgroundProperty =
            DependencyProperty.Register("UseCustomBackground", typeof(Boolean), typeof(ContentContainer),
            new UIPropertyMetadata(false));

        [CategoryAttribute("Common Properties")]
        public Boolean UseCustomBackground
        {
            get { return (Boolean)GetValue(UseCustomBackgroundProperty); }
            set { SetValue(UseCustomBackgroundProperty, value); }
        }
        #endregion

        #region ShowPanorama
        /// <summary>
        /// When true at load time, the panorama fill and the top and bottom line items are added to
        /// PropertyItems.
        /// </summary>
        public static readonly DependencyProperty ShowPanoramaProperty =
            DependencyProperty.Register("ShowPanorama", typeof(Boolean), typeof(ContentContainer),
            new UIPropertyMetadata(false));

        public Boolean ShowPanorama
        {
            get { return (Boolean)GetValue(ShowPanoramaProperty); }
            set { SetValue(ShowPanoramaProperty, value); }
        }
        #endregion

        #region BackgroundBrush
        /// <summary>
        /// Set to a new instance in the constructor; its Brush property is the binding source for
        /// Background.
        /// </summary>
        public static readonly DependencyProperty BackgroundBrushProperty =
            DependencyProperty.Register("BackgroundBrush", typeof(BackgroundBrush), typeof(ContentContainer),
            new UIPropertyMetadata(null, null));

        public BackgroundBrush BackgroundBrush
        {
            get { return (BackgroundBrush)GetValue(BackgroundBrushProperty); }
            set { SetValue(BackgroundBrushProperty, value); }
        }

        #endregion

        private PluginResources pluginResources = new PluginResources();

        #region event handling
        public event PropertyItem.ValueChangedDelegate ValueChanged;

        public static readonly DependencyProperty IsSelectedProperty
            = DependencyProperty.Register("IsSelected", typeof(Selectable.Types), typeof(ContentContainer),
            new UIPropertyMetadata(Selectable.Types.None));

        public Selectable.Types IsSelected
        {
            get { return (Selectable.Types)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }
        #endregion
        
        
        #region constructor
        public ContentContainer()
        {
            // Starts unselected; selection state is only stored here and changes nothing on
            // screen.
            IsSelected = Selectable.Types.None;

            dropShadowEffect = new DropShadowEffect();
            dropShadowEffect.Color = Colors.Black;
            // Initial angle only; Update overwrites it from the shadow item whenever the shadow is
            // shown.
            dropShadowEffect.Direction = 315;

            propertyItems = new List<PropertyItem>();

            // Background, fill, fill colour and edge colour all default to transparent, so a new
            // container draws nothing of its own until edited.
            PropertyItemBackground = new PropertyItemBackground("background", (string)pluginResources["background"], (string)pluginResources["categoryCommon"],
                NGBackground.CreateSolidColor(Colors.Transparent), OnValueChanged, this, true, false);

            // The border colour defaults to light gray, but the border width defaults to zero, so
            // no border is visible at first.
            PropertyItemBorderColor = new PropertyItemColor("bordercolor", (string)pluginResources["bordercolor"], (string)pluginResources["categoryCommon"],
                Colors.LightGray, OnValueChanged, this, false, "");

            PropertyItemBorderWidth = new PropertyItemMargin("borderwidth", (string)pluginResources["borderwidth"], (string)pluginResources["categoryCommon"],
                 new NGMargin(0), OnValueChanged);

            PropertyItemRoundedCorners = new PropertyItemRoundedCorners("roundedcorners", (string)pluginResources["roundedcorners"],
                (string)pluginResources["categoryCommon"], new NGRoundedCorners(0), OnValueChanged);

            PropertyItemMargin = new PropertyItemMargin("margin", (string)pluginResources["margin"], (string)pluginResources["categoryCommon"],
                 new NGMargin(0), OnValueChanged);

            PropertyItemPadding = new PropertyItemMargin("padding", (string)pluginResources["padding"], (string)pluginResources["categoryCommon"],
                 new NGMargin(0), OnValueChanged);

            PropertyItemShadow = new PropertyItemShadow("shadow", (string)pluginResources["shadow"], (string)pluginResources["categoryCommon"],
                 new NGShadow(0, 3, 3, NGShadow.Directions.SE), OnValueChanged);

            // Fill and edge colour use the column category and are listed only when their Show
            // flags are set.
            PropertyItemFillColor = new PropertyItemColor("fillcolor", (string)pluginResources["fillcolor"], (string)pluginResources["categoryColumn"],
                Colors.Transparent, OnValueChanged, this, true, "");

            PropertyItemEdgeColor = new PropertyItemColor("edgecolor", (string)pluginResources["edgecolor"], (string)pluginResources["categoryColumn"],
                Colors.Transparent, OnValueChanged, this, true, "");

            PropertyItemFill = new PropertyItemBackground("fill", (string)pluginResources["fillcolor"], 
                (string)pluginResources["categoryPanorama"],
                NGBackground.CreateSolidColor(Colors.Transparent), OnValueChanged, this, true, false);

            // 0xD3 in each channel is the light gray also used for the border colour.
            PropertyItemLineTop = new PropertyItemLine("linetop", (string)pluginResources["linetop"], (string)pluginResources["categoryPanorama"],
                new NGLine(0, Color.FromRgb( 0xD3, 0xD3, 0xD3)), OnValueChanged, this);

            PropertyItemLineBottom = new PropertyItemLine("linebottom", (string)pluginResources["linebottom"], 
                (string)pluginResources["categoryPanorama"],
                new NGLine(0, Color.FromRgb(0xD3, 0xD3, 0xD3)), OnValueChanged, this);

            BackgroundBrush = new BackgroundBrush();
            // Keeps BackgroundBrush.Session in step with this control's Session, including later
            // changes to it.
            BindingOperations.SetBinding(BackgroundBrush, BackgroundBrush.SessionProperty, createSessionBinding());

            // PropertyItems stays empty until this handler runs for the first time.
            this.Loaded += ContentContainer_Loaded;
        }
        #endregion

        #region load
        /// <summary>
        /// Loaded can fire more than once, for example after the element is removed and re-added;
        /// each time the list is cleared and built again.
        /// </summary>
        private void ContentContainer_Loaded(object sender, RoutedEventArgs e)
        {
            propertyItems.Clear();
            propertyItems.Add(PropertyItemBackground);
            propertyItems.Add(PropertyItemBorderColor);
            propertyItems.Add(PropertyItemBorderWidth);
            propertyItems.Add(PropertyItemRoundedCorners);
            propertyItems.Add(PropertyItemMargin);
            propertyItems.Add(PropertyItemPadding);
            propertyItems.Add(PropertyItemShadow);
            // The optional items depend on flag values read at the moment of loading; changing a
            // flag afterwards has no effect until the next Loaded.
            if (ShowFillColor)
                propertyItems.Add(PropertyItemFillColor);
            if (ShowEdgeColor)
                propertyItems.Add(PropertyItemEdgeColor);
            if (ShowPanorama)
            {
                propertyItems.Add(PropertyItemFill);
                propertyItems.Add(PropertyItemLineTop);
                propertyItems.Add(PropertyItemLineBottom);
            }

            // Binds Background to the "Brush" property of BackgroundBrush, so a brush change shows
            // up without calling this handler again.
            if (!UseCustomBackground)
            {
                Binding binding = new Binding("Brush");
                binding.Source = BackgroundBrush;
                BindingOperations.SetBinding(this, Border.BackgroundProperty, binding);
            }
       }
        #endregion

        #region binding
        /// <summary>
        /// Used once, in the constructor, to give BackgroundBrush this control's Session.
        /// </summary>
        private Binding createSessionBinding()
        {
            Binding binding = new Binding("Session");
            binding.Source = this;
            return binding;
        }
        #endregion

        #region event handling
        /// <summary>
        /// Update runs before the event is raised, so subscribers already see the new border,
        /// margins and shadow applied.
        /// </summary>
        public void OnValueChanged(PropertyItem item)
        {
            Update();

            if (ValueChanged != null)
                ValueChanged(item);
        }
        #endregion

        #region update
        public void Update()
        {
            // IndividualMargins picks four separate sides or one uniform value. For example, with
            // All = 2 and IndividualMargins false, every side gets 2 and Left/Top/Right/Bottom are
            // ignored. Margin and Padding below follow the same rule.
            BorderThickness = PropertyItemBorderWidth.Value.IndividualMargins ? 
                new Thickness(
                    PropertyItemBorderWidth.Value.Left,
                    PropertyItemBorderWidth.Value.Top, 
                    PropertyItemBorderWidth.Value.Right,
                    PropertyItemBorderWidth.Value.Bottom) :
                new Thickness(
                    PropertyItemBorderWidth.Value.All);

            BorderBrush = new SolidColorBrush(PropertyItemBorderColor.Value);

            // The arguments follow WPF's clockwise CornerRadius order: top-left, top-right,
            // bottom-right, bottom-left.
            CornerRadius = PropertyItemRoundedCorners.Value.IndividualCorners ?
                new CornerRadius(
                    PropertyItemRoundedCorners.Value.TopLeft, 
                    PropertyItemRoundedCorners.Value.TopRight, 
                    PropertyItemRoundedCorners.Value.BottomRight,
                    PropertyItemRoundedCorners.Value.BottomLeft) :
                 new CornerRadius(
                    PropertyItemRoundedCorners.Value.All);

            Margin = PropertyItemMargin.Value.IndividualMargins ?
                new Thickness(
                    PropertyItemMargin.Value.Left,
                    PropertyItemMargin.Value.Top,
                    PropertyItemMargin.Value.Right,
                    PropertyItemMargin.Value.Bottom) :
                new Thickness(
                    PropertyItemMargin.Value.All);

            Padding = PropertyItemPadding.Value.IndividualMargins ?
                new Thickness(
                    PropertyItemPadding.Value.Left,
                    PropertyItemPadding.Value.Top,
                    PropertyItemPadding.Value.Right,
                    PropertyItemPadding.Value.Bottom) :
                new Thickness(
                    PropertyItemPadding.Value.All);

            // An opacity of 0 removes the effect entirely rather than drawing an invisible shadow.
            if (PropertyItemShadow.Value.Opacity == 0)
                Effect = null;
            else
            {
                Effect = dropShadowEffect;
                // Shadow opacity is held as a percentage and scaled to WPF's 0-1 range, e.g. 40
                // becomes 0.4; dividing by 100.0 keeps the fraction instead of truncating it to 0.
                dropShadowEffect.Opacity = PropertyItemShadow.Value.Opacity / 100.0;
                dropShadowEffect.BlurRadius = PropertyItemShadow.Value.Blur;
                dropShadowEffect.ShadowDepth = PropertyItemShadow.Value.Offset;
                // The stored compass direction, such as SE, is converted to the angle in degrees
                // that DropShadowEffect expects.
                dropShadowEffect.Direction = DirectionSelector.DirectionToAngle(PropertyItemShadow.Value.Direction);
            }

            // BackgroundBrush turns this value into the Brush that the Loaded binding carries into
            // Background.
            BackgroundBrush.Background = PropertyItemBackground.Value;
        }

        /// <summary>
        /// The sum of the TotalWidth of margin, padding and border width, e.g. 10 + 4 + 2 = 16.
        /// </summary>
        public int TotalMargins
        {
            get
            {
                return PropertyItemMargin.Value.TotalWidth + PropertyItemPadding.Value.TotalWidth + PropertyItemBorderWidth.Value.TotalWidth;
            }
        }

        /// <summary>
        /// Created empty in the constructor and filled again on each Loaded.
        /// </summary>
        List<PropertyItem> propertyItems;
        public List<PropertyItem> PropertyItems
        {
            get
            {
                return propertyItems;
            }
        }
        #endregion
    }
}
