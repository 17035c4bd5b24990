/*
 * Provides a modal dialog for editing the layout, caption and background options of a tile matrix,
 * along with the Settings object that carries those values and turns them into XML and back. The
 * caller passes in a Settings instance. Window_Loaded copies its values into the controls. OK
 * validates the controls and then writes them back into that same instance, so the caller sees
 * changes only after an accepted dialog. Copy and paste move a full settings snapshot through the
 * clipboard as XML under the custom format "NGTileSettings", and they use the same read and write
 * helpers as OK.
 */
using System;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.Generic;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTileMatrixNS
{
	using Alignments = NGPluginParagraphTileMatrix.Alignments;

	/// <summary>
	/// Interaktionslogik für WindowAdvancedSettings.xaml
	/// </summary>
	public partial class WindowAdvancedSettings : Window
	{
		/// <summary>
		/// Holds the values as public fields. The field initialisers are the defaults, and they
		/// stay in effect for any element that ParseString does not find.
		/// </summary>
		public class Settings
		{
			public int TileRoundedCorners = 15;
			public int TileGutter = 30;
			public bool FullRows = false;
			public int TileShadow = 0;
			public NGPicture.CropSetting.CropRatios TileRatio = NGPicture.CropSetting.CropRatios.Ratio1by1;
			public int Columns = 3;
			public bool Panorama = false;
			public bool TileHover = true;
			public bool UseLightbox = true;
			public bool TileShowCaptions = false;
			public Color TileCaptionColor = Colors.White;
			public int TileCaptionSize = 16;
			public bool TileCaptionBold = false;
			public bool TileCaptionUppercase = false;
			public Alignments TileCaptionAlignment = Alignments.Left;
			public int TileCaptionPadding = 10;
			public Color TileBackgroundColor = Color.FromRgb(31, 73, 125);

			/// <summary>
			/// Serialises every field as a child of a root Settings element. The caption fields are
			/// written under TileSummary… element names, except padding, which is written as
			/// TileCaptionPadding. ParseString must read exactly the same names.
			/// </summary>
			public override string ToString()
			{
				XElement data = new XElement("Settings",
					new XElement("TileRoundedCorners", NG.IntToString(TileRoundedCorners)),
					new XElement("TileGutter", NG.IntToString(TileGutter)),
					new XElement("FullRows", NG.BoolToString(FullRows)),
					new XElement("TileShadow", NG.IntToString(TileShadow)),
					new XElement("TileRatio", NG.EnumToString(TileRatio)),
					new XElement("Columns", NG.IntToString(Columns)),
					new XElement("Panorama", NG.BoolToString(Panorama)),
					new XElement("TileHover", NG.BoolToString(TileHover)),
					new XElement("UseLightbox", NG.BoolToString(UseLightbox)),
					new XElement("TileShowCaptions", NG.BoolToString(TileShowCaptions)),
					new XElement("TileCaptionPadding", NG.IntToString(TileCaptionPadding)),
					new XElement("TileBackgroundColor", NGColor.ConvertRGBToWebColor(TileBackgroundColor)),
					new XElement("TileSummaryColor", NGColor.ConvertRGBToWebColor(TileCaptionColor)),
					new XElement("TileSummarySize", NG.IntToString(TileCaptionSize)),
					new XElement("TileSummaryBold", NG.BoolToString(TileCaptionBold)),
					new XElement("TileSummaryUppercase", NG.BoolToString(TileCaptionUppercase)),
					new XElement("TileSummaryAlignment", NG.EnumToString(TileCaptionAlignment))
				);
				return data.ToString();
			}

			/// <summary>
			/// Overwrites only the fields whose element is present, so absent elements keep the
			/// values already in the object. XElement.Parse throws on malformed XML, and that
			/// exception reaches the caller. The enum and color converters are given the same
			/// fallbacks as the field defaults.
			/// </summary>
			public void ParseString(string data)
			{
				XElement dataElement = XElement.Parse(data);

				if (dataElement.Element("TileRoundedCorners") != null)
					TileRoundedCorners = NG.StringToInt(dataElement.Element("TileRoundedCorners").Value);

				if (dataElement.Element("TileGutter") != null)
					TileGutter = NG.StringToInt(dataElement.Element("TileGutter").Value);

				if (dataElement.Element("FullRows") != null)
					FullRows = NG.StringToBool(dataElement.Element("FullRows").Value);

				if (dataElement.Element("TileShadow") != null)
					TileShadow = NG.StringToInt(dataElement.Element("TileShadow").Value);

				if (dataElement.Element("TileRatio") != null)
					TileRatio = NG.StringToEnum<NGPicture.CropSetting.CropRatios>(dataElement.Element("TileRatio").Value, NGPicture.CropSetting.CropRatios.Ratio1by1);

				if (dataElement.Element("Columns") != null)
					Columns = NG.StringToInt(dataElement.Element("Columns").Value);

				if (dataElement.Element("Panorama") != null)
					Panorama = NG.StringToBool(dataElement.Element("Panorama").Value);

				if (dataElement.Element("TileHover") != null)
					TileHover = NG.StringToBool(dataElement.Element("TileHover").Value);

				if (dataElement.Element("UseLightbox") != null)
					UseLightbox = NG.StringToBool(dataElement.Element("UseLightbox").Value);

				if (dataElement.Element("TileShowCaptions") != null)
					TileShowCaptions = NG.StringToBool(dataElement.Element("TileShowCaptions").Value);

				if (dataElement.Element("TileSummaryColor") != null)
					TileCaptionColor = NGColor.ConvertWebColorToRGB(dataElement.Element("TileSummaryColor").Value, Colors.White);

				if (dataElement.Element("TileSummarySize") != null)
					TileCaptionSize = NG.StringToInt(dataElement.Element("TileSummarySize").Value);

				if (dataElement.Element("TileSummaryBold") != null)
					TileCaptionBold = NG.StringToBool(dataElement.Element("TileSummaryBold").Value);

				if (dataElement.Element("TileSummaryUppercase") != null)
					TileCaptionUppercase = NG.StringToBool(dataElement.Element("TileSummaryUppercase").Value);

				if (dataElement.Element("TileSummaryAlignment") != null)
					TileCaptionAlignment = NG.StringToEnum<Alignments>(dataElement.Element("TileSummaryAlignment").Value, Alignments.Left);

				if (dataElement.Element("TileBackgroundColor") != null)
					TileBackgroundColor = NGColor.ConvertWebColorToRGB(dataElement.Element("TileBackgroundColor").Value, Color.FromRgb(31, 73, 125));

				if (dataElement.Element("TileCaptionPadding") != null)
					TileCaptionPadding = NG.StringToInt(dataElement.Element("TileCaptionPadding").Value);
			}
		}
		/// <summary>
		/// Registers Session as a dependency property with a null default. Its change callback does
		/// nothing.
		/// </summary>
		public static readonly DependencyProperty SessionProperty
			= DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowAdvancedSettings), new UIPropertyMetadata(null, delegate (DependencyObject d, DependencyPropertyChangedEventArgs e) { }));
		[System.ComponentModel.Category("Common Properties")]
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		private Settings settings;

		/// <summary>
		/// Only stores the settings reference here. The controls are filled later in Window_Loaded,
		/// once InitializeComponent has created them.
		/// </summary>
		public WindowAdvancedSettings(NGSession session, Settings settings)
		{
			this.Session = session;
			this.settings = settings;
			InitializeComponent();

			// web design
			comboBoxSizeCaption.ItemsSource = HTMLSerializer.FontSizes;
			// The keys of this dictionary are the Alignments values that ReadFromSettings assigns
			// to SelectedValue and that WriteToSettings casts back. The values are localised
			// display strings taken from the window resources.
			comboBoxAlignmentCaption.ItemsSource = new Dictionary<Alignments, string> { { Alignments.Left, (string)Resources["left"] }, { Alignments.Center, (string)Resources["center"] }, { Alignments.Right, (string)Resources["right"] } };
		}

		/// <summary>
		/// ShowDialog returns a nullable bool, and comparing it with true turns null or false into
		/// false. The result is true only when OK passed validation.
		/// </summary>
		public static bool Show(NGSession session, Settings settings)
		{
			var window = new WindowAdvancedSettings(session, settings);
			window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			return window.ShowDialog() == true;

		}
		public static bool Show(NGSession session, Settings settings, Window owner)
		{
			var window = new WindowAdvancedSettings(session, settings);
			window.Owner = owner;
			window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			return window.ShowDialog() == true;
		}
		/// <summary>
		/// Resolves the control's parent window and then shows the dialog centred on it, using the
		/// overload above.
		/// </summary>
		public static bool Show(NGSession session, Settings settings, Control owner)
		{
			return Show(session, settings, NGUI.GetParentWindow(owner));
		}




		/// <summary>
		/// Validation has to run first, because WriteToSettings reads .Value.Value from the numeric
		/// text boxes, and that throws when a box is empty.
		/// </summary>
		bool Accept()
		{
			if (Validate())
			{
				ReadFromControls();
				return true;
			}
			return false;
		}
		void WriteToControls()
		{
			ReadFromSettings(settings);
		}
		/// <summary>
		/// Pushes every field into its control without checking anything.
		/// </summary>
		void ReadFromSettings(Settings settings)
		{
			comboBoxRatio.SelectedRatio = settings.TileRatio;

			// Only column counts 1 to 4 select a radio button. Any other value leaves the radio
			// buttons as they already were.
			switch (settings.Columns)
			{
				case 1:
					radioColumns1.IsChecked = true;
					break;

				case 2:
					radioColumns2.IsChecked = true;
					break;

				case 3:
					radioColumns3.IsChecked = true;
					break;

				case 4:
					radioColumns4.IsChecked = true;
					break;
			}
			textBoxRoundedCorners.Value = settings.TileRoundedCorners;
			textBoxGutter.Value = settings.TileGutter;
			sliderShadow.Value = settings.TileShadow;

			checkBoxPanorama.IsChecked = settings.Panorama;
			checkBoxHover.IsChecked = settings.TileHover;
			checkBoxUseLightbox.IsChecked = settings.UseLightbox;
			checkBoxFullRows.IsChecked = settings.FullRows;
			checkBoxShowCaptions.IsChecked = settings.TileShowCaptions;

			checkBoxBoldCaption.IsChecked = settings.TileCaptionBold;
			colorSelectorCaption.SelectedColor = settings.TileCaptionColor;
			// The value is cast to double so that SelectedValue can match an entry in the font
			// size list; a boxed int never equals a boxed double. For example, 16 becomes 16.0.
			comboBoxSizeCaption.SelectedValue = (double)settings.TileCaptionSize;
			checkBoxUppercaseCaption.IsChecked = settings.TileCaptionUppercase;
			comboBoxAlignmentCaption.SelectedValue = settings.TileCaptionAlignment;
			textBoxPadding.Value = settings.TileCaptionPadding;
			colorSelectorBackgroundColor.SelectedColor = settings.TileBackgroundColor;
		}

		void ReadFromControls()
		{
			WriteToSettings(settings);
		}
		/// <summary>
		/// Reads every control into the given object. The caller must call Validate first, because
		/// the numeric boxes are read through .Value.Value.
		/// </summary>
		void WriteToSettings(Settings settings)
		{
			settings.TileRatio = comboBoxRatio.SelectedRatio;

			// The checks run in order, so if several radio buttons were checked the last one wins.
			// If none is checked, Columns keeps the value it already had.
			if (radioColumns1.IsChecked.Value)
				settings.Columns = 1;
			if (radioColumns2.IsChecked.Value)
				settings.Columns = 2;
			if (radioColumns3.IsChecked.Value)
				settings.Columns = 3;
			if (radioColumns4.IsChecked.Value)
				settings.Columns = 4;

			settings.TileRoundedCorners = textBoxRoundedCorners.Value.Value;
			settings.TileGutter = textBoxGutter.Value.Value;
			settings.FullRows = checkBoxFullRows.IsChecked.Value;
			settings.TileShadow = (int)sliderShadow.Value;

			settings.Panorama = checkBoxPanorama.IsChecked.Value;
			settings.TileHover = checkBoxHover.IsChecked.Value;
			settings.UseLightbox = checkBoxUseLightbox.IsChecked.Value;
			settings.TileBackgroundColor = colorSelectorBackgroundColor.SelectedColor;

			settings.TileCaptionBold = checkBoxBoldCaption.IsChecked.Value;
			settings.TileCaptionColor = colorSelectorCaption.SelectedColor;
			// Reads the selected size back as a double and rounds it to int; with no selection the
			// size keeps its prior value.
			if (comboBoxSizeCaption.SelectedValue is double captionSize)
				settings.TileCaptionSize = Convert.ToInt32(captionSize);
			settings.TileCaptionUppercase = checkBoxUppercaseCaption.IsChecked.Value;
			settings.TileCaptionAlignment = (Alignments)comboBoxAlignmentCaption.SelectedValue;
			settings.TileCaptionPadding = textBoxPadding.Value.Value;
			settings.TileShowCaptions = checkBoxShowCaptions.IsChecked.Value;
		}

		/// <summary>
		/// Checks the three nullable numeric boxes in a fixed order. It stops at the first empty
		/// one, shows that box's localised message and focuses it.
		/// </summary>
		bool Validate()
		{
			if (!textBoxRoundedCorners.Value.HasValue)
			{
				MessageBox.Show((string)Resources["illegalRoundedCorners"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				textBoxRoundedCorners.FocusEx();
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
		{ }

		/// <summary>
		/// Setting DialogResult closes the dialog. When validation fails, the window stays open
		/// with the offending box focused.
		/// </summary>
		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			if (Accept())
				DialogResult = true;
		}

		/// <summary>
		/// Fills the controls from the caller's settings once the window has loaded.
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			WriteToControls();
		}

		/// <summary>
		/// Builds a new Settings object so that the caller's instance is not modified before OK.
		/// Validation is needed because WriteToSettings reads the numeric boxes directly.
		/// </summary>
		private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			if (Validate())
			{
				Settings settings2 = new Settings();
				WriteToSettings(settings2);
				Clipboard.SetDataObject(new DataObject("NGTileSettings", settings2.ToString()));
			}
		}

		/// <summary>
		/// First fills a scratch object from the current controls, then lets the clipboard XML
		/// override only the elements it contains, then shows the result. Elements missing from the
		/// pasted text therefore keep the values on screen. The caller's settings are not touched
		/// until OK.
		/// </summary>
		private void CommandBindingPaste_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				if (Clipboard.GetDataObject() is DataObject data1)
					if (data1.GetData("NGTileSettings") is string data2)
					{
						Settings settings2 = new Settings();
						WriteToSettings(settings2);
						settings2.ParseString(data2);
						ReadFromSettings(settings2);
					}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Enables paste only when the clipboard offers the "NGTileSettings" format. Otherwise
		/// CanExecute keeps its default of false, including when reading the clipboard throws.
		/// </summary>
		private void CommandBindingPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			try
			{
				if (Clipboard.GetDataObject() is DataObject data)
					if (data.GetDataPresent("NGTileSettings"))
					{
						e.Handled = true;
						e.CanExecute = true;
					}
			}
			catch (Exception)
			{ }
		}

		/// <summary>
		/// Opens help for this window, using the help helper exposed by the tile matrix factory.
		/// </summary>
		private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGUI.ShowHelpForWindow(NGPluginParagraphFactoryTileMatrix.HelpFileHelper, this);
		}
	}
}
