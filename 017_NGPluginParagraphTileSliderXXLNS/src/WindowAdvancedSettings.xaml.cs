/*
 * A WPF modal dialog that edits a tile slider's Settings object. On load it copies the caller's
 * Settings into the controls, and any change to a control redraws a small preview from the
 * controls' current values. OK validates the numeric boxes and then writes the controls back into
 * that same Settings instance, so Show returns true exactly when the caller's object was updated.
 * Settings converts to and from an XML string, which copy and paste use to move a full set of
 * values through the clipboard under the custom format "NGTileSettings".
 */
using System;
using System.Windows;
using ZalvaRo;
using System.Windows.Media;
using ZalvaRo.UI;
using System.Xml.Linq;
using System.Windows.Controls;

namespace NGPluginParagraphTileSliderXXLNS
{
	public partial class WindowAdvancedSettings : Window
	{

		/// <summary>
		/// Backing store for Session, default null; the constructor sets it before
		/// InitializeComponent, so it already holds the session when the XAML controls are built.
		/// </summary>
		public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowAdvancedSettings), new PropertyMetadata(null));

		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		/// <summary>
		/// A plain bag of tile options that ToString and ParseString round-trip through XML; the
		/// dialog reads and writes it field by field.
		/// </summary>
		public class Settings
		{
			/// <summary>
			/// Read from sliderShadow; the preview uses it as a percentage of shadow opacity.
			/// </summary>
			public int TileShadow;
			public int TileGutter;
			public bool TileZoom;
			public int TilePadding;
			public int TileRoundedCorners;
			public int TileRoundedCornersNav;
			public int TileBorderNav;
			public NGPicture.CropSetting.CropRatios TileRatioDesktop;
			public NGPicture.CropSetting.CropRatios TileRatioMobile;
			public bool Panorama;
			public bool UseLightbox;
			public Color TileBackgroundColor;
			public Color TileLinkColor;
			public Color TileBackgroundColorSelected;
			public Color TileLinkColorSelected;
			public int TileLinkSize;
			public bool TileLinkBold;
			public bool TileLinkUppercase;
			public bool TileHideCaptionsMobile;
			public NGPluginParagraphTileSliderXXL.LinksPositions LinksPosition;

			public override string ToString()
			{
				// Builds a <Settings> root with one child element per field and returns its text.
				// Booleans, ints and enums go through NG helpers, colors through NGColor as web
				// color strings. The desktop ratio is stored under the element name "TileRatio",
				// not "TileRatioDesktop", and ParseString must read the same name.
				return(new XElement("Settings", 
					new XElement("TileRatio", NG.EnumToString(TileRatioDesktop)),
					new XElement("TileRatioMobile", NG.EnumToString(TileRatioMobile)),
					new XElement("Panorama", NG.BoolToString(Panorama)), 
					new XElement("TileRoundedCorners", NG.IntToString(TileRoundedCorners)), 
					new XElement("TileRoundedCornersNav", NG.IntToString(TileRoundedCornersNav)), 
					new XElement("TileBorderNav", NG.IntToString(TileBorderNav)), 
					new XElement("TileGutter", NG.IntToString(TileGutter)), 
					new XElement("TileZoom", NG.BoolToString(TileZoom)), 
					new XElement("TilePadding", NG.IntToString(TilePadding)), 
					new XElement("TileLinkSize", NG.IntToString(TileLinkSize)), 
					new XElement("TileLinkBold", NG.BoolToString(TileLinkBold)), 
					new XElement("TileLinkUppercase", NG.BoolToString(TileLinkUppercase)), 
					new XElement("TileHideCaptionsMobile", NG.BoolToString(TileHideCaptionsMobile)), 
					new XElement("TileShadow", NG.IntToString(TileShadow)), 
					new XElement("UseLightbox", NG.BoolToString(UseLightbox)), 
					new XElement("TileBackgroundColor", NGColor.ConvertRGBToWebColor(TileBackgroundColor)),
					new XElement("TileLinkColor", NGColor.ConvertRGBToWebColor(TileLinkColor)),
					new XElement("TileBackgroundColorSelected", NGColor.ConvertRGBToWebColor(TileBackgroundColorSelected)),
					new XElement("TileLinkColorSelected", NGColor.ConvertRGBToWebColor(TileLinkColorSelected)),
					new XElement("LinksPosition", NG.EnumToString(LinksPosition))
					)).ToString();

			}

			/// <summary>
			/// Overwrites a field only when its element is present; missing elements leave the
			/// current value. Callers therefore prefill the object first, as paste does.
			/// XElement.Parse throws on text that is not well-formed XML.
			/// </summary>
			public void ParseString(string data)
			{
				XElement country = XElement.Parse(data);

				// Enum and color conversions are given an explicit second value, such as
				// Ratio16by9 here, Ratio1by1 for mobile, RGB 31,73,125 for the background and
				// After for the link position.
				if (country.Element("TileRatio") != null) TileRatioDesktop = NG.StringToEnum(country.Element("TileRatio").Value, NGPicture.CropSetting.CropRatios.Ratio16by9);
				if (country.Element("TileRatioMobile") != null) TileRatioMobile = NG.StringToEnum(country.Element("TileRatioMobile").Value, NGPicture.CropSetting.CropRatios.Ratio1by1);
				if (country.Element("Panorama") != null) Panorama = NG.StringToBool(country.Element("Panorama").Value);
				if (country.Element("TileRoundedCorners") != null) TileRoundedCorners =  NG.StringToInt(country.Element("TileRoundedCorners").Value);
				if (country.Element("TileRoundedCornersNav") != null) TileRoundedCornersNav =  NG.StringToInt(country.Element("TileRoundedCornersNav").Value);
				if (country.Element("TileBorderNav") != null) TileBorderNav =  NG.StringToInt(country.Element("TileBorderNav").Value);
				if (country.Element("TileGutter") != null) TileGutter =  NG.StringToInt(country.Element("TileGutter").Value);
				if (country.Element("TileZoom") != null) TileZoom  =  NG.StringToBool(country.Element("TileZoom").Value);
				if (country.Element("TilePadding") != null) TilePadding =  NG.StringToInt(country.Element("TilePadding").Value);
				if (country.Element("TileShadow") != null) TileShadow =  NG.StringToInt(country.Element("TileShadow").Value);
				if (country.Element("UseLightbox") != null) UseLightbox  =  NG.StringToBool(country.Element("UseLightbox").Value);
				if (country.Element("TileBackgroundColor") != null) TileBackgroundColor = NGColor.ConvertWebColorToRGB(country.Element("TileBackgroundColor").Value, Color.FromRgb(31, 73, 125));
				if (country.Element("TileLinkColor") != null) TileLinkColor = NGColor.ConvertWebColorToRGB(country.Element("TileLinkColor").Value, Color.FromRgb(255, 255, 255));
				if (country.Element("TileBackgroundColorSelected") != null) TileBackgroundColorSelected = NGColor.ConvertWebColorToRGB(country.Element("TileBackgroundColorSelected").Value, Color.FromRgb(53, 121, 205));
				if (country.Element("TileLinkColorSelected") != null) TileLinkColorSelected = NGColor.ConvertWebColorToRGB(country.Element("TileLinkColorSelected").Value, Color.FromRgb(255, 255, 255));
				if (country.Element("LinksPosition") != null) LinksPosition =  NG.StringToEnum(country.Element("LinksPosition").Value, NGPluginParagraphTileSliderXXL.LinksPositions.After);
				if (country.Element("TileLinkSize") != null) TileLinkSize =  NG.StringToInt(country.Element("TileLinkSize").Value);
				if (country.Element("TileLinkBold") != null) TileLinkBold =  NG.StringToBool(country.Element("TileLinkBold").Value);
				if (country.Element("TileLinkUppercase") != null) TileLinkUppercase =  NG.StringToBool(country.Element("TileLinkUppercase").Value);
				if (country.Element("TileHideCaptionsMobile") != null) TileHideCaptionsMobile =  NG.StringToBool(country.Element("TileHideCaptionsMobile").Value);
			}

		}

		/// <summary>
		/// Keeps a reference to the caller's Settings rather than a copy, so writes in Accept reach
		/// the caller. Controls are filled later in Window_Loaded, not here.
		/// </summary>
		public WindowAdvancedSettings(Settings settings, NGSession session)
		{
			this.settings = settings;
			Session = session;
			InitializeComponent();
			// The link size combo lists HTMLSerializer.FontSizes; WriteToSettings reads its
			// selected value back as a double.
			comboBoxSizeLink.ItemsSource = HTMLSerializer.FontSizes;
		}



		/// <summary>
		/// The caller's object. Only Accept (through ReadFromControls) writes to it; copy and paste
		/// use their own new instances.
		/// </summary>
		Settings settings;

		/// <summary>
		/// ShowDialog returns a nullable bool; only DialogResult = true, set by buttonOK_Click,
		/// counts as success, and closing any other way yields false.
		/// </summary>
		public static bool Show(Settings settings, NGSession session)
		{
			WindowAdvancedSettings dialog = new WindowAdvancedSettings(settings, session);
			dialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			return (dialog.ShowDialog() == true);
		}

		/// <summary>
		/// Same as the other overload but owned by the given window and centred on it.
		/// </summary>
		public static bool Show(Settings settings, NGSession session, Window owner)
		{
			WindowAdvancedSettings dialog = new WindowAdvancedSettings(settings, session);
			dialog.Owner = owner;
			dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			return (dialog.ShowDialog() == true);
		}

		/// <summary>
		/// Finds the window that contains the control with NGUI.GetParentWindow and delegates to
		/// the owner overload.
		/// </summary>
		public static bool Show(Settings settings, NGSession session, Control owner)
		{
			return Show(settings, session, NGUI.GetParentWindow(owner));
		}

		/// <summary>
		/// Validation must come first because WriteToSettings reads .Value.Value from the nullable
		/// numeric boxes, which would throw on an empty box.
		/// </summary>
		private bool Accept()
		{
			if (Validate())
			{
				ReadFromControls();
				return true;
			}
			else
				return false;
		}

		void WriteToControls()
		{
			ReadFromSettings(settings);
		}


		/// <summary>
		/// Pushes every field into its control, then redraws the preview. Paste also uses it with a
		/// temporary object.
		/// </summary>
		void ReadFromSettings(Settings settings)
		{
			comboBoxRatioDesktop.SelectedRatio = settings.TileRatioDesktop;
			comboBoxRatioMobile.SelectedRatio = settings.TileRatioMobile;
			checkBoxPanorama.IsChecked = settings.Panorama;
			checkBoxUseLightbox.IsChecked = settings.UseLightbox;
			checkBoxZoom.IsChecked = settings.TileZoom;
			textBoxRoundedCorners.Value = settings.TileRoundedCorners;
			textBoxRoundedCornersNav.Value = settings.TileRoundedCornersNav;
			textBoxGutter.Value = settings.TileGutter;
			textBoxPadding.Value = settings.TilePadding;
			sliderShadow.Value = settings.TileShadow;
			sliderBorderNav.Value = settings.TileBorderNav;
			colorSelectorBackground.SelectedColor = settings.TileBackgroundColor;
			colorSelectorLink.SelectedColor = settings.TileLinkColor;
			colorSelectorBackgroundSelected.SelectedColor = settings.TileBackgroundColorSelected;
			colorSelectorLinkSelected.SelectedColor = settings.TileLinkColorSelected;
			checkBoxBoldLink.IsChecked = settings.TileLinkBold;
			checkBoxUppercaseLink.IsChecked = settings.TileLinkUppercase;
			// The size list's values are read back as double, so the int is cast to double for
			// SelectedValue to match an entry.
			comboBoxSizeLink.SelectedValue = (double)settings.TileLinkSize;
			checkBoxHideCaptionsMobile.IsChecked = settings.TileHideCaptionsMobile;
			// Only the radio button for the stored position is checked; a value matching none of
			// the three checks none of them here.
			if (settings.LinksPosition == NGPluginParagraphTileSliderXXL.LinksPositions.Before)
				radioButtonBefore.IsChecked = true;
			if (settings.LinksPosition == NGPluginParagraphTileSliderXXL.LinksPositions.Over)
				radioButtonOver.IsChecked = true;
			if (settings.LinksPosition == NGPluginParagraphTileSliderXXL.LinksPositions.After)
				radioButtonAfter.IsChecked = true;
			// Setting the controls above may already fire change handlers; this call makes sure
			// the preview reflects all values once they are in place.
			UpdatePreview();
		}


		void ReadFromControls()
		{
			WriteToSettings(settings);
		}


		/// <summary>
		/// Copies the control state into the given object. IsChecked.Value assumes each check box
		/// and radio button holds true or false. The numeric .Value.Value reads require that
		/// Validate has already passed.
		/// </summary>
		void WriteToSettings(Settings settings)
		{
			settings.TileRatioDesktop = comboBoxRatioDesktop.SelectedRatio;
			settings.TileRatioMobile = comboBoxRatioMobile.SelectedRatio;
			settings.Panorama = checkBoxPanorama.IsChecked.Value;
			settings.TileRoundedCorners = textBoxRoundedCorners.Value.Value;
			settings.TileRoundedCornersNav = textBoxRoundedCornersNav.Value.Value;
			settings.TileGutter = textBoxGutter.Value.Value;
			settings.TileZoom = checkBoxZoom.IsChecked.Value;
			settings.TilePadding = textBoxPadding.Value.Value;
			// Slider values are doubles truncated by the cast, so 37.8 stores 37.
			settings.TileShadow = (int)sliderShadow.Value;
			settings.TileBorderNav = (int)sliderBorderNav.Value;
			settings.UseLightbox = checkBoxUseLightbox.IsChecked.Value;
			settings.TileBackgroundColor = colorSelectorBackground.SelectedColor;
			settings.TileLinkColor = colorSelectorLink.SelectedColor;
			settings.TileBackgroundColorSelected = colorSelectorBackgroundSelected.SelectedColor;
			settings.TileLinkColorSelected = colorSelectorLinkSelected.SelectedColor;
			settings.TileLinkBold = checkBoxBoldLink.IsChecked.Value;
			settings.TileLinkUppercase = checkBoxUppercaseLink.IsChecked.Value;
			settings.TileHideCaptionsMobile = checkBoxHideCaptionsMobile.IsChecked.Value;
			// With no size selected, TileLinkSize keeps its old value. Convert.ToInt32 rounds half
			// to even, so 10.5 becomes 10 and 11.5 becomes 12.
			if (comboBoxSizeLink.SelectedValue != null)
				settings.TileLinkSize = Convert.ToInt32((double)comboBoxSizeLink.SelectedValue);
			// The last checked button wins; if none is checked, LinksPosition is left unchanged.
			if (radioButtonBefore.IsChecked.Value)
				settings.LinksPosition = NGPluginParagraphTileSliderXXL.LinksPositions.Before;
			if (radioButtonOver.IsChecked.Value)
				settings.LinksPosition = NGPluginParagraphTileSliderXXL.LinksPositions.Over;
			if (radioButtonAfter.IsChecked.Value)
				settings.LinksPosition = NGPluginParagraphTileSliderXXL.LinksPositions.After;
		}



		/// <summary>
		/// Checks the four numeric boxes in order and stops at the first empty one, showing its
		/// message and focusing it. Both rounded corner boxes share the "illegalRoundedCorners"
		/// message. Sliders, combos and colors are not checked.
		/// </summary>
		bool Validate()
		{
			if (!textBoxRoundedCorners.Value.HasValue)
			{
				MessageBox.Show((string)Resources["illegalRoundedCorners"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				textBoxRoundedCorners.FocusEx();
				return false;
			}


			if (!textBoxRoundedCornersNav.Value.HasValue)
			{
				MessageBox.Show((string)Resources["illegalRoundedCorners"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				textBoxRoundedCornersNav.FocusEx();
				return false;
			}

			if (!textBoxGutter.Value.HasValue)
			{
				MessageBox.Show((string)Resources["illegalGutter"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				textBoxGutter.FocusEx();
				return false;
			}

			if (!textBoxPadding.Value.HasValue)
			{
				MessageBox.Show((string)Resources["illegalPadding"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				textBoxPadding.FocusEx();
				return false;
			}

			return true;
		}


		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{

		}

		/// <summary>
		/// Setting DialogResult closes the modal dialog and makes Show return true; if validation
		/// fails, the dialog stays open.
		/// </summary>
		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			if (Accept()) DialogResult = true;
		}

		/// <summary>
		/// Filling the controls happens here, after the constructor has run InitializeComponent.
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			WriteToControls();
		}



		private void CommandBindingHelp_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
		{
			NGUI.ShowHelpForWindow(NGPluginParagraphFactoryTileSliderXXL.HelpFileHelper, this);
		}

		/// <summary>
		/// Serializes the current control state into a fresh Settings so the caller's object is
		/// untouched. Validate runs first because WriteToSettings needs every numeric box filled.
		/// The format name must match the one used by paste and CanExecute.
		/// </summary>
		private void CommandBindingCopy_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
		{
			if (Validate())
			{
				Settings settings = new Settings();
				WriteToSettings(settings);
				DataObject dataObject = new DataObject("NGTileSettings", settings.ToString());
				Clipboard.SetDataObject(dataObject);
			}
		}

		/// <summary>
		/// Fills a fresh Settings from the controls, overlays it with the clipboard XML and pushes
		/// the result back. Values whose elements are absent from the pasted XML keep what the
		/// dialog shows. Parsing happens before ReadFromSettings, so malformed XML changes no
		/// control. Every exception is caught and ignored.
		/// </summary>
		private void CommandBindingPaste_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
		{
			try
			{
				DataObject dataObject = Clipboard.GetDataObject() as DataObject;
				if (dataObject != null)
				{
					string data = dataObject.GetData("NGTileSettings") as string;
					if (data != null)
					{
						Settings settings = new Settings();
						WriteToSettings(settings);
						settings.ParseString(data);
						ReadFromSettings(settings);
					}
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Enables Paste only when the clipboard holds the custom format; otherwise CanExecute
		/// keeps its default false. A clipboard access failure also leaves the command disabled.
		/// </summary>
		private void CommandBindingPaste_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
		{
			try
			{
				DataObject dataObject = Clipboard.GetDataObject() as DataObject;
				if (dataObject != null)
					if (dataObject.GetDataPresent("NGTileSettings"))
					{
						e.Handled = true;
						e.CanExecute = true;
					}
			}
			catch (Exception)
			{
			}
		}



		/// <summary>
		/// This and the other change handlers below only redraw the preview; none of them writes to
		/// settings.
		/// </summary>
		private void TextBoxPadding_ValueChanged(object sender, RoutedEventArgs e)
		{
			UpdatePreview();
		}

		private void TextBoxRoundedCornersNav_ValueChanged(object sender, RoutedEventArgs e)
		{
			UpdatePreview();
		}

		private void SliderBorderNav_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			UpdatePreview();
		}




		/// <summary>
		/// Redraws the preview from the controls' live values, not from settings. Empty numeric
		/// boxes fall back to fixed values, so the preview still draws while the user is typing.
		/// </summary>
		void UpdatePreview()
		{

			// The preview height follows the desktop ratio: if the ratio value is 2, a width of
			// 300 gives a height of 150.
			borderSlider.Height = borderSlider.Width / NGPicture.CropSetting.CropRatioToDouble(comboBoxRatioDesktop.SelectedRatio);

			// Horizontal padding is doubled: a padding of 10 gives margins of 20, 10, 20, 10. An
			// empty box gives 30, 15, 30, 15.
			if (textBoxPadding.Value.HasValue)
				textBlockPreviewActive.Margin = new Thickness(textBoxPadding.Value.Value * 2, textBoxPadding.Value.Value, textBoxPadding.Value.Value * 2, textBoxPadding.Value.Value);
			else
				textBlockPreviewActive.Margin = new Thickness(30, 15, 30, 15);

			textBlockPreviewNormal.Margin = textBlockPreviewActive.Margin;
			// The nav border width becomes a uniform margin around the preview items, showing the
			// frame around the active tile.
			stackPanelPreview.Margin = new Thickness(sliderBorderNav.Value);

			if (textBoxRoundedCorners.Value.HasValue)
				borderSlider.CornerRadius = new CornerRadius(textBoxRoundedCorners.Value.Value);
			else
				borderSlider.CornerRadius = new CornerRadius(15);

			// The gutter spaces the nav above and below; an empty box gives 30.
			if (textBoxGutter.Value.HasValue)
				borderPreviewNav.Margin = new Thickness(0, textBoxGutter.Value.Value, 0, textBoxGutter.Value.Value);
			else
				borderPreviewNav.Margin = new Thickness(0, 30, 0, 30);

			// The active tile sits inside the nav border, so its radius is the nav radius minus
			// the border width: radius 20 and border 5 give 15. A border at or beyond the radius
			// gives 0. An empty box uses a radius of 30.
			if (textBoxRoundedCornersNav.Value.HasValue)
			{
				borderPreviewNav.CornerRadius = new CornerRadius(textBoxRoundedCornersNav.Value.Value);
				if (textBoxRoundedCornersNav.Value.Value > sliderBorderNav.Value)
					borderPreviewActive.CornerRadius = new CornerRadius(textBoxRoundedCornersNav.Value.Value - sliderBorderNav.Value);
				else
					borderPreviewActive.CornerRadius = new CornerRadius(0);
			}
			else
			{
				borderPreviewNav.CornerRadius = new CornerRadius(30);
				if (30 > sliderBorderNav.Value)
					borderPreviewActive.CornerRadius = new CornerRadius(30 - sliderBorderNav.Value);
				else
					borderPreviewActive.CornerRadius = new CornerRadius(0);
			}

			textBlockPreviewNormal.Foreground = new SolidColorBrush(colorSelectorLink.SelectedColor);
			textBlockPreviewActive.Foreground = new SolidColorBrush(colorSelectorLinkSelected.SelectedColor);
			borderPreviewNav.Background = new SolidColorBrush(colorSelectorBackground.SelectedColor);
			borderPreviewActive.Background = new SolidColorBrush(colorSelectorBackgroundSelected.SelectedColor);

			textBlockPreviewNormal.FontWeight = (checkBoxBoldLink.IsChecked.Value ? FontWeights.Bold : FontWeights.Normal);
			textBlockPreviewActive.FontWeight = textBlockPreviewNormal.FontWeight;
			// Labels come from the "nav" and "navactive" resources and are uppercased when the
			// check box is set.
			textBlockPreviewNormal.Text = (checkBoxUppercaseLink.IsChecked.Value ? ((string)Resources["nav"]).ToUpper() : ((string)Resources["nav"]));
			textBlockPreviewActive.Text = (checkBoxUppercaseLink.IsChecked.Value ? ((string)Resources["navactive"]).ToUpper() : ((string)Resources["navactive"]));
			// With no size selected, the preview uses 15.
			if (comboBoxSizeLink.SelectedValue == null) textBlockPreviewNormal.FontSize = 15; else textBlockPreviewNormal.FontSize = (double)comboBoxSizeLink.SelectedValue;
			textBlockPreviewActive.FontSize = textBlockPreviewNormal.FontSize;

			// Shadow opacity is the slider value divided by 100, so 40 gives 0.4. At 0 the effect
			// is removed, and the slider preview shares the same effect object.
			if (sliderShadow.Value > 0)
			{
				borderPreviewNav.Effect = new System.Windows.Media.Effects.DropShadowEffect { BlurRadius = 15, Opacity = sliderShadow.Value / 100, ShadowDepth = 0 };
			}
			else
				borderPreviewNav.Effect = null;
			borderSlider.Effect = borderPreviewNav.Effect;

			// After puts the slider in row 0 and the nav in row 1, Before swaps them, and Over
			// puts both in row 0 so they overlap. If no button is checked, the rows stay as they
			// were.
			if (radioButtonAfter.IsChecked.Value)
			{
				Grid.SetRow(borderSlider, 0);
				Grid.SetRow(borderPreviewNav, 1);
			}
			if (radioButtonBefore.IsChecked.Value)
			{
				Grid.SetRow(borderSlider, 1);
				Grid.SetRow(borderPreviewNav, 0);
			}
			if (radioButtonOver.IsChecked.Value)
			{
				Grid.SetRow(borderSlider, 0);
				Grid.SetRow(borderPreviewNav, 0);
			}
		}


		/// <summary>
		/// Color changes redraw the preview so the tile and label colors follow the selectors
		/// immediately.
		/// </summary>
		private void ColorSelectorBackground_ColorChanged(System.Windows.Media.Color color)
		{
			UpdatePreview();
		}

		private void ColorSelectorLink_ColorChanged(System.Windows.Media.Color color)
		{
			UpdatePreview();
		}

		private void ColorSelectorBackgroundSelected_ColorChanged(System.Windows.Media.Color color)
		{
			UpdatePreview();
		}

		private void ColorSelectorLinkSelected_ColorChanged(System.Windows.Media.Color color)
		{
			UpdatePreview();
		}

		private void CheckBoxBoldLink_Click(object sender, RoutedEventArgs e)
		{
			UpdatePreview();
		}

		private void CheckBoxUppercaseLink_Click(object sender, RoutedEventArgs e)
		{
			UpdatePreview();
		}

		private void ComboBoxSizeLink_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			UpdatePreview();
		}

		private void SliderShadow_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			UpdatePreview();
		}

		private void TextBoxRoundedCorners_ValueChanged(object sender, RoutedEventArgs e)
		{
			UpdatePreview();
		}

		private void TextBoxGutter_ValueChanged(object sender, RoutedEventArgs e)
		{
			UpdatePreview();
		}

		private void ComboBoxRatioDesktop_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			UpdatePreview();
		}

		/// <summary>
		/// Shared by the three position radio buttons; the row placement in UpdatePreview reads
		/// whichever is checked.
		/// </summary>
		private void RadioButton_Click(object sender, RoutedEventArgs e)
		{
			UpdatePreview();
		}




	}
}
