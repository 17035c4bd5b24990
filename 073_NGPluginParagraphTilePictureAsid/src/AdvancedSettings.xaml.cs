/*
 * A modal WPF dialog for editing the tile settings of a paragraph plugin, plus a nested Settings
 * class that carries those values and turns them into XML and back. A Show overload builds the
 * window around a caller's Settings instance, and the window fills its controls from it when
 * loaded. On OK the input is validated and written back into that same instance, so the caller
 * sees the changes only when Show returns true. Copy and paste move a full settings snapshot
 * through the clipboard as XML under a custom data format, using the same control read/write
 * methods as the dialog itself.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;
using static ZalvaRo.NGPicture.CropSetting;

namespace NGPluginParagraphTilePictureAsideNS
{
	/// <summary>
	/// Interaction logic for AdvancedSettings.xaml
	/// </summary>
	public partial class WindowAdvancedSettings : Window
	{
		/// <summary>
		/// Plain holder of every tile option; the field initializers are the defaults that a new
		/// instance starts from before ParseString overwrites any of them.
		/// </summary>
		public class Settings
		{
			public int TileRoundedCorners = 30;
			public int TilePadding = 30;
			public int TileOverlap = 30;
			public int TileAsideWidth = 50;
			public bool TileHover = false;
			public Color TileBackgroundColor = Color.FromRgb(244, 244, 244);
			public Color TileBackgroundColorFade = Colors.Transparent;
			public Color TileCaptionColor = Color.FromRgb(36, 36, 36);
			public int TileCaptionSize = 22;
			public bool TileCaptionBold = true;
			public bool TileCaptionUppercase = false;
			public NGPluginParagraphTilePictureAside.Alignments TileCaptionAlignment = NGPluginParagraphTilePictureAside.Alignments.Left;
			public Color TileSummaryColor = Color.FromRgb(36, 36, 36);
			public int TileSummarySize = 16;
			public bool TileSummaryBold = false;
			public bool TileSummaryUppercase = false;
			public NGPluginParagraphTilePictureAside.Alignments TileSummaryAlignment = NGPluginParagraphTilePictureAside.Alignments.Left;
			public int TileShadow = 0;
			public CropRatios TileRatioDesktop = CropRatios.Ratio3by2;
			public CropRatios TileRatioMobile = CropRatios.Ratio4by3;
			public NGPluginParagraphTilePictureAside.Layouts TileLayout = NGPluginParagraphTilePictureAside.Layouts.PictureLeftTextRightBottom;

			/// <summary>
			/// Converts the settings into a string.
			/// </summary>
			/// <returns>XML String representing the settings.</returns>
			public override string ToString()
			{
				// Each value is written as a child element of a single Settings root; element
				// names here must match the names ParseString looks up, including TileRatio, which
				// holds the desktop ratio.
				XElement ret = new XElement("Settings",
					new XElement("TileRoundedCorners", NG.IntToString(TileRoundedCorners)),
					new XElement("TilePadding", NG.IntToString(TilePadding)),
					new XElement("TileOverlap", NG.IntToString(TileOverlap)),
					new XElement("TileAsideWidth", NG.IntToString(TileAsideWidth)),
					new XElement("TileHover", NG.BoolToString(TileHover)),
					new XElement("TileBackgroundColor", NGColor.ConvertRGBToWebColor(TileBackgroundColor)),
					new XElement("TileBackgroundColorFade", NGColor.ConvertRGBToWebColor(TileBackgroundColorFade)),
					new XElement("TileCaptionColor", NGColor.ConvertRGBToWebColor(TileCaptionColor)),
					new XElement("TileCaptionSize", NG.IntToString(TileCaptionSize)),
					new XElement("TileCaptionBold", NG.BoolToString(TileCaptionBold)),
					new XElement("TileCaptionUppercase", NG.BoolToString(TileCaptionUppercase)),
					new XElement("TileCaptionAlignment", NG.EnumToString(TileCaptionAlignment)),
					new XElement("TileSummaryColor", NGColor.ConvertRGBToWebColor(TileSummaryColor)),
					new XElement("TileSummarySize", NG.IntToString(TileSummarySize)),
					new XElement("TileSummaryBold", NG.BoolToString(TileSummaryBold)),
					new XElement("TileSummaryUppercase", NG.BoolToString(TileSummaryUppercase)),
					new XElement("TileSummaryAlignment", NG.EnumToString(TileSummaryAlignment)),
					new XElement("TileShadow", NG.IntToString(TileShadow)),
					new XElement("TileRatio", NG.EnumToString(TileRatioDesktop)),
					new XElement("TileRatioMobile", NG.EnumToString(TileRatioMobile)),
					new XElement("TileLayout", NG.EnumToString(TileLayout))
				);

				return ret.ToString();
			}

			/// <summary>
			/// Parses the settings.
			/// </summary>
			/// <param name="data">XML String representing the settings.</param>
			public void ParseString(string data)
			{
				// Malformed XML makes XElement.Parse throw before any field is touched, so the
				// instance stays as it was.
				XElement x = XElement.Parse(data);

				// Every element is optional: a missing one leaves the current field value in
				// place, so a partial XML string only updates the values it contains. Colors and
				// enums pass a fallback that ConvertWebColorToRGB and StringToEnum receive
				// alongside the text.
				if (x.Element("TileRoundedCorners") != null)
					TileRoundedCorners = NG.StringToInt(x.Element("TileRoundedCorners").Value);
				if (x.Element("TilePadding") != null)
					TilePadding = NG.StringToInt(x.Element("TilePadding").Value);
				if (x.Element("TileOverlap") != null)
					TileOverlap = NG.StringToInt(x.Element("TileOverlap").Value);
				if (x.Element("TileAsideWidth") != null)
					TileAsideWidth = NG.StringToInt(x.Element("TileAsideWidth").Value);
				if (x.Element("TileHover") != null)
					TileHover = NG.StringToBool(x.Element("TileHover").Value);
				if (x.Element("TileBackgroundColor") != null)
					TileBackgroundColor = NGColor.ConvertWebColorToRGB(x.Element("TileBackgroundColor").Value, Color.FromRgb(244, 244, 244));
				if (x.Element("TileBackgroundColorFade") != null)
					TileBackgroundColorFade = NGColor.ConvertWebColorToRGB(x.Element("TileBackgroundColorFade").Value, Colors.Transparent);
				if (x.Element("TileCaptionColor") != null)
					TileCaptionColor = NGColor.ConvertWebColorToRGB(x.Element("TileCaptionColor").Value, Color.FromRgb(36, 36, 36));
				if (x.Element("TileCaptionSize") != null)
					TileCaptionSize = NG.StringToInt(x.Element("TileCaptionSize").Value);
				if (x.Element("TileCaptionBold") != null)
					TileCaptionBold = NG.StringToBool(x.Element("TileCaptionBold").Value);
				if (x.Element("TileCaptionUppercase") != null)
					TileCaptionUppercase = NG.StringToBool(x.Element("TileCaptionUppercase").Value);
				if (x.Element("TileCaptionAlignment") != null)
					TileCaptionAlignment = NG.StringToEnum<NGPluginParagraphTilePictureAside.Alignments>(x.Element("TileCaptionAlignment").Value, NGPluginParagraphTilePictureAside.Alignments.Left);
				if (x.Element("TileSummaryColor") != null)
					TileSummaryColor = NGColor.ConvertWebColorToRGB(x.Element("TileSummaryColor").Value, Colors.White);
				if (x.Element("TileSummarySize") != null)
					TileSummarySize = NG.StringToInt(x.Element("TileSummarySize").Value);
				if (x.Element("TileSummaryBold") != null)
					TileSummaryBold = NG.StringToBool(x.Element("TileSummaryBold").Value);
				if (x.Element("TileSummaryUppercase") != null)
					TileSummaryUppercase = NG.StringToBool(x.Element("TileSummaryUppercase").Value);
				if (x.Element("TileSummaryAlignment") != null)
					TileSummaryAlignment = NG.StringToEnum<NGPluginParagraphTilePictureAside.Alignments>(x.Element("TileSummaryAlignment").Value, NGPluginParagraphTilePictureAside.Alignments.Left);
				if (x.Element("TileShadow") != null)
					TileShadow = NG.StringToInt(x.Element("TileShadow").Value);
				// The desktop ratio is read from the TileRatio element, matching the name ToString
				// writes.
				if (x.Element("TileRatio") != null)
					TileRatioDesktop = NG.StringToEnum<CropRatios>(x.Element("TileRatio").Value, CropRatios.Ratio3by2);
				if (x.Element("TileRatioMobile") != null)
					TileRatioMobile = NG.StringToEnum<CropRatios>(x.Element("TileRatioMobile").Value, CropRatios.Ratio4by3);
				if (x.Element("TileLayout") != null)
					TileLayout = NG.StringToEnum<NGPluginParagraphTilePictureAside.Layouts>(x.Element("TileLayout").Value, NGPluginParagraphTilePictureAside.Layouts.PictureLeftTextRightBottom);
			}


		}

		/// <summary>
		/// Backs the Session property so it takes part in WPF property handling; with no value set
		/// it reads as null.
		/// </summary>
		public static readonly DependencyProperty SessionProperty =
DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowAdvancedSettings),
new UIPropertyMetadata(null));

		/// <summary>
		/// The caller's Settings instance; it is only written on a successful OK, through
		/// ReadFromControls.
		/// </summary>
		Settings settings;

		/// <summary>
		/// Gets or sets the NGSession.
		/// </summary>		
		[System.ComponentModel.Category("Common Properties")]
		public NGSession Session { get { return (NGSession)GetValue(SessionProperty); } set { SetValue(SessionProperty, value); } }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="session">An NGSession object.</param>
		/// <param name="settings">The plugin's settings.</param>
		public WindowAdvancedSettings(NGSession session, Settings settings)
		{
			// Session and settings are stored before the controls exist; the controls themselves
			// are filled later by Window_Loaded, not here.
			this.Session = session;
			this.settings = settings;

			InitializeComponent();

			// The this.Resources lookups below need the window's resources, which are loaded by
			// InitializeComponent, so these assignments must follow it.
			this.comboBoxSizeCaption.ItemsSource = HTMLSerializer.FontSizes;
			// The caption alignment list offers Left, Center and Right, while the summary list
			// below also offers Justify.
			this.comboBoxAlignmentCaption.ItemsSource = new Dictionary<NGPluginParagraphTilePictureAside.Alignments, string> {
				{ NGPluginParagraphTilePictureAside.Alignments.Left, (string)this.Resources["left"] },
				{ NGPluginParagraphTilePictureAside.Alignments.Center, (string)this.Resources["center"]  },
				{ NGPluginParagraphTilePictureAside.Alignments.Right, (string)this.Resources["right"] }
			};
			this.comboBoxSizeSummary.ItemsSource = HTMLSerializer.FontSizes;
			this.comboBoxAlignmentSummary.ItemsSource = new Dictionary<NGPluginParagraphTilePictureAside.Alignments, string> {
				{ NGPluginParagraphTilePictureAside.Alignments.Left, (string)this.Resources["left"] },
				{ NGPluginParagraphTilePictureAside.Alignments.Center, (string)this.Resources["center"]  },
				{ NGPluginParagraphTilePictureAside.Alignments.Right, (string)this.Resources["right"] },
				{ NGPluginParagraphTilePictureAside.Alignments.Justify, (string)this.Resources["justify"] },
			};

			// The layout combo lists the four layouts; ReadFromSettings selects by enum value, and
			// WriteToSettings casts SelectedValue straight back to Layouts.
			this.comboBoxLayout.ItemsSource = new List<NGPluginParagraphTilePictureAside.Layouts> {
				NGPluginParagraphTilePictureAside.Layouts.PictureLeftTextRightBottom,
				NGPluginParagraphTilePictureAside.Layouts.PictureRightTextLeftBottom,
				NGPluginParagraphTilePictureAside.Layouts.PictureLeftTextRightTop,
				NGPluginParagraphTilePictureAside.Layouts.PictureRightTextLeftTop
			};
		}

		/// <summary>
		/// Show the window modal and without owner.
		/// </summary>
		/// <param name="session">An NGSession object.</param>
		/// <param name="settings">The plugin's settings.</param>
		/// <returns>True, if changes were saved.</returns>
		public static bool Show(NGSession session, Settings settings)
		{
			// Without an owner the dialog is centred on screen. Only a DialogResult of true counts
			// as saved; closing or cancelling gives false or null, and both return false.
			WindowAdvancedSettings w = new WindowAdvancedSettings(session, settings) { WindowStartupLocation = WindowStartupLocation.CenterScreen };
			return (w.ShowDialog() == true);
		}

		/// <summary>
		/// Show the window modal with specific owner.
		/// </summary>
		/// <param name="session">An NGSession object.</param>
		/// <param name="settings">The plugin's settings.</param>
		/// <param name="owner">The window's owner.</param>
		/// <returns>True, if changes were saved.</returns>
		public static bool Show(NGSession session, Settings settings, Window owner)
		{
			// With an owner the dialog is centred over it and stays modal to it.
			WindowAdvancedSettings w = new WindowAdvancedSettings(session, settings) { Owner = owner, WindowStartupLocation = WindowStartupLocation.CenterOwner };
			return (w.ShowDialog() == true);
		}

		/// <summary>
		/// Show the window modal with specific control.
		/// </summary>
		/// <param name="session">An NGSession object.</param>
		/// <param name="settings">The plugin's settings.</param>
		/// <param name="owner">The window's owner.</param>
		/// <returns>True, if changes were saved.</returns>
		public static bool Show(NGSession session, Settings settings, Control owner)
		{
			// Finds the window that hosts the control and uses the owner-window overload.
			return Show(session, settings, owner.GetParentWindow());
		}

		/// <summary>
		/// Validation runs first so the shared settings object is changed only when all values can
		/// be read; on failure it is left untouched.
		/// </summary>
		private bool Accept()
		{
			if (Validate())
			{
				ReadFromControls();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Both wrapper pairs funnel into ReadFromSettings and WriteToSettings, which take any
		/// Settings instance so clipboard copy and paste can use a temporary one.
		/// </summary>
		private void WriteToControls()
		{
			ReadFromSettings(settings);
		}

		private void ReadFromSettings(Settings settings)
		{
			colorSelectorBackgroundColor.SelectedColor = settings.TileBackgroundColor;
			// A transparent fade color means a solid background. The fade picker is then seeded
			// with the background color, so switching to the fade option starts from the same
			// color.
			if (settings.TileBackgroundColorFade == Colors.Transparent)
			{
				radioButtonColor.IsChecked = true;
				colorSelectorBackgroundFade.SelectedColor = settings.TileBackgroundColor;
			}
			else
			{
				radioButtonFade.IsChecked = true;
				colorSelectorBackgroundFade.SelectedColor = settings.TileBackgroundColorFade;
			}

			checkBoxBoldCaption.IsChecked = settings.TileCaptionBold;
			colorSelectorCaption.SelectedColor = settings.TileCaptionColor;
			// Sizes are cast to double because the font size list holds doubles, and a boxed int
			// would not equal any of them, so nothing would be selected.
			comboBoxSizeCaption.SelectedValue = (double)settings.TileCaptionSize;
			checkBoxUppercaseCaption.IsChecked = settings.TileCaptionUppercase;
			comboBoxAlignmentCaption.SelectedValue = settings.TileCaptionAlignment;

			checkBoxBoldSummary.IsChecked = settings.TileSummaryBold;
			colorSelectorSummary.SelectedColor = settings.TileSummaryColor;
			comboBoxSizeSummary.SelectedValue = (double)settings.TileSummarySize;
			checkBoxUppercaseSummary.IsChecked = settings.TileSummaryUppercase;
			comboBoxAlignmentSummary.SelectedValue = settings.TileSummaryAlignment;

			// The three numeric boxes have nullable values, which Validate checks before
			// WriteToSettings casts them to int.
			textBoxRoundedCorners.Value = settings.TileRoundedCorners;
			textBoxPadding.Value = settings.TilePadding;
			textBoxOverlap.Value = settings.TileOverlap;

			sliderAsideWidth.Value = settings.TileAsideWidth;

			checkBoxHover.IsChecked = settings.TileHover;
			comboBoxRatioDesktop.SelectedRatio = settings.TileRatioDesktop;
			comboBoxRatioMobile.SelectedRatio = settings.TileRatioMobile;

			sliderShadow.Value = settings.TileShadow;

			comboBoxLayout.SelectedValue = settings.TileLayout;
		}

		private void ReadFromControls()
		{
			WriteToSettings(settings);
		}

		private void WriteToSettings(Settings settings)
		{
			settings.TileBackgroundColor = colorSelectorBackgroundColor.SelectedColor;
			// The reverse of the rule in ReadFromSettings: the solid option stores
			// Colors.Transparent as the fade.
			settings.TileBackgroundColorFade = (bool)radioButtonFade.IsChecked ? colorSelectorBackgroundFade.SelectedColor : Colors.Transparent;

			settings.TileCaptionBold = (bool)checkBoxBoldCaption.IsChecked;
			settings.TileCaptionColor = colorSelectorCaption.SelectedColor;
			// If no size is selected, the value falls back to the window's own settings field, not
			// the parameter, so a copied snapshot takes the dialog's current size. For example,
			// caption size 22 in the field and nothing selected gives 22.
			settings.TileCaptionSize = comboBoxSizeCaption.SelectedValue is double captionSize ? Convert.ToInt32(captionSize) : this.settings.TileCaptionSize;
			settings.TileCaptionUppercase = (bool)checkBoxUppercaseCaption.IsChecked;
			settings.TileCaptionAlignment = (NGPluginParagraphTilePictureAside.Alignments)comboBoxAlignmentCaption.SelectedValue;

			// These casts depend on Validate having rejected null values first.
			settings.TileRoundedCorners = (int)textBoxRoundedCorners.Value;
			settings.TilePadding = (int)textBoxPadding.Value;
			settings.TileOverlap = (int)textBoxOverlap.Value;
			// The slider gives a double, and the int cast drops any fraction, so 49.7 is stored as
			// 49.
			settings.TileAsideWidth = (int)sliderAsideWidth.Value;

			settings.TileHover = (bool)checkBoxHover.IsChecked;

			settings.TileSummaryBold = (bool)checkBoxBoldSummary.IsChecked;
			settings.TileSummaryColor = colorSelectorSummary.SelectedColor;
			settings.TileSummarySize = comboBoxSizeSummary.SelectedValue is double summarySize ? Convert.ToInt32(summarySize) : this.settings.TileSummarySize;
			settings.TileSummaryUppercase = (bool)checkBoxUppercaseSummary.IsChecked;
			settings.TileSummaryAlignment = (NGPluginParagraphTilePictureAside.Alignments)comboBoxAlignmentSummary.SelectedValue;

			settings.TileShadow = (int)sliderShadow.Value;

			settings.TileRatioDesktop = comboBoxRatioDesktop.SelectedRatio;
			settings.TileRatioMobile = comboBoxRatioMobile.SelectedRatio;

			settings.TileLayout = (NGPluginParagraphTilePictureAside.Layouts)comboBoxLayout.SelectedValue;
		}

		/// <summary>
		/// Only the three numeric text boxes are checked, in the order corners, padding, overlap.
		/// The first empty one shows its warning, gets focus and stops the check, so the user fixes
		/// one field at a time.
		/// </summary>
		private bool Validate()
		{
			if (textBoxRoundedCorners.Value == null)
			{
				MessageBox.Show((String)this.Resources["illegalRoundedCorners"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
				textBoxRoundedCorners.FocusEx();
				return false;
			}
			if (textBoxPadding.Value == null)
			{
				MessageBox.Show((String)this.Resources["illegalPadding"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
				textBoxPadding.FocusEx();
				return false;
			}
			if (textBoxOverlap.Value == null)
			{
				MessageBox.Show((String)this.Resources["illegalOverlap"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
				textBoxOverlap.FocusEx();
				return false;
			}

			return true;
		}

		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{

		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			// The dialog stays open when Accept fails; setting DialogResult to true closes it and
			// makes Show return true.
			if (Accept()) this.DialogResult = true;
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// Controls are filled here, after the window has loaded, rather than in the
			// constructor.
			WriteToControls();
		}

		private void CommandBindingCopy_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
		{
			// Copy takes the current control values, even unsaved ones, into a temporary Settings
			// and leaves the caller's object alone.
			if (Validate())
			{
				Settings settings = new Settings();

				WriteToSettings(settings);

				// The same format name is used by paste and by its CanExecute check, which
				// together form the clipboard contract.
				DataObject data = new DataObject("NGTileSettings",settings.ToString());
				Clipboard.SetDataObject(data);
			}
		}

		private void CommandBindingPaste_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
		{
			try
			{
				// Any failure while reading the clipboard or parsing its XML is caught, and the
				// controls keep their current values.
				var box = Clipboard.GetDataObject() as DataObject;
				if (box != null)
				{
					string data = box.GetData("NGTileSettings") as string;
					if (data != null)
					{
						Settings settings = new Settings();

						// The temporary instance is first filled from the controls, so elements
						// missing from the pasted XML keep what is on screen rather than reverting
						// to defaults. Only the controls change; the caller's settings are written
						// on OK.
						WriteToSettings(settings);
						settings.ParseString(data);
						ReadFromSettings(settings);
					}
				}
			}
			catch (Exception)
			{
				;
			}
		}

		/// <summary>
		/// Paste is enabled only when the clipboard holds the tile settings format; otherwise the
		/// event is left unhandled and CanExecute stays false.
		/// </summary>
		private void CommandBindingPaste_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
		{
			try
			{
				var box = Clipboard.GetDataObject() as DataObject;
				if (box != null)
				{
					if (box.GetDataPresent("NGTileSettings"))
					{
						e.Handled = true;
						e.CanExecute = true;
					}
				}
			}
			catch (Exception)
			{
				;
			}
		}

		private void CommandBindingHelp_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
		{
			// Opens help for this window through the plugin factory's help file helper.
			NGUI.ShowHelpForWindow(NGPluginParagraphFactoryTilePictureAside.HelpFileHelper, this);
		}
	}
}
