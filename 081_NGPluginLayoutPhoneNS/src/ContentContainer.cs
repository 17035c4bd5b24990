/*
 * Hosts content in a WPF Border whose border, corners, margin, padding, drop shadow and background
 * come from editable property items rather than being set directly. The constructor creates every
 * item with OnValueChanged as its change callback. Each change runs Update, which copies the
 * items' values onto the Border's own properties, and then passes the changed item on to
 * ValueChanged listeners. On Loaded, the public PropertyItems list is rebuilt from the fixed items
 * plus optional groups picked by the Show flags, and Background is bound to a BackgroundBrush that
 * also follows this control's Session.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Resources;
using System.Windows.Markup;
using System.Collections.Generic;
using System.ComponentModel;
using ZalvaRo.UI;
using ZalvaRo;

namespace NGPluginLayoutPhoneNS
{
    /// <summary>
    /// Meets IPropertyItemContainer by exposing PropertyItems, and several item constructors
    /// receive this instance as an argument.
    /// </summary>
    public class ContentContainer: Border, IPropertyItemContainer
    {

        /// <summary>
        /// Visible reaches the inherited Visibility only through NGUI.BoolToVisibilty in
        /// UpdateVisible. The callback fires only when the value changes, so the default of true
        /// does nothing at construction, and Visibility keeps its own default until Visible is
        /// first changed.
        /// </summary>
        public static readonly DependencyProperty VisibleProperty = DependencyProperty.Register("Visible", typeof(bool), typeof(ContentContainer), new UIPropertyMetadata(
            true, (s, e) =>
            {
                ((ContentContainer)s).UpdateVisible();
            }
            ));

        /// <summary>
        /// Nothing in this class reads Session directly; the constructor binds
        /// BackgroundBrush.SessionProperty to it, so assigning Session later flows through to the
        /// background brush.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(ContentContainer), new UIPropertyMetadata(
            null
            ));

        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(ContentContainer), new UIPropertyMetadata(
            ""
            ));

        public static readonly DependencyProperty IndentProperty = DependencyProperty.Register("Indent", typeof(Thickness), typeof(ContentContainer), new UIPropertyMetadata(
            new Thickness(0)
            ));

        /// <summary>
        /// ShowFillColor, ShowEdgeColor and ShowPanorama are read only in the Loaded handler, so
        /// changing them after the control has loaded leaves PropertyItems as it is until the next
        /// Loaded event.
        /// </summary>
        public static readonly DependencyProperty ShowFillColorProperty = DependencyProperty.Register("ShowFillColor", typeof(bool), typeof(ContentContainer), new UIPropertyMetadata(
            false
            ));

        public static readonly DependencyProperty ShowEdgeColorProperty = DependencyProperty.Register("ShowEdgeColor", typeof(bool), typeof(ContentContainer), new UIPropertyMetadata(
            false
            ));

        /// <summary>
        /// When true, the Loaded handler does not bind Background to BackgroundBrush.Brush, leaving
        /// Background to be set from outside; Update still writes BackgroundBrush.Background either
        /// way.
        /// </summary>
        public static readonly DependencyProperty UseCustomBackgroundProperty = DependencyProperty.Register("UseCustomBackground", typeof(bool), typeof(ContentContainer), new UIPropertyMetadata(
            false
            ));

        public static readonly DependencyProperty ShowPanoramaProperty = DependencyProperty.Register("ShowPanorama", typeof(bool), typeof(ContentContainer), new UIPropertyMetadata(
            false
            ));

        /// <summary>
        /// Holds the object whose Brush becomes the Border's Background through the Loaded binding;
        /// Update sets its Background and the constructor binds its Session.
        /// </summary>
        public static readonly DependencyProperty BackgroundBrushProperty = DependencyProperty.Register("BackgroundBrush", typeof(BackgroundBrush), typeof(ContentContainer), new UIPropertyMetadata(
            null
            ));

        /// <summary>
        /// Unlike ElementTag's property of the same name, this one has no change callback, so this
        /// class itself does nothing when it is set.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(Selectable.Types), typeof(ContentContainer), new UIPropertyMetadata(
            Selectable.Types.None
            ));

        [Category("Common Properties")]
        public bool Visible
        {
            get { return (bool)GetValue(VisibleProperty); }
            set { SetValue(VisibleProperty, value); }
        }
        private void UpdateVisible()
        {
            Visibility = NGUI.BoolToVisibilty(Visible);
        }

        [Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        [Category("Common Properties")]
        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        [Category("Common Properties")]
        public Thickness Indent
        {
            get { return (Thickness)GetValue(IndentProperty); }
            set { SetValue(IndentProperty, value); }
        }

        [Category("Common Properties")]
        public bool ShowFillColor
        {
            get { return (bool)GetValue(ShowFillColorProperty); }
            set { SetValue(ShowFillColorProperty, value); }
        }

        [Category("Common Properties")]
        public bool ShowEdgeColor
        {
            get { return (bool)GetValue(ShowEdgeColorProperty); }
            set { SetValue(ShowEdgeColorProperty, value); }
        }

        [Category("Common Properties")]
        public bool UseCustomBackground
        {
            get { return (bool)GetValue(UseCustomBackgroundProperty); }
            set { SetValue(UseCustomBackgroundProperty, value); }
        }

        public bool ShowPanorama
        {
            get { return (bool)GetValue(ShowPanoramaProperty); }
            set { SetValue(ShowPanoramaProperty, value); }
        }

        public BackgroundBrush BackgroundBrush
        {
            get { return (BackgroundBrush)GetValue(BackgroundBrushProperty); }
            set { SetValue(BackgroundBrushProperty, value); }
        }

        /// <summary>
        /// Raised after Update has applied the new values, with the property item that changed.
        /// </summary>
        public event PropertyItem.ValueChangedDelegate ValueChanged = null;
        /// <summary>
        /// One effect instance is created in the constructor and reused; Update attaches it while
        /// shadow opacity is non-zero and only adjusts its settings.
        /// </summary>
        private DropShadowEffect dropShadowEffect;

        /// <summary>
        /// Each item holds one editable value and calls OnValueChanged when it changes; Update
        /// reads these items' Value properties to style the Border.
        /// </summary>
        public ZalvaRo.UI.PropertyItemBackground PropertyItemBackground;
        public ZalvaRo.UI.PropertyItemMargin PropertyItemBorderWidth;
        public ZalvaRo.UI.PropertyItemColor PropertyItemBorderColor;
        public ZalvaRo.UI.PropertyItemRoundedCorners PropertyItemRoundedCorners;
        public ZalvaRo.UI.PropertyItemMargin PropertyItemMargin;
        public ZalvaRo.UI.PropertyItemMargin PropertyItemPadding;
        public ZalvaRo.UI.PropertyItemShadow PropertyItemShadow;

        /// <summary>
        /// Created in every instance but added to PropertyItems only when ShowFillColor or
        /// ShowEdgeColor is set; Update never reads them.
        /// </summary>
        public ZalvaRo.UI.PropertyItemColor PropertyItemFillColor;
        public ZalvaRo.UI.PropertyItemColor PropertyItemEdgeColor;

        /// <summary>
        /// Listed only when ShowPanorama is set; like the fill and edge colors, their values are
        /// not applied by Update.
        /// </summary>
        public ZalvaRo.UI.PropertyItemBackground PropertyItemFill;
        public ZalvaRo.UI.PropertyItemLine PropertyItemLineTop;
        public ZalvaRo.UI.PropertyItemLine PropertyItemLineBottom;


        public Selectable.Types IsSelected
        {
            get { return (Selectable.Types)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// Filled only by the Loaded handler, so it is an empty list between construction and the
        /// first Loaded event.
        /// </summary>
        private List<PropertyItem> propertyItems;

        /// <summary>
        /// Returns the live list rather than a copy, so callers see it change when Loaded rebuilds
        /// it.
        /// </summary>
        public List<PropertyItem> PropertyItems
        {
            get { return propertyItems; }
        }

        /// <summary>
        /// Each container creates its own PluginResources dictionary and reads its items' captions
        /// and category names from it by key; a missing key yields null, which the string cast
        /// passes through as a null caption.
        /// </summary>
        PluginResources pluginResources = new PluginResources();

        public ContentContainer()
        {

            // Stored as a local value even though it equals the registered default.
            IsSelected = Selectable.Types.None;



            //
            //  Property Grid
            //
            dropShadowEffect = new DropShadowEffect();
            // Color stays black for good, while Update overwrites Direction from the shadow item
            // whenever the shadow is shown.
            dropShadowEffect.Color = Colors.Black;
            dropShadowEffect.Direction = 315;

            propertyItems = new List<PropertyItem>();

            // None of these defaults reach the Border's properties until Update runs, and within
            // this class Update runs only from OnValueChanged, after some item's value changes.
            PropertyItemBackground = new PropertyItemBackground(
                "background",
                (string)pluginResources["background"],
                (string)pluginResources["categoryCommon"],
                NGBackground.CreateSolidColor(Colors.Transparent),
                new PropertyItem.ValueChangedDelegate(OnValueChanged),
                this,
                true,
                false
            );

            PropertyItemBorderColor = new PropertyItemColor(
                "bordercolor",
                (string)pluginResources["bordercolor"],
                (string)pluginResources["categoryCommon"],
                Colors.LightGray,
                new PropertyItem.ValueChangedDelegate(OnValueChanged),
                this,
                false,
                ""
            );

            PropertyItemBorderWidth = new PropertyItemMargin(
                "borderwidth",
                (string)pluginResources["borderwidth"],
                (string)pluginResources["categoryCommon"],
                new NGMargin(0),
                new PropertyItem.ValueChangedDelegate(OnValueChanged)
            );

            PropertyItemRoundedCorners = new PropertyItemRoundedCorners(
                "roundedcorners",
                (string)pluginResources["roundedcorners"],
                (string)pluginResources["categoryCommon"],
                new NGRoundedCorners(0),
                new PropertyItem.ValueChangedDelegate(OnValueChanged)
            );

            PropertyItemMargin = new PropertyItemMargin(
                "margin",
                (string)pluginResources["margin"],
                (string)pluginResources["categoryCommon"],
                new NGMargin(0),
                new PropertyItem.ValueChangedDelegate(OnValueChanged)
            );

            PropertyItemPadding = new PropertyItemMargin(
                "padding",
                (string)pluginResources["padding"],
                (string)pluginResources["categoryCommon"],
                new NGMargin(0),
                new PropertyItem.ValueChangedDelegate(OnValueChanged)
            );

           // Update treats an Opacity of 0 as no shadow at all and removes the effect.
           PropertyItemShadow = new PropertyItemShadow(
                   "shadow",
                (string)pluginResources["shadow"],
                (string)pluginResources["categoryCommon"],
                new NGShadow(0, 3, 3, NGShadow.Directions.SE),
                new PropertyItem.ValueChangedDelegate(OnValueChanged)
            );


            PropertyItemFillColor = new PropertyItemColor(
                "fillcolor",
                (string)pluginResources["fillcolor"],
                (string)pluginResources["categoryColumn"],
                Colors.Transparent,
                new PropertyItem.ValueChangedDelegate(OnValueChanged),
                this,
                true,
                ""
            );

            PropertyItemEdgeColor = new PropertyItemColor(
                "edgecolor",
                (string)pluginResources["edgecolor"],
                (string)pluginResources["categoryColumn"],
                Colors.Transparent,
                new PropertyItem.ValueChangedDelegate(OnValueChanged),
                this,
                true,
                ""
            );

            // Reuses the "fillcolor" caption key of PropertyItemFillColor, but sits in the
            // panorama category and holds a full background value instead of a single color.
            PropertyItemFill = new PropertyItemBackground(
                "fill",
                (string)pluginResources["fillcolor"],
                (string)pluginResources["categoryPanorama"],
                NGBackground.CreateSolidColor(Colors.Transparent),
                new PropertyItem.ValueChangedDelegate(OnValueChanged),
                this,
                true,
                false
            );

            // Both lines default to RGB 211,211,211, the same gray as the Colors.LightGray used
            // for the border color.
            PropertyItemLineTop = new PropertyItemLine(
                "linetop",
                (string)pluginResources["linetop"],
                (string)pluginResources["categoryPanorama"],
                new NGLine(0, Color.FromRgb(211,211,211)),
                new PropertyItem.ValueChangedDelegate(OnValueChanged),
                this
            );

            PropertyItemLineBottom = new PropertyItemLine(
                "linebottom",
                (string)pluginResources["linebottom"],
                (string)pluginResources["categoryPanorama"],
               new NGLine(0, Color.FromRgb(211, 211, 211)),
                new PropertyItem.ValueChangedDelegate(OnValueChanged),
                this
            );


            //
            // Backgrounds
            //
            BackgroundBrush = new BackgroundBrush();

            // Makes the brush's Session follow this control's Session, so later assignments to
            // Session reach the brush.
            Binding sessionBinding = new Binding("Session");
            sessionBinding.Source = this;
            BindingOperations.SetBinding(BackgroundBrush, BackgroundBrush.SessionProperty, sessionBinding);


            this.Loaded += new RoutedEventHandler(ContentContainer_Loaded);

        }

        /// <summary>
        /// The list is built here instead of in the constructor so the Show* flags set from XAML
        /// are already applied. A second Loaded event, such as after the control is re-parented,
        /// rebuilds the list from scratch.
        /// </summary>
        void ContentContainer_Loaded(object sender, RoutedEventArgs e)
        {

            propertyItems.Clear();
            propertyItems.Add(PropertyItemBackground);
            propertyItems.Add(PropertyItemBorderColor);
            propertyItems.Add(PropertyItemBorderWidth);
            propertyItems.Add(PropertyItemRoundedCorners);
            propertyItems.Add(PropertyItemMargin);
            propertyItems.Add(PropertyItemPadding);
            propertyItems.Add(PropertyItemShadow);

            if (ShowFillColor)
            {
                propertyItems.Add(PropertyItemFillColor);
            }

            if (ShowEdgeColor)
            {
                propertyItems.Add(PropertyItemEdgeColor);
            }

            if (ShowPanorama)
            {
                propertyItems.Add(PropertyItemFill);
                propertyItems.Add(PropertyItemLineTop);
                propertyItems.Add(PropertyItemLineBottom);
            }


            // Set again on every Loaded while UseCustomBackground is false, and setting it again
            // replaces the earlier binding. When the flag is true nothing is bound here, so a
            // Background set in XAML or code is kept.
            if (!UseCustomBackground)
            {
                Binding backgroundBinding = new Binding("Brush");
                backgroundBinding.Source = BackgroundBrush;
                BindingOperations.SetBinding(this, Border.BackgroundProperty, backgroundBinding);
            }

        }

        private Binding createSessionBinding()
        {
            Binding binding = new Binding("Session");
            binding.Source = this;
            return binding;
        }

        /// <summary>
        /// Called by every property item on change. Update restyles first so that ValueChanged
        /// listeners already see the new layout, then the changed item is passed on.
        /// </summary>
        public void OnValueChanged(PropertyItem item)
        {

            Update();

            if (ValueChanged != null)
            {
                ValueChanged(item);
            }

        }

        /// <summary>
        /// Recomputes everything from the current item values on each call, whichever item changed.
        /// For border width, margin and padding, IndividualMargins picks between four separate
        /// sides and the single All value. For example, All = 4 with IndividualMargins false gives
        /// Thickness(4) on every side, and the per-side values are ignored.
        /// </summary>
        public void Update()
        {

            // Borders
            this.BorderThickness = 
                PropertyItemBorderWidth.Value.IndividualMargins ? 
                    new Thickness(
                        (double)PropertyItemBorderWidth.Value.Left,
                        (double)PropertyItemBorderWidth.Value.Top,
                        (double)PropertyItemBorderWidth.Value.Right,
                        (double)PropertyItemBorderWidth.Value.Bottom
                    ) : new Thickness((double)PropertyItemBorderWidth.Value.All);

            // A new SolidColorBrush is made on every call. Corner radii follow the same pattern as
            // the thicknesses, and the order TopLeft, TopRight, BottomRight, BottomLeft matches
            // the order the CornerRadius constructor takes.
            this.BorderBrush = new SolidColorBrush(PropertyItemBorderColor.Value);


            //Rounded Corners
            this.CornerRadius =
                PropertyItemRoundedCorners.Value.IndividualCorners ? 
                    new CornerRadius(
                        (double)PropertyItemRoundedCorners.Value.TopLeft, 
                        (double)PropertyItemRoundedCorners.Value.TopRight, 
                        (double)PropertyItemRoundedCorners.Value.BottomRight,
                        (double)PropertyItemRoundedCorners.Value.BottomLeft
                    ) : new CornerRadius((double)PropertyItemRoundedCorners.Value.All);


            //
            // Margins
            //
            this.Margin =
                PropertyItemMargin.Value.IndividualMargins ?
                    new Thickness(
                        (double)PropertyItemMargin.Value.Left,
                        (double)PropertyItemMargin.Value.Top,
                        (double)PropertyItemMargin.Value.Right,
                        (double)PropertyItemMargin.Value.Bottom
                    ) : new Thickness((double)PropertyItemMargin.Value.All);

            // Padding, the space between the border and the child, is converted the same way as
            // the margin.
            this.Padding =
                PropertyItemPadding.Value.IndividualMargins ?
                    new Thickness(
                        (double)PropertyItemPadding.Value.Left,
                        (double)PropertyItemPadding.Value.Top,
                        (double)PropertyItemPadding.Value.Right,
                        (double)PropertyItemPadding.Value.Bottom
                    ) : new Thickness((double)PropertyItemPadding.Value.All);

            //
            // Drop Shadow
            //
            if (PropertyItemShadow.Value.Opacity == 0)
            {
                // Opacity 0 removes the effect entirely instead of drawing a shadow that cannot be
                // seen.
                this.Effect = null;
            }
            else
            {
                this.Effect = dropShadowEffect;
                // Opacity is held as a percentage. The cast to double comes before the division,
                // so 40 becomes 0.4 rather than the integer result 0.
                dropShadowEffect.Opacity = (double)PropertyItemShadow.Value.Opacity/100;
                dropShadowEffect.BlurRadius = (double)PropertyItemShadow.Value.Blur;
                dropShadowEffect.ShadowDepth = (double)PropertyItemShadow.Value.Offset;
                // The item's Direction is converted to the effect's angle by
                // DirectionSelector.DirectionToAngle. The background below is not written to
                // Background; it goes to BackgroundBrush, which reaches the Border only through
                // the binding made on Loaded.
                dropShadowEffect.Direction = DirectionSelector.DirectionToAngle(PropertyItemShadow.Value.Direction);
            }

            //
            // Background
            //
            BackgroundBrush.Background = PropertyItemBackground.Value;

        }

        /// <summary>
        /// Adds the TotalWidth reported by the margin, padding and border-width items, so it
        /// reflects the item values even before Update has applied them to the Border.
        /// </summary>
        public int TotalMargins
        {
            get
            {
                return PropertyItemMargin.Value.TotalWidth + PropertyItemPadding.Value.TotalWidth + PropertyItemBorderWidth.Value.TotalWidth;
            }
        }

    }
}
