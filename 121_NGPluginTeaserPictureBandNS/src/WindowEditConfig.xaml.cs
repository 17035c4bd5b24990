using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ZalvaRo.UI;
using ZalvaRo;

namespace NGPluginTeaserPictureBandNS
{
	/// <summary>
	/// Interaction logic for WindowEditConfig.xaml
	/// </summary>
	public partial class WindowEditConfig : Window
	{
		/// <summary>
		/// Die Konfiguration für das Plugin.
		/// </summary>
		Dictionary<string, string> configuration;

		/// <summary>
		/// This is a dependency property so that XAML bindings against the window's DataContext can
		/// reach the session.
		/// </summary>
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}
		public static readonly DependencyProperty SessionProperty =
			DependencyProperty.Register("Session", typeof(NGSession),
			typeof(WindowEditConfig),
			new UIPropertyMetadata(null));

		/// <summary>
		/// Bezeichner für die Spaltenzahl.
		/// </summary>
		const string IDColumns = "columns";

		/// <summary>
		/// Bezeichner für das Bildformat.
		/// </summary>
		const string IDCropRatio = "cropratio";

		/// <summary>
		/// Bezeichner für die Farbe der Umrandung um die gesamte Vorschau.
		/// </summary>
		const string IDColorBorder = "colorborder";
		/// <summary>
		/// Bezeichner für die Farbe der Buttons für die einzelnen Vorschaubilder.
		/// </summary>
		const string IDColorButtons = "colorbuttons";
		/// <summary>
		/// Bezeichner für die Farbe der Buttons für die einzelnen Vorschaubilder beim Mouseover.
		/// </summary>
		const string IDColorButtonsHover = "colorbuttonshover";
		/// <summary>
		/// Bezeichner für die Hintergrundfarbe der Bildunterschriften.
		/// </summary>
		const string IDColorBackgroundCaption = "colorbackgroundcaption";
		/// <summary>
		/// Bezeichner für die Hintergrundfarbe der Bildunterschriften beim Mouseover.
		/// </summary>
		const string IDColorBackgroundCaptionHover = "colorbackgroundcaptionhover";
		/// <summary>
		/// Bezeichner für die Textfarbe der Bildunterschriften.
		/// </summary>
		const string IDColorTextCaption = "colortextcaption";
		/// <summary>
		/// Bezeichner für die Farbe der Vorschau-Pfeile.
		/// </summary>
		const string IDDarkArrows = "darkarrows";

		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="configuration">Konfiguration</param>
		/// <param name="session">Session</param>
		public WindowEditConfig(Dictionary<string, string> configuration, NGSession session)
		{
			// The caller's dictionary is kept by reference. ReadFromControls writes straight into
			// it, so accepted changes are visible to the caller without a copy.
			this.configuration = configuration;
			this.Session = session;

			// The DataContext must be set before InitializeComponent so that bindings created
			// while the XAML loads already resolve against this window.
			this.DataContext = this;

			this.InitializeComponent();
		}

		/// <summary>
		/// Zeigt das Fenster, modal.
		/// </summary>
		/// <param name="configuration">Konfiguration</param>
		/// <param name="session">Session</param>
		/// <returns>true, wenn die Konfiguration akzeptiert wurde.</returns>
		static public bool Show(Dictionary<string, string> configuration, NGSession session)
		{
			// Without an owner the dialog centres on the screen. The overloads below centre it on
			// the owner instead.
			WindowEditConfig window = new WindowEditConfig(configuration, session);
			window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

			return window.ShowDialog() == true;
		}

		/// <summary>
		/// Zeigt das Fenster, modal.
		/// Setzt einen Owner.
		/// </summary>
		/// <param name="configuration">Konfiguration.</param>
		/// <param name="owner">Besitzer dieses Fensters.</param>
		/// <param name="session">Session</param>
		/// <returns>true, wenn die Konfiguration akzeptiert wurde.</returns>
		static public bool Show(Dictionary<string, string> configuration, NGSession session, Window owner)
		{
			WindowEditConfig window = new WindowEditConfig(configuration, session);
			window.Owner = owner;
			window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

			return window.ShowDialog() == true;
		}

		/// <summary>
		/// Zeigt das Fenster, modal.
		/// Setzt einen Owner.
		/// </summary>
		/// <param name="configuration">Konfiguration.</param>
		/// <param name="owner">Besitzer dieses Fensters.</param>
		/// <param name="session">Session</param>
		/// <returns>true, wenn die Konfiguration akzeptiert wurde.</returns>
		static public bool Show(Dictionary<string, string> configuration, NGSession session, Control owner)
		{
			// The control's parent window becomes the owner, so modality and centring apply to the
			// window that contains the control.
			return Show(configuration, session, NGUI.GetParentWindow(owner));
		}

		/// <summary>
		/// Versucht, die Eingaben zu akzeptieren.
		/// </summary>
		/// <returns>Konfiguration akzeptiert.</returns>
		private bool Accept()
		{
			// Nothing is written to the configuration unless validation passes, so a rejected
			// dialog leaves the stored values untouched.
			if(this.Validate())
			{
				this.ReadFromControls();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Schreibt die Konfiguration in die Controls dieses Fensters.
		/// </summary>
		private void WriteToControls()
		{
			// The picture count defaults to 3 when the key is absent, matching ResetToDefaults.
			int numberColumns = 3;
			if(configuration.ContainsKey(IDColumns))
			{
				int.TryParse(configuration[IDColumns], out numberColumns);
			}
			comboboxPictureCount.SelectedValue = numberColumns;

			if(configuration.ContainsKey(IDCropRatio))
			{
				// An unknown or unparseable stored ratio falls back to 16:9.
				comboboxCropRatio.SelectedRatio = NG.StringToEnum<NGPicture.CropSetting.CropRatios>(configuration[IDCropRatio], NGPicture.CropSetting.CropRatios.Ratio16by9);
			}
			else
			{
				comboboxCropRatio.SelectedRatio = NGPicture.CropSetting.CropRatios.Ratio16by9;
			}

			if(configuration.ContainsKey(IDColorBorder))
			{
				// The second argument is the colour used when the stored web colour can't be
				// converted. An absent key instead takes the value in the else branch.
				colorSelectorBorder.SelectedColor = NGColor.ConvertWebColorToRGB(configuration[IDColorBorder], Color.FromRgb(0xE0, 0xE0, 0xE0));
			}
			else
			{
				colorSelectorBorder.SelectedColor = Colors.Black;
			}

			if(configuration.ContainsKey(IDColorButtons))
			{
				colorSelectorButtons.SelectedColor = NGColor.ConvertWebColorToRGB(configuration[IDColorButtons], Color.FromRgb(0xE0, 0xE0, 0xE0));
			}
			else
			{
				colorSelectorButtons.SelectedColor = Colors.Black;
			}

			if(configuration.ContainsKey(IDColorButtonsHover))
			{
				colorSelectorButtonsHover.SelectedColor = NGColor.ConvertWebColorToRGB(configuration[IDColorButtonsHover], Color.FromRgb(0xD8, 0xD8, 0xD8));
			}
			else
			{
				colorSelectorButtonsHover.SelectedColor = Colors.Gray;
			}

			if(configuration.ContainsKey(IDColorBackgroundCaption))
			{
				colorSelectorBackgroundCaption.SelectedColor = NGColor.ConvertWebColorToRGB(configuration[IDColorBackgroundCaption], Color.FromRgb(0xF8, 0xF8, 0xF8));
			}
			else
			{
				colorSelectorBackgroundCaption.SelectedColor = Colors.Black;
			}

			if(configuration.ContainsKey(IDColorBackgroundCaptionHover))
			{
				colorSelectorBackgroundCaptionHover.SelectedColor = NGColor.ConvertWebColorToRGB(configuration[IDColorBackgroundCaptionHover], Color.FromRgb(0xF0, 0xF0, 0xF0));
			}
			else
			{
				colorSelectorBackgroundCaptionHover.SelectedColor = Colors.Black;
			}

			if(configuration.ContainsKey(IDColorTextCaption))
			{
				colorSelectorTextCaption.SelectedColor = NGColor.ConvertWebColorToRGB(configuration[IDColorTextCaption], Color.FromRgb(0x44, 0x44, 0x44));
			}
			else
			{
				colorSelectorTextCaption.SelectedColor = Colors.White;
			}

			// Arrows are stored as a single flag: true means black, anything else or a missing key
			// means white. Exactly one radio button is always checked afterwards.
			if(configuration.ContainsKey(IDDarkArrows))
			{
				if(NG.StringToBool(configuration["darkarrows"]))
				{
					this.radioButtonColorArrowBlack.IsChecked = true;
				}
				else
				{
					this.radioButtonColorArrowWhite.IsChecked = true;
				}
			}
			else
			{
				this.radioButtonColorArrowWhite.IsChecked = true;
			}
		}

		/// <summary>
		/// Setzt die Werte der Controls auf ihre Defaults zurück.
		/// </summary>
		private void ResetToDefaults()
		{
			// These values are what a fresh teaser gets after "Standard". They only change the
			// controls. The configuration changes only when OK is pressed.
			this.comboboxPictureCount.SelectedValue = 3;
			this.comboboxCropRatio.SelectedRatio = NGPicture.CropSetting.CropRatios.Ratio16by9;

			this.colorSelectorBorder.SelectedColor = Color.FromRgb(0xE0, 0xE0, 0xE0);
			this.colorSelectorButtons.SelectedColor = Color.FromRgb(0xE0, 0xE0, 0xE0);
			this.colorSelectorButtonsHover.SelectedColor = Color.FromRgb(0xD8, 0xD8, 0xD8);
			this.colorSelectorBackgroundCaption.SelectedColor = Color.FromRgb(0xF8, 0xF8, 0xF8);
			this.colorSelectorTextCaption.SelectedColor = Color.FromRgb(0x44, 0x44, 0x44);
			this.colorSelectorBackgroundCaptionHover.SelectedColor = Color.FromRgb(0xF0, 0xF0, 0xF0);

			this.radioButtonColorArrowWhite.IsChecked = true;
		}

		/// <summary>
		/// Liest aus den Control-Inhalten in das Dictionary.
		/// </summary>
		private void ReadFromControls()
		{
			// Every key is written on accept, even if unchanged, so after OK the dictionary holds
			// a complete set of settings.
			configuration[IDColumns] = NG.IntToString(this.comboboxPictureCount.SelectedValue);


			configuration[IDCropRatio] = NG.EnumToString(this.comboboxCropRatio.SelectedRatio);

			configuration[IDColorBorder] = NGColor.ConvertRGBToWebColor(this.colorSelectorBorder.SelectedColor);
			configuration[IDColorButtons] = NGColor.ConvertRGBToWebColor(this.colorSelectorButtons.SelectedColor);
			configuration[IDColorButtonsHover] = NGColor.ConvertRGBToWebColor(this.colorSelectorButtonsHover.SelectedColor);
			configuration[IDColorBackgroundCaption] = NGColor.ConvertRGBToWebColor(this.colorSelectorBackgroundCaption.SelectedColor);
			configuration[IDColorBackgroundCaptionHover] = NGColor.ConvertRGBToWebColor(this.colorSelectorBackgroundCaptionHover.SelectedColor);
			configuration[IDColorTextCaption] = NGColor.ConvertRGBToWebColor(this.colorSelectorTextCaption.SelectedColor);
			// Only an explicitly checked black button counts as dark. A null IsChecked is treated
			// as white.
			configuration[IDDarkArrows] = NG.BoolToString(this.radioButtonColorArrowBlack.IsChecked == true);
		}

		/// <summary>
		/// Prüft, ob die Konfiguration gültig ist.
		/// </summary>
		/// <returns>true, wenn akzeptiert wurde</returns>
		private bool Validate()
		{
			return true;
		}

		/// <summary>
		/// Auf ein Button-Click auf Defaults reagieren
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">Argumente</param>
		private void buttonDefaults_Click(object sender, RoutedEventArgs e)
		{
			this.ResetToDefaults();
		}

		/// <summary>
		/// Auf ein Button-Click auf Cancel reagieren
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">Argumente</param>
		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{
		}

		/// <summary>
		/// Auf ein Button-Click auf OK reagieren
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">Argumente</param>
		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			// DialogResult is set only on success. Setting it closes the dialog and makes
			// ShowDialog return true. If validation fails, the window stays open.
			if(Accept())
			{
				this.DialogResult = true;
			}
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// The controls are filled on Loaded rather than in the constructor, because the named
			// controls and their item lists must exist first.
			this.WriteToControls();
		}

		/// <summary>
		/// Auf einen Click auf den Hilfebutton reagieren.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Argumente.</param>
		private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// F1 or the Help command opens the .chm that sits beside the plugin assembly.
			NGUI.ShowHelpForWindow(NGPluginTeaserPictureBand.HelpFileHelper, this);
		}
	}
}
