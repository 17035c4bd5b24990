/*
 * Previews a styled border whose look is edited through a property grid. The constructor creates
 * seven property items with defaults and labels taken from string resources, adds them to
 * propertyGrid, and sets up two bindings: BackgroundBrush follows this control's Session, and
 * borderMain's Background follows BackgroundBrush.Brush. Any item change calls Update, which
 * copies every current value onto borderMain, rectanglePadding and the shadow effect. Loaded runs
 * Update once so the defaults appear. The background is set indirectly: Update assigns
 * BackgroundBrush.Background, and the binding carries the resulting Brush to the border.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for EditorBorder.xaml
    /// </summary>
    public partial class EditorBorder : UserControl
    {
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(EditorBorder), new UIPropertyMetadata(null));
        public BackgroundBrush BackgroundBrush;
        /// <summary>
        /// A single effect instance is kept and reused; Update attaches it or removes it depending
        /// on the shadow opacity.
        /// </summary>
        System.Windows.Media.Effects.DropShadowEffect dropShadowEffect;
        public PropertyItemBackground PropertyItemBackground;
        public PropertyItemMargin PropertyItemBorderWidth;
        public PropertyItemColor PropertyItemBorderColor;
		public PropertyItemRoundedCorners PropertyItemRoundedCorners;
		public PropertyItemMargin PropertyItemMargin;
        public PropertyItemMargin PropertyItemPadding;
		public PropertyItemShadow PropertyItemShadow;

        public EditorBorder()
        {
            InitializeComponent();

            dropShadowEffect = new System.Windows.Media.Effects.DropShadowEffect();
            dropShadowEffect.Color = Colors.Black;
            // Only a starting value; Update overwrites the direction whenever the shadow is
            // visible.
            dropShadowEffect.Direction = 315;

            BackgroundBrush = new BackgroundBrush();
            // FindResource throws if a key is missing, and each resource must be a string for the
            // cast to succeed, so every label key needs a string resource in scope.
            this.PropertyItemBackground = new PropertyItemBackground("background", (string)FindResource("background"), "", NGBackground.CreateSolidColor(Colors.White), OnValueChanged, this, true, false);
            PropertyItemBorderColor = new PropertyItemColor("bordercolor", (string)FindResource("bordercolor"), "", Colors.LightGray, OnValueChanged, this, false, "");
            PropertyItemBorderWidth = new PropertyItemMargin("borderwidth", (string)FindResource("borderwidth"), "", new NGMargin(1), OnValueChanged);
			PropertyItemRoundedCorners = new PropertyItemRoundedCorners("roundedcorners", (string)FindResource("roundedcorners"), "", new NGRoundedCorners(0), OnValueChanged);
			PropertyItemMargin = new PropertyItemMargin("margin", (string)FindResource("margin"), "", new NGMargin(10), OnValueChanged);
            this.PropertyItemPadding = new PropertyItemMargin("padding", (string)FindResource("padding"), "", new NGMargin(10), OnValueChanged);
            this.PropertyItemShadow = new PropertyItemShadow("shadow", (string)FindResource("shadow"), "", new NGShadow(0, 3, 3, NGShadow.Directions.SE), OnValueChanged);

            // Cleared first so the grid holds only these seven items, in this order.
            propertyGrid.Clear();
            propertyGrid.AddPropertyItem(PropertyItemBackground);
            propertyGrid.AddPropertyItem(this.PropertyItemBorderColor);
			propertyGrid.AddPropertyItem(PropertyItemBorderWidth);
			propertyGrid.AddPropertyItem(PropertyItemRoundedCorners);
			propertyGrid.AddPropertyItem(PropertyItemMargin);
            propertyGrid.AddPropertyItem(PropertyItemPadding);
            propertyGrid.AddPropertyItem(PropertyItemShadow);

            // Source is this control, so the brush's Session tracks the Session property rather
            // than a DataContext.
            BindingOperations.SetBinding(BackgroundBrush, BackgroundBrush.SessionProperty, new Binding("Session") { Source = this });
            // Because the border's background comes through this binding, Update never sets
            // Background itself.
            borderMain.SetBinding(Border.BackgroundProperty, new Binding("Brush") { Source = BackgroundBrush });
        }

        private void OnValueChanged(PropertyItem propertyItem)
        {
            Update();
        }

        private void Update()
        {
            // IndividualMargins picks the four per-side values; otherwise All is applied to every
            // side. The margin and padding below follow the same rule.
            borderMain.BorderThickness = PropertyItemBorderWidth.Value.IndividualMargins ? new Thickness(PropertyItemBorderWidth.Value.Left, PropertyItemBorderWidth.Value.Top, PropertyItemBorderWidth.Value.Right, PropertyItemBorderWidth.Value.Bottom) : new Thickness(PropertyItemBorderWidth.Value.All);
            borderMain.BorderBrush = new SolidColorBrush(PropertyItemBorderColor.Value);
            borderMain.CornerRadius = PropertyItemRoundedCorners.Value.IndividualCorners ? new CornerRadius(PropertyItemRoundedCorners.Value.TopLeft, PropertyItemRoundedCorners.Value.TopRight, PropertyItemRoundedCorners.Value.BottomRight, PropertyItemRoundedCorners.Value.BottomLeft) : new CornerRadius(PropertyItemRoundedCorners.Value.All);
            // Every side gets 20 more than the setting, e.g. a uniform margin of 10 becomes
            // Thickness(30).
            borderMain.Margin = PropertyItemMargin.Value.IndividualMargins ? new Thickness(PropertyItemMargin.Value.Left + 20, PropertyItemMargin.Value.Top + 20, PropertyItemMargin.Value.Right + 20, PropertyItemMargin.Value.Bottom + 20) : new Thickness(PropertyItemMargin.Value.All + 20);
			rectanglePadding.Margin = PropertyItemPadding.Value.IndividualMargins ? new Thickness(PropertyItemPadding.Value.Left, PropertyItemPadding.Value.Top, PropertyItemPadding.Value.Right, PropertyItemPadding.Value.Bottom) : new Thickness(PropertyItemPadding.Value.All);
			// An opacity of 0 removes the effect entirely instead of drawing an invisible shadow.
			if (PropertyItemShadow.Value.Opacity == 0)
            {
                borderMain.Effect = null;
            }
            else
            {
                borderMain.Effect = dropShadowEffect;
                // Opacity is treated as a percentage, e.g. 40 becomes 0.4.
                dropShadowEffect.Opacity = PropertyItemShadow.Value.Opacity / 100.0;
                dropShadowEffect.BlurRadius = PropertyItemShadow.Value.Blur;
                dropShadowEffect.ShadowDepth = PropertyItemShadow.Value.Offset;
                // The enum direction is turned into the angle the effect expects.
                dropShadowEffect.Direction = DirectionSelector.DirectionToAngle(PropertyItemShadow.Value.Direction);
            }
            BackgroundBrush.Background = this.PropertyItemBackground.Value;
        }

        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// The constructor does not call Update, so nothing from the property items is applied
        /// until the control loads. Loaded can fire again if the control is re-added to the tree;
        /// Update only reapplies the same values.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Update();
        }
    }
}
