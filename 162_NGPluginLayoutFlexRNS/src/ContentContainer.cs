/*
 * Hosts content inside two nested borders whose look is driven by editable property items for
 * panorama, fill, background, margin and, optionally, sidebar mode. The constructor creates the
 * items with OnValueChanged as their callback. OnApplyTemplate collects the items into
 * PropertyItems, fetches the two template borders and binds each border's background to a
 * BackgroundBrush that shares the container's Session. Any item change runs Update, which writes
 * the inner margin and both brush backgrounds, then re-raises ValueChanged to the container's own
 * listeners. Update uses the template parts, so it works only after OnApplyTemplate has run.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginLayoutFlexRNS
{
	public class ContentContainer : ContentControl, IPropertyItemContainer
	{
		/// <summary>
		/// Resource dictionary that supplies captions, category names and choice labels, looked up
		/// by key and cast to string.
		/// </summary>
		private PluginResources pluginResources = new PluginResources();

		public PropertyItemBackgroundNoFixed PropertyItemFill;
		public PropertyItemBackgroundNoFixed PropertyItemBackground;
		public PropertyItemBoolean PropertyItemPanorama;
		public PropertyItemSelection PropertyItemSidebarMode;
		public PropertyItemMargin PropertyItemMargin;
		/// <summary>
		/// Paints the inner border, while FillBrush paints the outer border; both are created in
		/// OnApplyTemplate, so they are null before the template is applied.
		/// </summary>
		private BackgroundBrush BackgroundBrush;
		private BackgroundBrush FillBrush;

		private Border outerBorder;
		private Border innerBorder;

		/// <summary>
		/// Filled in OnApplyTemplate; its order is the order in which the items are exposed through
		/// PropertyItems.
		/// </summary>
		private List<PropertyItem> propertyItems;

		/// <summary>
		/// Defaults to true; the callback runs only when the value changes, so Visibility keeps its
		/// own default until Visible is first set to false.
		/// </summary>
		public static readonly DependencyProperty VisibleProperty = DependencyProperty.Register("Visible", typeof(bool), typeof(ContentContainer), new UIPropertyMetadata(true, new PropertyChangedCallback
		(
			(DependencyObject s, DependencyPropertyChangedEventArgs e) =>
			{
				((ContentContainer)s).UpdateVisible();
			}
		)));

		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(ContentContainer), new UIPropertyMetadata(null));
		public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(ContentContainer), new UIPropertyMetadata(""));		
		public static readonly DependencyProperty IndentProperty = DependencyProperty.Register("Indent", typeof(Thickness), typeof(ContentContainer), new UIPropertyMetadata(new Thickness(0)));

		static ContentContainer()
		{
			// Makes the control use the style keyed by its own type, whose template must provide
			// the PART_InnerBorder and PART_OuterBorder borders.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(ContentContainer), new FrameworkPropertyMetadata(typeof(ContentContainer)));
		}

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

		public event PropertyItem.ValueChangedDelegate ValueChanged;

		/// <summary>
		/// Read only once, in OnApplyTemplate, so changing it after the template is applied does
		/// not add or remove the sidebar mode item.
		/// </summary>
		public static readonly DependencyProperty ShowSidebarModeProperty =
		   DependencyProperty.Register("ShowSidebarMode", typeof(bool),
		   typeof(ContentContainer), new PropertyMetadata(false));

		public bool ShowSidebarMode
		{
			get { return (bool)GetValue(ShowSidebarModeProperty); }
			set { SetValue(ShowSidebarModeProperty, value); }
		}

		public static readonly DependencyProperty IsSelectedProperty =
			DependencyProperty.Register("IsSelected", typeof(Selectable.Types),
			typeof(ContentContainer), new UIPropertyMetadata(Selectable.Types.None));

		public Selectable.Types IsSelected
		{
			get { return (Selectable.Types)GetValue(IsSelectedProperty); }
			set { SetValue(IsSelectedProperty, value); }
		}

		public ContentContainer()
		{
			IsSelected = Selectable.Types.None;
			propertyItems = new List<PropertyItem>();

			// Background and fill start transparent, allow transparent and stretched choices, and
			// take their session from this container.
			PropertyItemBackground = new PropertyItemBackgroundNoFixed("background", (string)pluginResources["background"], (string)pluginResources["categoryCommon"], NGBackground.CreateSolidColor(Colors.Transparent), OnValueChanged, this, true, true);
			PropertyItemFill = new PropertyItemBackgroundNoFixed("fill", (string)pluginResources["fill"], (string)pluginResources["categoryCommon"], NGBackground.CreateSolidColor(Colors.Transparent), OnValueChanged, this, true, true);
			PropertyItemPanorama = new PropertyItemBoolean("panorama", (string)pluginResources["panorama"], (string)pluginResources["categoryBasic"], true, OnValueChanged);
			PropertyItemMargin = new PropertyItemMargin("margin", (string)pluginResources["margin"], (string)pluginResources["categoryCommon"], new NGMargin(0), OnValueChanged);
			// The stored value is the key, such as "medium", which is also the default; the text
			// shown for each key comes from the resources.
			PropertyItemSidebarMode = new PropertyItemSelection("sidebarmode", (string)pluginResources["layout"], (string)pluginResources["categoryCommon"], "medium", new Dictionary<string, string> { { "equal", (string)pluginResources["equal"] }, { "small", (string)pluginResources["small"] }, { "medium", (string)pluginResources["medium"] }, { "large", (string)pluginResources["large"] } }, OnValueChanged);
		}

		private Binding createSessionBinding()
		{
			Binding binding = new Binding("Session");
			binding.Source = this;
			return binding;
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			// Panorama, fill, background, the optional sidebar mode and margin are listed in this
			// order.
			propertyItems.Add(PropertyItemPanorama);
			propertyItems.Add(PropertyItemFill);
			propertyItems.Add(PropertyItemBackground);
			if(ShowSidebarMode)
			{
				propertyItems.Add(PropertyItemSidebarMode);
			}
			propertyItems.Add(PropertyItemMargin);
			// Direct casts, so a template part of another type throws InvalidCastException here.
			innerBorder = (Border)GetTemplateChild("PART_InnerBorder");
			outerBorder = (Border)GetTemplateChild("PART_OuterBorder");

			// The brush takes the container's Session, and the outer border's background follows
			// the brush's Brush, so setting FillBrush.Background in Update repaints the outer
			// border.
			FillBrush = new BackgroundBrush();
			Binding binding1 = new Binding("Session");
			binding1.Source = this;
			BindingOperations.SetBinding(FillBrush, BackgroundBrush.SessionProperty, binding1);
			Binding binding2 = new Binding("Brush");
			binding2.Source = FillBrush;
			BindingOperations.SetBinding(outerBorder, Border.BackgroundProperty, binding2);

			// Same chain for the inner border: container Session to BackgroundBrush, and its Brush
			// to the inner border's background.
			BackgroundBrush = new BackgroundBrush();
			Binding binding3 = new Binding("Session");
			binding3.Source = this;
			BindingOperations.SetBinding(BackgroundBrush, BackgroundBrush.SessionProperty, binding3);
			Binding binding4 = new Binding("Brush");
			binding4.Source = BackgroundBrush;
			BindingOperations.SetBinding(innerBorder, Border.BackgroundProperty, binding4);
		}

		/// <summary>
		/// Update runs first, so the visuals already show the change when outside listeners are
		/// told about it.
		/// </summary>
		public void OnValueChanged(PropertyItem item)
		{
			Update();
			if(ValueChanged != null)
			{
				ValueChanged(item);
			}
		}
		public List<PropertyItem> PropertyItems
		{
			get { return propertyItems; }
		}

		/// <summary>
		/// Requires OnApplyTemplate to have run, since it writes to innerBorder and both brushes.
		/// </summary>
		public void Update()
		{
			// With panorama on, the inner border spans the full width and only top and bottom
			// margins apply; with All = 10 and no individual margins the result is (0, 10, 0, 10).
			if(PropertyItemPanorama.Value)
			{
				innerBorder.Margin = new Thickness(0, (PropertyItemMargin.Value.IndividualMargins ? PropertyItemMargin.Value.Top : PropertyItemMargin.Value.All), 0, (PropertyItemMargin.Value.IndividualMargins ? PropertyItemMargin.Value.Bottom : PropertyItemMargin.Value.All));
			}
			else
			{
				// Without panorama, 30 is added to the left and right sides; with All = 10 the
				// result is (40, 10, 40, 10), and with individual margins each side comes from its
				// own field.
				innerBorder.Margin = new Thickness((PropertyItemMargin.Value.IndividualMargins ? PropertyItemMargin.Value.Left : PropertyItemMargin.Value.All) + 30, (PropertyItemMargin.Value.IndividualMargins ? PropertyItemMargin.Value.Top : PropertyItemMargin.Value.All), (PropertyItemMargin.Value.IndividualMargins ? PropertyItemMargin.Value.Right : PropertyItemMargin.Value.All) + 30, (PropertyItemMargin.Value.IndividualMargins ? PropertyItemMargin.Value.Bottom : PropertyItemMargin.Value.All));

			}
			// The borders pick up these backgrounds through their Brush bindings.
			FillBrush.Background = PropertyItemFill.Value;
			BackgroundBrush.Background = PropertyItemBackground.Value;
		}
	}
}
