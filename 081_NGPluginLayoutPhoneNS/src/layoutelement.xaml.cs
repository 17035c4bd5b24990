/*
 * Shows an editable preview of one layout block and exposes the block's settings as a list of
 * PropertyItem objects. The constructor creates every item with its default value and hands each
 * one OnValueChanged as its change callback. On Loaded, the Show* flags choose which items go into
 * PropertyItems, and then Update copies the item values onto the named XAML elements. After that,
 * every change to an item passes through OnValueChanged, which redraws the block, forwards the
 * change to ValueChanged and, for the visibility item, raises PropertyChanged("Visible"). The
 * Show* flags must be set before Loaded, because the list and the drawing mode are decided from
 * them at that point.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using System.ComponentModel;

namespace NGPluginLayoutPhoneNS
{
	public partial class LayoutElement : UserControl, IPropertyItemContainer, INotifyPropertyChanged
	{
		/// <summary>
		/// Registered with a default of Selectable.Types.None. Neither Update nor
		/// UserControl_Loaded reads it.
		/// </summary>
		public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(Selectable.Types), typeof(LayoutElement), new UIPropertyMetadata(Selectable.Types.None));

		/// <summary>
		/// Created empty in the constructor, so it is never null. UserControl_Loaded clears and
		/// refills it.
		/// </summary>
		private List<PropertyItem> propertyItems;
		/// <summary>
		/// Every label and category string is looked up here by key and cast to string. A
		/// non-string resource value would make that cast throw.
		/// </summary>
		private PluginResources pluginResources = new PluginResources();
		/// <summary>
		/// A single instance is created in the constructor and reused. Update attaches it to
		/// borderMain or detaches it, and changes its values in place instead of allocating a new
		/// effect for each change.
		/// </summary>
		private DropShadowEffect dropShadowEffect;

		public Selectable.Types IsSelected
		{
			get { return (Selectable.Types)GetValue(IsSelectedProperty); }
			set { SetValue(IsSelectedProperty, value); }
		}

		/// <summary>
		/// These flags have no change callback. Changing one after Loaded neither rebuilds the
		/// property list nor reruns Update.
		/// </summary>
		public static readonly DependencyProperty ShowChooseProperty = DependencyProperty.Register("ShowChoose", typeof(bool), typeof(LayoutElement), new UIPropertyMetadata(false, null));
		public static readonly DependencyProperty ShowVisibleProperty = DependencyProperty.Register("ShowVisible", typeof(bool), typeof(LayoutElement), new UIPropertyMetadata(false, null));
		public static readonly DependencyProperty ShowPictureProperty = DependencyProperty.Register("ShowPicture", typeof(bool), typeof(LayoutElement), new UIPropertyMetadata(false, null));
		public static readonly DependencyProperty ShowNavigationProperty = DependencyProperty.Register("ShowNavigation", typeof(bool), typeof(LayoutElement), new UIPropertyMetadata(false, null));
		public static readonly DependencyProperty ShowCommonProperty = DependencyProperty.Register("ShowCommon", typeof(bool), typeof(LayoutElement), new UIPropertyMetadata(false, null));
		public static readonly DependencyProperty ShowContentSettingsProperty = DependencyProperty.Register("ShowContentSettings", typeof(bool), typeof(LayoutElement), new UIPropertyMetadata(false, null));
		public static readonly DependencyProperty ShowSearchProperty = DependencyProperty.Register("ShowSearch", typeof(bool), typeof(LayoutElement), new UIPropertyMetadata(false, null));

		public event PropertyItem.ValueChangedDelegate ValueChanged;
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Only adds the Choose items to the list in UserControl_Loaded. Update has no branch that
		/// depends on it.
		/// </summary>
		[System.ComponentModel.Category("Common Properties")]
		public bool ShowChoose
		{
			get { return (bool)GetValue(ShowChooseProperty); }
			set { SetValue(ShowChooseProperty, value); }
		}

		/// <summary>
		/// Decides only whether the visibility item is offered for editing. PropertyItemVisible
		/// still decides in Update whether the control is shown.
		/// </summary>
		[System.ComponentModel.Category("Common Properties")]
		public bool ShowVisible
		{
			get { return (bool)GetValue(ShowVisibleProperty); }
			set { SetValue(ShowVisibleProperty, value); }
		}

		/// <summary>
		/// Has the highest priority in the mode chain of Update. It also makes UpdateTotalWidth
		/// size the picture.
		/// </summary>
		[System.ComponentModel.Category("Common Properties")]
		public bool ShowPicture 
		{
			get { return (bool)GetValue(ShowPictureProperty); }
			set { SetValue(ShowPictureProperty, value); }
		}

		/// <summary>
		/// Selects navigation drawing in Update only when ShowPicture and ShowSearch are false.
		/// </summary>
		[System.ComponentModel.Category("Common Properties")]
		public bool ShowNavigation
		{
			get { return (bool)GetValue(ShowNavigationProperty); }
			set { SetValue(ShowNavigationProperty, value); }
		}

		/// <summary>
		/// Selects the common drawing mode only when picture, search and navigation are all off.
		/// </summary>
		[System.ComponentModel.Category("Common Properties")]
		public bool ShowCommon
		{
			get { return (bool)GetValue(ShowCommonProperty); }
			set { SetValue(ShowCommonProperty, value); }
		}

		/// <summary>
		/// Only lists the breadcrumb and subnavigation items. Nothing in Update depends on it.
		/// </summary>
		[System.ComponentModel.Category("Common Properties")]
		public bool ShowContentSettings
		{
			get { return (bool)GetValue(ShowContentSettingsProperty); }
			set { SetValue(ShowContentSettingsProperty, value); }
		}

		/// <summary>
		/// Selects search drawing when ShowPicture is false, ahead of navigation and common.
		/// </summary>
		[System.ComponentModel.Category("Common Properties")]
		public bool ShowSearch
		{
			get { return (bool)GetValue(ShowSearchProperty); }
			set { SetValue(ShowSearchProperty, value); }
		}

		/// <summary>
		/// Adds the horizontal totals of margin, padding and border width. If these report 20, 20
		/// and 2, the result is 42, the same amount UpdateTotalWidth subtracts for the picture.
		/// </summary>
		public int TotalMargins
		{
			get
			{
				return PropertyItemMargin.Value.TotalWidth + PropertyItemPadding.Value.TotalWidth + PropertyItemBorderWidth.Value.TotalWidth;
			}
		}

		/// <summary>
		/// Defaults to an empty string. No code in this class reads it.
		/// </summary>
		public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(LayoutElement), new UIPropertyMetadata("", null));

		[System.ComponentModel.Category("Common Properties")]
		public string Caption
		{
			get { return (string)GetValue(CaptionProperty); }
			set { SetValue(CaptionProperty, value); }
		}

		/// <summary>
		/// Defaults to true, while every other Show* flag defaults to false.
		/// </summary>
		public static readonly DependencyProperty ShowLabelProperty = DependencyProperty.Register("ShowLabel", typeof(bool), typeof(LayoutElement), new UIPropertyMetadata(true, null));

		[System.ComponentModel.Category("Common Properties")]
		public bool ShowLabel
		{
			get { return (bool)GetValue(ShowLabelProperty); }
			set { SetValue(ShowLabelProperty, value); }
		}

		/// <summary>
		/// The callback copies each new value into PropertyItemMargin.DefaultValue, so a host can
		/// change the margin default from XAML. The callback runs only when the value actually
		/// changes, which means the registered NGMargin(10) must agree with the default given to
		/// the margin item in the constructor.
		/// </summary>
		public static readonly DependencyProperty DefaultMarginProperty =
		DependencyProperty.Register("DefaultMargin", typeof(NGMargin), typeof(LayoutElement),
		  new UIPropertyMetadata(new NGMargin(10), (s, e) =>
		  {
			  (s as LayoutElement).PropertyItemMargin.DefaultValue = (NGMargin)e.NewValue;
		  }));

		[System.ComponentModel.Category("Common Properties")]
		public NGMargin DefaultMargin
		{
			get { return (NGMargin)GetValue(DefaultMarginProperty); }
			set { SetValue(DefaultMarginProperty, value); }
		}

		/// <summary>
		/// Works the same way as DefaultMargin, but feeds PropertyItemPadding.DefaultValue.
		/// </summary>
		public static readonly DependencyProperty DefaultPaddingProperty =
	   DependencyProperty.Register("DefaultPadding", typeof(NGMargin), typeof(LayoutElement),
		 new UIPropertyMetadata(new NGMargin(10), (s, e) =>
		 {
			 (s as LayoutElement).PropertyItemPadding.DefaultValue = (NGMargin)e.NewValue;
		 }));

		[System.ComponentModel.Category("Common Properties")]
		public NGMargin DefaultPadding
		{
			get { return (NGMargin)GetValue(DefaultPaddingProperty); }
			set { SetValue(DefaultPaddingProperty, value); }
		}

		/// <summary>
		/// Has no callback. The two BackgroundBrush objects bind their own Session to this property
		/// in the constructor, so they follow whatever session the host assigns.
		/// </summary>
		public static readonly DependencyProperty SessionProperty =
		DependencyProperty.Register("Session", typeof(NGSession), typeof(LayoutElement),
		  new UIPropertyMetadata(null, (PropertyChangedCallback)null));

		[System.ComponentModel.Category("Common Properties")]
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}


		/// <summary>
		/// Returns the live list, not a copy. Its contents are replaced every time Loaded fires.
		/// </summary>
		public List<PropertyItem> PropertyItems { get { return propertyItems; } }

		/// <summary>
		/// Mirrors PropertyItemVisible.Value. OnValueChanged raises PropertyChanged("Visible") so
		/// that bindings re-read it.
		/// </summary>
		public bool Visible { get { return PropertyItemVisible.Value; } }

		/// <summary>
		/// Applies the current item values to the XAML elements. When the visibility item is false,
		/// the whole control collapses and nothing else is restyled. Otherwise the first true flag
		/// among ShowPicture, ShowSearch, ShowNavigation and ShowCommon picks the branch, and a
		/// plain padding rectangle is the fallback. Shadow and background are applied after the
		/// branch in every visible case.
		/// </summary>
		private void Update()
		{
			if (PropertyItemVisible.Value)
			{
				Visibility = Visibility.Visible;
				// IndividualMargins chooses between four separate sides and one uniform value. For
				// example, with IndividualMargins false and All set to 1, the result is
				// Thickness(1) on every side.
				borderMain.BorderThickness = PropertyItemBorderWidth.Value.IndividualMargins ?
				new Thickness(PropertyItemBorderWidth.Value.Left, PropertyItemBorderWidth.Value.Top, PropertyItemBorderWidth.Value.Right, PropertyItemBorderWidth.Value.Bottom) :
				new Thickness(PropertyItemBorderWidth.Value.All);
				borderMain.BorderBrush = new SolidColorBrush(PropertyItemBorderColor.Value);
				// The four-value CornerRadius constructor runs clockwise from top-left: topLeft,
				// topRight, bottomRight, bottomLeft. This differs from the left, top, right,
				// bottom order used for Thickness above.
				borderMain.CornerRadius = PropertyItemRoundedCorners.Value.IndividualCorners ?
					new CornerRadius(PropertyItemRoundedCorners.Value.TopLeft, PropertyItemRoundedCorners.Value.TopRight, PropertyItemRoundedCorners.Value.BottomRight, PropertyItemRoundedCorners.Value.BottomLeft) :
					new CornerRadius(PropertyItemRoundedCorners.Value.All);
				// The margin item becomes the outer margin of borderMain. Padding is applied to
				// the inner content in each branch below.
				borderMain.Margin = PropertyItemMargin.Value.IndividualMargins ?
					new Thickness(PropertyItemMargin.Value.Left, PropertyItemMargin.Value.Top, PropertyItemMargin.Value.Right, PropertyItemMargin.Value.Bottom) :
					new Thickness(PropertyItemMargin.Value.All);

				// In picture mode the padding becomes the picture's margin, and the padding
				// rectangle and navigation grid are collapsed so that only the picture fills the
				// border.
				if (ShowPicture)
				{
					pictureViewer.PictureUID = PropertyItemPicture.Value;
					pictureViewer.Margin = PropertyItemPadding.Value.IndividualMargins ?
						new Thickness(PropertyItemPadding.Value.Left, PropertyItemPadding.Value.Top, PropertyItemPadding.Value.Right, PropertyItemPadding.Value.Bottom) :
						new Thickness(PropertyItemPadding.Value.All);
					rectanglePadding.Visibility = Visibility.Collapsed;
					pictureViewer.Visibility = Visibility.Visible;
					gridNav.Visibility = Visibility.Collapsed;
				}
				else if (ShowSearch)
				{
					// Search mode draws an inner bordered box whose border, corners and background
					// come from the separate search items. The common padding is used as its outer
					// margin.
					borderSearch.Visibility = Visibility.Visible;
					borderSearch.BorderThickness = PropertyItemSearchBorderWidth.Value.IndividualMargins ?
						new Thickness(PropertyItemSearchBorderWidth.Value.Left, PropertyItemSearchBorderWidth.Value.Top, PropertyItemSearchBorderWidth.Value.Right, PropertyItemSearchBorderWidth.Value.Bottom) :
						new Thickness(PropertyItemSearchBorderWidth.Value.All);
					borderSearch.BorderBrush = new SolidColorBrush(PropertyItemSearchBorderColor.Value);
					borderSearch.CornerRadius = PropertyItemSearchRoundedCorners.Value.IndividualCorners ?
						new CornerRadius(PropertyItemSearchRoundedCorners.Value.TopLeft, PropertyItemSearchRoundedCorners.Value.TopRight, PropertyItemSearchRoundedCorners.Value.BottomRight, PropertyItemSearchRoundedCorners.Value.BottomLeft) :
						new CornerRadius(PropertyItemSearchRoundedCorners.Value.All);
					borderSearch.Margin = PropertyItemPadding.Value.IndividualMargins ?
						new Thickness(PropertyItemPadding.Value.Left, PropertyItemPadding.Value.Top, PropertyItemPadding.Value.Right, PropertyItemPadding.Value.Bottom) :
						new Thickness(PropertyItemPadding.Value.All);
					rectanglePadding.Visibility = Visibility.Collapsed;
					// Sets the brush's Background property. The constructor bound
					// borderSearch.Background to this object's Brush, so the new background
					// reaches the border through that binding.
					BackgroundBrushSearch.Background = PropertyItemSearchBackground.Value;
					// The style item's base Url and its selected value are passed to
					// NG.CombinePathsUnix, and ".png" is appended to the result to form the image
					// path.
					searchImage.Path = NG.CombinePathsUnix(PropertyItemSearchStyle.Url, PropertyItemSearchStyle.Value) + ".png";
					rectangleInput.Fill = new SolidColorBrush(PropertyItemSearchColor.Value);
					gridNav.Visibility = Visibility.Collapsed;
				}
				else	if(ShowNavigation)
				{
					// Navigation mode shows both images, both texts and the separator inside
					// gridNav, with the common padding as the grid's margin.
					rectanglePadding.Visibility = Visibility.Collapsed;
					searchImage.Visibility = Visibility.Collapsed;
					gridNav.Visibility = Visibility.Visible;
					gridNav.Margin = PropertyItemPadding.Value.ToThickness();
					navImage1.Visibility = Visibility.Visible;
					navImage2.Visibility = Visibility.Visible;
					// Uses the navigation style's base Url and selected value, with ".png"
					// appended, in the same way as the search image.
					navImage1.Path = NG.CombinePathsUnix(PropertyItemNavigationStyle.Url, PropertyItemNavigationStyle.Value) + ".png";
					navImage1.Margin = PropertyItemNavigationPadding.Value.ToThickness();
					navImage2.Margin = PropertyItemNavigationPadding.Value.ToThickness();
					navText1.Margin = PropertyItemNavigationPadding.Value.ToThickness();
					navText1.FontFamily = new System.Windows.Media.FontFamily(PropertyItemNavigationFont.Value.FontFamily);
					navText1.FontSize = PropertyItemNavigationFont.Value.FontSize;
					navText1.FontStyle = PropertyItemNavigationFont.Value.Italic ? FontStyles.Italic : FontStyles.Normal;
					navText1.FontWeight = PropertyItemNavigationFont.Value.Bold ? FontWeights.Bold : FontWeights.Normal;
					navText1.Foreground = new SolidColorBrush(PropertyItemNavigationFont.Value.Color);
					// The text is rebuilt from Tag on every Update, not from the current Text.
					// Turning UpperCase off therefore restores the original casing. For example,
					// Tag "Home" gives "HOME" with UpperCase on and "Home" with it off.
					navText1.Text = PropertyItemNavigationFont.Value.UpperCase ? navText1.Tag.ToString().ToUpper() : navText1.Tag.ToString();
					// The stored spacing is divided by ten, so a stored value of 15 becomes 1.5 on
					// the text element.
					navText1.LetterSpacing = PropertyItemNavigationFont.Value.LetterSpacing / 10d;
					// navText2 receives the same font settings as navText1, so both labels in
					// navigation mode look the same.
					navText2.Margin = PropertyItemNavigationPadding.Value.ToThickness();
					navText2.FontFamily = new System.Windows.Media.FontFamily(PropertyItemNavigationFont.Value.FontFamily);
					navText2.FontSize = PropertyItemNavigationFont.Value.FontSize;
					navText2.FontStyle = PropertyItemNavigationFont.Value.Italic ? FontStyles.Italic : FontStyles.Normal;
					navText2.FontWeight = PropertyItemNavigationFont.Value.Bold ? FontWeights.Bold : FontWeights.Normal;
					navText2.Foreground = new SolidColorBrush(PropertyItemNavigationFont.Value.Color);
					navText2.Text = PropertyItemNavigationFont.Value.UpperCase ? navText2.Tag.ToString().ToUpper() : navText2.Tag.ToString();
					navText2.LetterSpacing = PropertyItemNavigationFont.Value.LetterSpacing / 10d;
					// The line's Width becomes the separator's height. The default NGLine(0, ...)
					// therefore gives a separator of height 0 even though it is made visible.
					navSeparator.Height = PropertyItemNavigationSeparator.Value.Width;
					navSeparator.Fill = new SolidColorBrush(PropertyItemNavigationSeparator.Value.Color);
					navSeparator.Visibility = Visibility.Visible;
				}
				else if (ShowCommon)
				{
					// Common mode reuses gridNav with the images hidden. Only the fonts of the two
					// texts differ from navigation mode, and the navigation padding still spaces
					// them.
					rectanglePadding.Visibility = Visibility.Collapsed;
					searchImage.Visibility = Visibility.Collapsed;
					gridNav.Visibility = Visibility.Visible;
					gridNav.Margin = PropertyItemPadding.Value.ToThickness();
					navImage1.Visibility = Visibility.Collapsed;
					navImage2.Visibility = Visibility.Collapsed;

					// Compares against the "folderspages" key defined in
					// CreatePropertyItemsCommonStyle. Any other value, including the default
					// "pages", takes the pages font.
					if (PropertyItemCommonStyle.Value == "folderspages")
					{
						navText1.Margin = PropertyItemNavigationPadding.Value.ToThickness();
						navText1.FontFamily = new System.Windows.Media.FontFamily(PropertyItemCommonFontFolders.Value.FontFamily);
						navText1.FontSize = PropertyItemCommonFontFolders.Value.FontSize;
						navText1.FontStyle = PropertyItemCommonFontFolders.Value.Italic ? FontStyles.Italic : FontStyles.Normal;
						navText1.FontWeight = PropertyItemCommonFontFolders.Value.Bold ? FontWeights.Bold : FontWeights.Normal;
						navText1.Foreground = new SolidColorBrush(PropertyItemCommonFontFolders.Value.Color);
						navText1.Text = PropertyItemCommonFontFolders.Value.UpperCase ? navText1.Tag.ToString().ToUpper() : navText1.Tag.ToString();
						navText1.LetterSpacing = PropertyItemCommonFontFolders.Value.LetterSpacing / 10d;
					}
					else
					{
						navText1.Margin = PropertyItemNavigationPadding.Value.ToThickness();
						navText1.FontFamily = new System.Windows.Media.FontFamily(PropertyItemCommonFontPages.Value.FontFamily);
						navText1.FontSize = PropertyItemCommonFontPages.Value.FontSize;
						navText1.FontStyle = PropertyItemCommonFontPages.Value.Italic ? FontStyles.Italic : FontStyles.Normal;
						navText1.FontWeight = PropertyItemCommonFontPages.Value.Bold ? FontWeights.Bold : FontWeights.Normal;
						navText1.Foreground = new SolidColorBrush(PropertyItemCommonFontPages.Value.Color);
						navText1.Text = PropertyItemCommonFontPages.Value.UpperCase ? navText1.Tag.ToString().ToUpper() : navText1.Tag.ToString();
						navText1.LetterSpacing = PropertyItemCommonFontPages.Value.LetterSpacing / 10d;
					}

					// Whatever the common style, navText2 always takes the pages font.
					navText2.Margin = PropertyItemNavigationPadding.Value.ToThickness();
					navText2.FontFamily = new System.Windows.Media.FontFamily(PropertyItemCommonFontPages.Value.FontFamily);
					navText2.FontSize = PropertyItemCommonFontPages.Value.FontSize;
					navText2.FontStyle = PropertyItemCommonFontPages.Value.Italic ? FontStyles.Italic : FontStyles.Normal;
					navText2.FontWeight = PropertyItemCommonFontPages.Value.Bold ? FontWeights.Bold : FontWeights.Normal;
					navText2.Foreground = new SolidColorBrush(PropertyItemCommonFontPages.Value.Color);
					navText2.Text = PropertyItemCommonFontPages.Value.UpperCase ? navText2.Tag.ToString().ToUpper() : navText2.Tag.ToString();
					navText2.LetterSpacing = PropertyItemCommonFontPages.Value.LetterSpacing / 10d;

					// Hidden in common mode. The navigation branch makes it visible again when
					// that mode applies.
					navSeparator.Visibility = Visibility.Collapsed;
				}
				else
				{
					// Fallback mode when no mode flag is set. Only the padding rectangle's margin
					// is set, and the picture and search elements are collapsed.
					rectanglePadding.Margin = PropertyItemPadding.Value.ToThickness();
					pictureViewer.Visibility = Visibility.Collapsed;
					borderSearch.Visibility = Visibility.Collapsed;
				}

				// An opacity of 0 removes the effect entirely instead of rendering a transparent
				// shadow.
				if (PropertyItemShadow.Value.Opacity == 0)
				{
					borderMain.Effect = null;
				}
				else
				{
					borderMain.Effect = dropShadowEffect;
					// The stored opacity is divided by 100, so 50 becomes 0.5.
					dropShadowEffect.Opacity = PropertyItemShadow.Value.Opacity / 100.0;
					dropShadowEffect.BlurRadius = PropertyItemShadow.Value.Blur;
					dropShadowEffect.ShadowDepth = PropertyItemShadow.Value.Offset;
					// Replaces the initial 315 set in the constructor with the angle converted
					// from the stored compass direction.
					dropShadowEffect.Direction = DirectionSelector.DirectionToAngle(PropertyItemShadow.Value.Direction);
				}

				// Reaches borderMain.Background through the Brush binding set up in the
				// constructor.
				BackgroundBrush.Background = PropertyItemBackground.Value;
			}
			else
			{
				Visibility = Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Every PropertyItem calls this when its value changes. Update runs first, so the preview
		/// already shows the new value when ValueChanged subscribers run. The item is then compared
		/// by reference with PropertyItemVisible so that only the visibility item raises "Visible".
		/// </summary>
		private void OnValueChanged(PropertyItem propertyItem)
		{
			Update();

			if (ValueChanged != null)
				ValueChanged(propertyItem);

			if (propertyItem == PropertyItemVisible)
				OnPropertyChanged("Visible");
		}

		/// <summary>
		/// Sets the control's width. In picture mode it also sizes the picture to fit inside
		/// margin, padding and border, at a fixed 960:320 aspect ratio, which means a height of one
		/// third of the width. Since a negative width cannot be assigned, width must be at least
		/// those totals.
		/// </summary>
		public void UpdateTotalWidth(int width)
		{
			Width = width;

			if (ShowPicture)
			{
				pictureViewer.Width = width - PropertyItemPadding.Value.TotalWidth - PropertyItemMargin.Value.TotalWidth - PropertyItemBorderWidth.Value.TotalWidth;
				// For example, with width 320 and totals of 20, 20 and 2, the picture is 278 wide
				// and (int)(278 / 3) = 92 high.
				pictureViewer.Height = (int)(pictureViewer.Width / (960.0 / 320.0));
			}
		}

		/// <summary>
		/// Created in the constructor. Its Session follows this control's Session, and its Brush
		/// feeds the background of borderMain.
		/// </summary>
		public BackgroundBrush BackgroundBrush;
		/// <summary>
		/// Works like BackgroundBrush, but feeds the background of borderSearch.
		/// </summary>
		public BackgroundBrush BackgroundBrushSearch;
		/// <summary>
		/// Each PropertyItem field is assigned once in the constructor. UserControl_Loaded chooses
		/// which of them are listed, and Update reads those that affect the preview.
		/// </summary>
		public PropertyItemBackground PropertyItemBackground;
		/// <summary>
		/// Border widths reuse the four-sided margin item type, which is why Update checks
		/// IndividualMargins for borders too.
		/// </summary>
		public PropertyItemMargin PropertyItemBorderWidth;
		public PropertyItemColor PropertyItemBorderColor;
		public PropertyItemRoundedCorners PropertyItemRoundedCorners;
		public PropertyItemMargin PropertyItemMargin;
		public PropertyItemMargin PropertyItemPadding;
		public PropertyItemBoolean PropertyItemVisible;
		public PropertyItemPicture PropertyItemPicture;
		public PropertyItemShadow PropertyItemShadow;
		/// <summary>
		/// Update reads none of the subnavigation, breadcrumb, Choose or show-navigation items.
		/// They appear only in the list built on Loaded.
		/// </summary>
		public PropertyItemSelection PropertyItemSubNavigation;
		public PropertyItemBoolean PropertyItemShowBreadcrumbs;
		public PropertyItemColor PropertyItemBorderBreadcrumbs;
		public PropertyItemColor PropertyItemSearchBorderColor;
		public PropertyItemColor PropertyItemSearchColor;
		public PropertyItemBackground PropertyItemSearchBackground;
		public PropertyItemMargin PropertyItemSearchBorderWidth;
		public PropertyItemRoundedCorners PropertyItemSearchRoundedCorners;
		public PropertyItemStyle PropertyItemSearchStyle;
		public PropertyItemFont PropertyItemNavigationFont;
		public PropertyItemStyle PropertyItemNavigationStyle;
		public PropertyItemMargin PropertyItemNavigationPadding;
		public PropertyItemLine PropertyItemNavigationSeparator;
		public PropertyItemFont PropertyItemChooseFontText;
		public PropertyItemFont PropertyItemChooseFontLink;
		public PropertyItemMargin PropertyItemChooseMargin;
		public PropertyItemMargin PropertyItemChoosePadding;
		public PropertyItemBackground PropertyItemChooseBackground;
		public PropertyItemColor PropertyItemChooseBorderColor;
		public PropertyItemRoundedCorners PropertyItemChooseRoundedCorners;
		public PropertyItemMargin PropertyItemChooseBorderWidth;
		public PropertyItemStyle PropertyItemShowNavigationStyle;
		public PropertyItemBoolean PropertyItemShowNavigation;
		/// <summary>
		/// Holds either "pages" or "folderspages". Update compares the value to pick the font for
		/// navText1.
		/// </summary>
		public PropertyItemSelection PropertyItemCommonStyle;
		public PropertyItemFont PropertyItemCommonFontPages;
		public PropertyItemFont PropertyItemCommonFontFolders;

		/// <summary>
		/// Builds all items, the shadow and the background bindings. No item is listed until
		/// Loaded.
		/// </summary>
		public LayoutElement()
		{
			// Runs first so that named elements such as borderMain and borderSearch exist before
			// bindings are attached to them or an item callback calls Update.
			InitializeComponent();

			// Black shadow at 315 degrees. Update overwrites the direction and the other values
			// whenever the shadow opacity is not 0.
			dropShadowEffect = new DropShadowEffect();
			dropShadowEffect.Color = Colors.Black;
			dropShadowEffect.Direction = 315;

			// Each item gets a key, a label and a category from the resources, a default value and
			// OnValueChanged. Some also receive this control as an argument.
			propertyItems = new List<PropertyItem>();
			PropertyItemVisible = new PropertyItemBoolean("visible", (string)pluginResources["visible"], (string)pluginResources["categoryBasic"], true, OnValueChanged);
			// The background defaults to a transparent solid colour, so nothing is painted behind
			// the block until a value is chosen.
			PropertyItemBackground = new PropertyItemBackground("background", (string)pluginResources["background"], (string)pluginResources["categoryCommon"], NGBackground.CreateSolidColor(Colors.Transparent), OnValueChanged, this, true, false);
			PropertyItemBorderColor = new PropertyItemColor("bordercolor", (string)pluginResources["bordercolor"], (string)pluginResources["categoryCommon"], Colors.LightGray, OnValueChanged, this, false, "");
			PropertyItemBorderWidth = new PropertyItemMargin("borderwidth", (string)pluginResources["borderwidth"], (string)pluginResources["categoryCommon"], new NGMargin(1), OnValueChanged);
			PropertyItemRoundedCorners = new PropertyItemRoundedCorners("roundedcorners", (string)pluginResources["roundedcorners"], (string)pluginResources["categoryCommon"], new NGRoundedCorners(0), OnValueChanged);
			PropertyItemMargin = new PropertyItemMargin("margin", (string)pluginResources["margin"], (string)pluginResources["categoryCommon"], new NGMargin(10), OnValueChanged);
			PropertyItemPadding = new PropertyItemMargin("padding", (string)pluginResources["padding"], (string)pluginResources["categoryCommon"], new NGMargin(10), OnValueChanged);
			PropertyItemPicture = new PropertyItemPicture("picture", (string)pluginResources["picture"], (string)pluginResources["categoryCommon"], "", OnValueChanged, this);
			PropertyItemShadow = new PropertyItemShadow("shadow", (string)pluginResources["shadow"], (string)pluginResources["categoryCommon"], new NGShadow(0, 3, 3, NGShadow.Directions.SE), OnValueChanged);

			PropertyItemShowBreadcrumbs = new PropertyItemBoolean("showbreadcrumbs", (string)pluginResources["showBreadcrumbs"], (string)pluginResources["categoryContent"],false, OnValueChanged);
			PropertyItemBorderBreadcrumbs = new PropertyItemColor("borderbreadcrumbs", (string)pluginResources["borderBreadcrumbs"], (string)pluginResources["categoryContent"], Colors.Transparent, OnValueChanged, this, true, "");

			PropertyItemSearchColor = new PropertyItemColor("searchcolor", (string)pluginResources["searchcolor"], (string)pluginResources["categorySearch"], Color.FromRgb(68, 68, 68), OnValueChanged, this, false, "");
			PropertyItemSearchBorderColor = new PropertyItemColor("searchbordercolor", (string)pluginResources["searchbordercolor"], (string)pluginResources["categorySearch"],Color.FromRgb(238, 238, 238), OnValueChanged, this, false, "");
			PropertyItemSearchBackground = new PropertyItemBackground("searchbackground", (string)pluginResources["searchbackground"], (string)pluginResources["categorySearch"], NGBackground.CreateSolidColor(Colors.White), OnValueChanged, this, false, false);
			// Reuses the "borderwidth" and "roundedcorners" label keys, so the search items carry
			// the same captions under the search category.
			PropertyItemSearchBorderWidth = new PropertyItemMargin("searchborderwidth", (string)pluginResources["borderwidth"], (string)pluginResources["categorySearch"], new NGMargin(1), OnValueChanged);
			PropertyItemSearchRoundedCorners = new PropertyItemRoundedCorners("searchroundedcorners", (string)pluginResources["roundedcorners"], (string)pluginResources["categorySearch"], new NGRoundedCorners(0), OnValueChanged);
			// The last argument is the base path that Update combines with the chosen style value
			// to locate the search image.
			PropertyItemSearchStyle = new PropertyItemStyle("seachstyle", (string)pluginResources["searchstyle"], (string)pluginResources["categorySearch"], "default", OnValueChanged, this, "/classes/plugins/ngpluginparagraph/ngpluginparagraphsearch/styles/");

			PropertyItemNavigationFont = new PropertyItemFont("navfont", (string)pluginResources["font"], (string)pluginResources["categoryNav"], new NGFont("Tahoma", 16, false, false, false, Colors.Black, 0), OnValueChanged, this);
			// Navigation images are found under this base path plus the selected style name.
			PropertyItemNavigationStyle = new PropertyItemStyle("navstyle", (string)pluginResources["style"], (string)pluginResources["categoryNav"], "default", OnValueChanged, this, "/classes/plugins/ngpluginlayout/ngpluginlayoutphone/styles/");
			// Four values set the sides separately, unlike the single-value NGMargin(10) used for
			// the block padding.
			PropertyItemNavigationPadding = new PropertyItemMargin("navpadding", (string)pluginResources["padding"], (string)pluginResources["categoryNav"], new NGMargin(6, 0, 6, 0), OnValueChanged);
			PropertyItemNavigationSeparator = new PropertyItemLine("navseparator", (string)pluginResources["separator"], (string)pluginResources["categoryNav"], new NGLine(0, Colors.Black), OnValueChanged, this);
			PropertyItemShowNavigation = new PropertyItemBoolean("shownav", (string)pluginResources["shownav"], (string)pluginResources["categoryNav"], true, OnValueChanged);
			PropertyItemShowNavigationStyle = new PropertyItemStyle("shownavstyle", (string)pluginResources["shownavstyle"], (string)pluginResources["categoryNav"], "navigation", OnValueChanged, this, "/classes/plugins/ngpluginlayout/ngpluginlayoutphone/styles/");

			PropertyItemChooseFontText = new PropertyItemFont("choosefonttext", (string)pluginResources["font"], (string)pluginResources["categoryChooseInfo"], new NGFont("Tahoma", 16, false, false, false, Colors.Black, 0), OnValueChanged, this);
			PropertyItemChooseFontLink = new PropertyItemFont("choosefontlink", (string)pluginResources["font"], (string)pluginResources["categoryChooseLinks"], new NGFont("Tahoma", 16, false, false, false, Colors.SteelBlue, 0), OnValueChanged, this);
			PropertyItemChooseMargin = new PropertyItemMargin("choosemargin", (string)pluginResources["margin"], (string)pluginResources["categoryChooseLinks"], new NGMargin(5, 0, 5, 0), OnValueChanged);
			PropertyItemChoosePadding = new PropertyItemMargin("choosepadding", (string)pluginResources["padding"], (string)pluginResources["categoryChooseLinks"], new NGMargin(10), OnValueChanged);
			PropertyItemChooseBackground = new PropertyItemBackground("choosebackground", (string)pluginResources["background"], (string)pluginResources["categoryChooseLinks"], NGBackground.CreateSolidColor(Colors.White), OnValueChanged, this, false, false);
			PropertyItemChooseBorderColor = new PropertyItemColor("choosebordercolor", (string)pluginResources["bordercolor"], (string)pluginResources["categoryChooseLinks"], Colors.LightGray, OnValueChanged, this, false, "");
			PropertyItemChooseBorderWidth = new PropertyItemMargin("chooseborderwidth", (string)pluginResources["borderwidth"], (string)pluginResources["categoryChooseLinks"], new NGMargin(1), OnValueChanged);
			PropertyItemChooseRoundedCorners = new PropertyItemRoundedCorners("chooseroundedcorners", (string)pluginResources["roundedcorners"], (string)pluginResources["categoryChooseLinks"], new NGRoundedCorners(0), OnValueChanged);

			// Both common fonts are placed in the navigation category, next to the common style
			// selector.
			PropertyItemCommonFontPages = new PropertyItemFont("commonfontpages", (string)pluginResources["commonFontPages"], (string)pluginResources["categoryNav"], new NGFont("Tahoma", 16, false, false, false, Colors.Black, 0), OnValueChanged, this);
			PropertyItemCommonFontFolders = new PropertyItemFont("commonfontfolders", (string)pluginResources["commonFontFolders"], (string)pluginResources["categoryNav"], new NGFont("Tahoma", 16, false, false, false, Colors.Black, 0), OnValueChanged, this);

			// Built by helpers because each selection item needs a dictionary of its options.
			PropertyItemSubNavigation = CreatePropertyItemsSubNavigation();
			PropertyItemCommonStyle = CreatePropertyItemsCommonStyle();



			// Binding chain: this control's Session flows to the brush's Session, and the brush's
			// Brush flows to borderMain.Background. Update only sets the brush's Background.
			BackgroundBrush = new BackgroundBrush();
			BindingOperations.SetBinding(BackgroundBrush, BackgroundBrush.SessionProperty, new Binding("Session") { Source = this });
			borderMain.SetBinding(Border.BackgroundProperty, new Binding("Brush") { Source = BackgroundBrush });

			// The same chain as above, feeding borderSearch instead.
			BackgroundBrushSearch = new BackgroundBrush();
			BindingOperations.SetBinding(BackgroundBrushSearch, BackgroundBrush.SessionProperty, new Binding("Session") { Source = this });
			borderSearch.SetBinding(Border.BackgroundProperty, new Binding("Brush") { Source = BackgroundBrushSearch });
		}

		/// <summary>
		/// Maps each stored value to its display label. The empty key stands for "none" and is also
		/// the default value. Dictionary.Add throws on a duplicate key, so every key must stay
		/// distinct.
		/// </summary>
		private PropertyItemSelection CreatePropertyItemsSubNavigation()
		{
			Dictionary<string, string> itemsSubNavigation = new Dictionary<string, string>();
			itemsSubNavigation.Add("", (string)pluginResources["subnavNone"]);
			itemsSubNavigation.Add("nextprevious", (string)pluginResources["subnavNextPrevious"]);
			itemsSubNavigation.Add("numbers", (string)pluginResources["subnavNumbers"]);
			itemsSubNavigation.Add("dropdown", (string)pluginResources["subnavDropdown"]);
			return new PropertyItemSelection("subnav", (string)pluginResources["subnav"], (string)pluginResources["categoryContent"], "", itemsSubNavigation, OnValueChanged);
		}

		/// <summary>
		/// "pages" is the default, and "folderspages" is the only value Update checks for.
		/// </summary>
		private PropertyItemSelection CreatePropertyItemsCommonStyle()
		{
			Dictionary<string, string> itemsCommonStyle = new Dictionary<string, string>();
			itemsCommonStyle.Add("pages", (string)pluginResources["commonPages"]);
			itemsCommonStyle.Add("folderspages", (string)pluginResources["commonFolderPages"]);
			return new PropertyItemSelection("commonstyle", (string)pluginResources["commonNavStyle"], (string)pluginResources["categoryNav"], "pages", itemsCommonStyle, OnValueChanged);
		}

		/// <summary>
		/// Rebuilds the list from scratch, and Clear keeps items from piling up if Loaded fires
		/// again. Groups are added in the order shown here, which is the order consumers of
		/// PropertyItems receive them. PropertyItemNavigationPadding is added under both navigation
		/// and common, so with both flags set the list holds it twice.
		/// </summary>
		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			propertyItems.Clear();
			if (ShowVisible)
				propertyItems.Add(PropertyItemVisible);

			if (ShowPicture)
				propertyItems.Add(PropertyItemPicture);

			if (ShowNavigation)
			{
				propertyItems.Add(PropertyItemNavigationFont);
				propertyItems.Add(PropertyItemNavigationStyle);
				propertyItems.Add(PropertyItemNavigationPadding);
				propertyItems.Add(PropertyItemNavigationSeparator);
				propertyItems.Add(PropertyItemShowNavigation);
				propertyItems.Add(PropertyItemShowNavigationStyle);
			}

			if (ShowCommon)
			{
				propertyItems.Add(PropertyItemCommonStyle);
				propertyItems.Add(PropertyItemCommonFontPages);
				propertyItems.Add(PropertyItemCommonFontFolders);
				propertyItems.Add(PropertyItemNavigationPadding);
			}

			if (ShowSearch)
			{
				propertyItems.Add(PropertyItemSearchColor);
				propertyItems.Add(PropertyItemSearchBackground);
				propertyItems.Add(PropertyItemSearchBorderColor);
				propertyItems.Add(PropertyItemSearchBorderWidth);
				propertyItems.Add(PropertyItemSearchRoundedCorners);
				propertyItems.Add(PropertyItemSearchStyle);
			}

			// The basic block styling items are listed whatever the flags are.
			propertyItems.Add(PropertyItemBackground);
			propertyItems.Add(PropertyItemBorderColor);
			propertyItems.Add(PropertyItemBorderWidth);
			propertyItems.Add(PropertyItemRoundedCorners);
			propertyItems.Add(PropertyItemMargin);
			propertyItems.Add(PropertyItemPadding);
			propertyItems.Add(PropertyItemShadow);

			if (ShowContentSettings)
			{
				propertyItems.Add(PropertyItemShowBreadcrumbs);
				propertyItems.Add(PropertyItemBorderBreadcrumbs);
				propertyItems.Add(PropertyItemSubNavigation);
			}


			if (ShowChoose)
			{
				propertyItems.Add(PropertyItemChooseFontText);
				propertyItems.Add(PropertyItemChooseFontLink);
				propertyItems.Add(PropertyItemChooseMargin);
				propertyItems.Add(PropertyItemChoosePadding);
				propertyItems.Add(PropertyItemChooseBackground);
				propertyItems.Add(PropertyItemChooseBorderColor);
				propertyItems.Add(PropertyItemChooseBorderWidth);
				propertyItems.Add(PropertyItemChooseRoundedCorners);
			}

			// Called here because no value change has fired yet, so the preview would otherwise
			// not reflect the defaults.
			Update();
		}

		#region INotifyPropertyChanged Member

		/// <summary>
		/// The null check lets the event be raised with no subscribers. The event's sender is
		/// always this control.
		/// </summary>
		public void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion
	}
}
