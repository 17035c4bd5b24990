/*
 * A modal dialog that edits a Settings object passed in by the caller: sounds, win picture and
 * link, tile layout, tile spacing and background. A Show overload builds the window and runs
 * ShowDialog. On Loaded, WriteToControls copies the fields into the controls. Only an OK click
 * that passes Validate lets ReadFromControls write them back, so a cancelled dialog leaves the
 * object as it was. The background mode is not a field of its own; it is derived from BackPicture
 * and BackColorB and mapped in both directions. A lazily created MediaPlayer previews a selected
 * sound from the session's server through the Play command handlers.
 */
using NGPluginParagraphTwinsNS.Properties;
using ZalvaRo;
using ZalvaRo.UI;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace NGPluginParagraphTwinsNS;

/// <summary>
/// Interaction logic for WindowSettings.xaml
/// </summary>
public partial class WindowSettings : Window
{
	/// <summary>
	/// The default is null; the sound preview reads Session.ServerURL, so callers pass a session
	/// through the constructor.
	/// </summary>
	public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowSettings), new UIPropertyMetadata(null));

	[System.ComponentModel.Category("Common Properties")]
	public NGSession Session
	{
		get { return (NGSession)GetValue(SessionProperty); }
		set { SetValue(SessionProperty, value); }
	}

	// Singletons
	//
	private MediaPlayer mediaPlayer;   // Singleton instance of media player

	// Settings being edited
	//
	private Settings settings;

	// Settings structure
	//
	public class Settings
	{
		/// <summary>
		/// The three sound fields hold a key of the matching combo box dictionary; the key is also
		/// the file name stem that the preview plays.
		/// </summary>
		public string SoundMatch;
		public string SoundFlip;
		public string SoundWin;

		public string PictureWin;
		public string LinkWin;

		/// <summary>
		/// Together with BackColorB this encodes the background mode: a non-empty picture means
		/// picture mode, otherwise a non-Transparent BackColorB means fade, otherwise a solid
		/// color.
		/// </summary>
		public string BackPicture;
		public Color BackColorA;
		public Color BackColorB;

		public bool ShowMoves;
		public bool ShowTime;

		public int TilesGutter;
		public int TilesBorderRadius;

		public NGPluginParagraphTwins.TileLayouts TileLayout;
	}

	// Create
	//
	public WindowSettings(NGSession session, Settings settings)
	{
		// The settings object is kept by reference and changed in place, so the caller sees the
		// edits after Show returns true.
		Session = session;
		this.settings = settings;

		// The combo boxes and the Resources entries used below are only reachable after
		// InitializeComponent has run.
		InitializeComponent();

		// Fill dropdown boxes with data, from built-in resources
		//
		comboBoxSoundFlip.ItemsSource = new Dictionary<string, string> {
				{ "", (string)this.Resources["none"]},
				{ "doubleclick", (string)this.Resources["doubleclick"]},
				{ "hang", (string)this.Resources["hang"]},
				{ "snap", (string)this.Resources["snap"]},
				{ "subtile", (string)this.Resources["subtile"]},
				{ "sweep", (string)this.Resources["sweep"]},
				{ "wrench", (string)this.Resources["wrench"]},
				{ "zishy", (string)this.Resources["zishy"]},
				{ "click", (string)this.Resources["click"]},
				{ "woosh", (string)this.Resources["woosh"]},
				{ "scratch", (string)this.Resources["scratch"]}
			};

		// As in the flip list, the empty key stands for the "none" entry;
		// CommandBindingPlay_CanExecute disables preview for it.
		comboBoxSoundMatch.ItemsSource = new Dictionary<string, string> {
				{ "", (string)this.Resources["none"]},
				{ "tritone", (string)this.Resources["tritone"]},
				{ "bleep", (string)this.Resources["bleep"]},
				{ "amadeus", (string)this.Resources["amadeus"]},
				{ "bass", (string)this.Resources["bass"]},
				{ "belly", (string)this.Resources["belly"]},
				{ "dingdong", (string)this.Resources["dingdong"]},
				{ "brass", (string)this.Resources["brass"]},
				{ "eighties", (string)this.Resources["eighties"]},
				{ "epiano", (string)this.Resources["epiano"]},
				{ "percussion", (string)this.Resources["percussion"]},
			};

		// Win sounds follow the same key-to-display-text scheme as the other two lists.
		comboBoxSoundWin.ItemsSource = new Dictionary<string, string> {
				{ "", (string)this.Resources["none"]},
				{ "arpeggio", (string)this.Resources["arpeggio"]},
				{ "fanfare", (string)this.Resources["fanfare"]},
				{ "jazz", (string)this.Resources["jazz"]},
				{ "basta", (string)this.Resources["basta"]},
				{ "quantizer", (string)this.Resources["quantizer"]},
				{ "droplets", (string)this.Resources["droplets"]},
				{ "pluck", (string)this.Resources["pluck"]},
				{ "magic", (string)this.Resources["magic"]},
				{ "noir", (string)this.Resources["noir"]},
				{ "count", (string)this.Resources["count"]}
			};
	}

	// Show the dialog without an owner
	//
	public static bool Show(NGSession session, Settings settings)
	{
		// The window is centered on screen because no owner is given.
		var window = new WindowSettings(session, settings);
		window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

		// ShowDialog returns a nullable bool; closing or cancelling gives false or null, and both
		// map to false here.
		return window.ShowDialog() == true;
	}

	// Show the dialog with a window as owner
	//
	public static bool Show(NGSession session, Settings settings, Window owner)
	{
		var window = new WindowSettings(session, settings);
		window.Owner = owner;
		window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

		return window.ShowDialog() == true;
	}

	// Show the dialog with a UI control as owner
	//
	public static bool Show(NGSession session, Settings settings, Control owner)
	{
		// The window that contains the control becomes the owner, and the call is passed on to the
		// Window overload.
		return Show(session, settings, NGUI.GetParentWindow(owner));
	}


	// Accept data
	//
	private bool Accept()
	{
		// Validate runs first so that a rejected input never writes partial values into the
		// settings object.
		if (Validate() == true)
		{
			ReadFromControls();
			return true;
		}
		else
			return false;
	}

	// Write controls from data
	//
	private void WriteToControls()
	{
		comboBoxSoundFlip.SelectedValue = settings.SoundFlip;
		comboBoxSoundMatch.SelectedValue = settings.SoundMatch;
		comboBoxSoundWin.SelectedValue = settings.SoundWin;

		checkBoxMoves.IsChecked = settings.ShowMoves;
		checkBoxTime.IsChecked = settings.ShowTime;

		sliderGutter.Value = settings.TilesGutter;
		sliderBorderRadius.Value = settings.TilesBorderRadius;

		// The layout radio buttons are set one by one; a TileLayout value not listed here leaves
		// all of them as the XAML defines.
		if (settings.TileLayout == NGPluginParagraphTwins.TileLayouts.TileLayout2by3)
			radioButton2by3.IsChecked = true;

		if (settings.TileLayout == NGPluginParagraphTwins.TileLayouts.TileLayout3by2)
			radioButton3by2.IsChecked = true;

		if (settings.TileLayout == NGPluginParagraphTwins.TileLayouts.TileLayout4by3)
			radioButton4by3.IsChecked = true;

		if (settings.TileLayout == NGPluginParagraphTwins.TileLayouts.TileLayout3by4)
			radioButton3by4.IsChecked = true;

		if (settings.TileLayout == NGPluginParagraphTwins.TileLayouts.TileLayout4by4)
			radioButton4by4.IsChecked = true;

		if (settings.TileLayout == NGPluginParagraphTwins.TileLayouts.TileLayout6by4)
			radioButton6by4.IsChecked = true;

		// In picture mode, selector B gets a fixed start color, so switching to fade later shows
		// that color instead of Transparent.
		if (settings.BackPicture != "")
		{
			radioButtonPicture.IsChecked = true;

			pictureSelectorBack.PictureUID = settings.BackPicture;
			colorSelectorA.SelectedColor = settings.BackColorA;
			colorSelectorB.SelectedColor = Color.FromRgb(123, 153, 189);
		}

		else if (settings.BackColorB != Colors.Transparent)
		{
			radioButtonFade.IsChecked = true;

			pictureSelectorBack.PictureUID = "";
			colorSelectorA.SelectedColor = settings.BackColorA;
			colorSelectorB.SelectedColor = settings.BackColorB;
		}

		else
		{
			radioButtonColor.IsChecked = true;

			pictureSelectorBack.PictureUID = "";
			colorSelectorA.SelectedColor = settings.BackColorA;
			colorSelectorB.SelectedColor = Color.FromRgb(123, 153, 189);
		}

		// Setting IsChecked from code raises no Click event, so the visibility and crop ratio are
		// refreshed explicitly.
		UpdateBack();
		UpdateTileLayout();

		pictureSelectorWin.PictureUID = settings.PictureWin;
		// LinkWin is stored as a string; ReadFromControls turns the NGLink back into a string with
		// ToString.
		linkSelectorWin.SelectedLink = new NGLink(settings.LinkWin);
	}

	// Write controls into data
	//
	private void ReadFromControls()
	{
		// These casts rely on SelectedValue being the dictionary key written by WriteToControls.
		settings.SoundFlip = (string)comboBoxSoundFlip.SelectedValue;
		settings.SoundMatch = (string)comboBoxSoundMatch.SelectedValue;
		settings.SoundWin = (string)comboBoxSoundWin.SelectedValue;

		settings.ShowMoves = (bool)checkBoxMoves.IsChecked;
		settings.ShowTime = (bool)checkBoxTime.IsChecked;

		settings.TilesGutter = (int)sliderGutter.Value;
		settings.TilesBorderRadius = (int)sliderBorderRadius.Value;

		if ((bool)radioButton2by3.IsChecked)
			settings.TileLayout = NGPluginParagraphTwins.TileLayouts.TileLayout2by3;

		if ((bool)radioButton3by2.IsChecked)
			settings.TileLayout = NGPluginParagraphTwins.TileLayouts.TileLayout3by2;

		if ((bool)radioButton4by3.IsChecked)
			settings.TileLayout = NGPluginParagraphTwins.TileLayouts.TileLayout4by3;

		if ((bool)radioButton3by4.IsChecked)
			settings.TileLayout = NGPluginParagraphTwins.TileLayouts.TileLayout3by4;

		if ((bool)radioButton4by4.IsChecked)
			settings.TileLayout = NGPluginParagraphTwins.TileLayouts.TileLayout4by4;

		if ((bool)radioButton6by4.IsChecked)
			settings.TileLayout = NGPluginParagraphTwins.TileLayouts.TileLayout6by4;

		// Each mode writes all three background fields, so the encoding read by WriteToControls
		// holds again; for example, solid mode stores an empty picture and a Transparent
		// BackColorB.
		if ((bool)radioButtonPicture.IsChecked)
		{
			settings.BackPicture = pictureSelectorBack.PictureUID;
			settings.BackColorA = colorSelectorA.SelectedColor;
			settings.BackColorB = Colors.Transparent;
		}

		else if ((bool)radioButtonFade.IsChecked)
		{
			settings.BackPicture = "";
			settings.BackColorA = colorSelectorA.SelectedColor;
			settings.BackColorB = colorSelectorB.SelectedColor;
		}

		else
		{
			settings.BackPicture = "";
			settings.BackColorA = colorSelectorA.SelectedColor;
			settings.BackColorB = Colors.Transparent;
		}

		settings.PictureWin = pictureSelectorWin.PictureUID;
		settings.LinkWin = linkSelectorWin.SelectedLink.ToString();
	}

	// Validate data
	//
	private bool Validate()
	{
		// On failure, the tab that holds the offending control is selected before the warning, so
		// the user sees where to fix it.
		if ((bool)radioButtonPicture.IsChecked && (pictureSelectorBack.PictureUID == ""))
		{
			tabControlMain.SelectedItem = tabItemTile;
			MessageBox.Show((string)this.Resources["nopicture"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
			return false;
		}

		// A defined win link needs a win picture; with no link (LinkType Undefined), an empty
		// picture passes.
		if ((linkSelectorWin.SelectedLink.LinkType != NGLink.LinkTypes.Undefined) && (pictureSelectorWin.PictureUID == ""))
		{
			tabControlMain.SelectedItem = tabItemWin;
			MessageBox.Show((string)this.Resources["nopicturebutlink"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
			return false;
		}

		return true;
	}

	// Cancel
	//
	private void buttonCancel_Click(object sender, RoutedEventArgs e)
	{
	}

	// OK
	//
	private void buttonOK_Click(object sender, RoutedEventArgs e)
	{
		// Setting DialogResult closes the dialog and makes ShowDialog return true; when Accept
		// fails, the window stays open for correction.
		if (Accept() == true)
			DialogResult = true;
	}

	// After window is loaded
	//
	private void Window_Loaded(object sender, RoutedEventArgs e)
	{
		// Controls are filled on Loaded rather than in the constructor, after the window's content
		// is fully built.
		WriteToControls();
	}

	// Background options have changed
	//
	private void radioButtonBack_Click(object sender, RoutedEventArgs e)
	{
		// Shared by the three background radio buttons.
		UpdateBack();
	}

	// Update UI for background
	//
	private void UpdateBack()
	{
		// Color A is visible in every mode; B shows only for fade, and the picture selector shows
		// only for picture mode.
		if ((bool)radioButtonColor.IsChecked)
		{
			colorSelectorA.Visibility = Visibility.Visible;
			colorSelectorB.Visibility = Visibility.Collapsed;
			pictureSelectorBack.Visibility = Visibility.Collapsed;
		}

		if ((bool)radioButtonFade.IsChecked)
		{
			colorSelectorA.Visibility = Visibility.Visible;
			colorSelectorB.Visibility = Visibility.Visible;
			pictureSelectorBack.Visibility = Visibility.Collapsed;
		}

		if ((bool)radioButtonPicture.IsChecked)
		{
			colorSelectorA.Visibility = Visibility.Visible;
			colorSelectorB.Visibility = Visibility.Collapsed;
			pictureSelectorBack.Visibility = Visibility.Visible;
		}
	}

	// Help command
	//
	private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		NGUI.ShowHelpForWindow(NGPluginParagraphFactoryTwins.HelpFileHelper, this);
	}

	// Layout has changed
	//
	private void RadioButtonLayout_Click(object sender, RoutedEventArgs e)
	{
		// Keeps the win picture's crop ratio in step with the grid chosen by the user.
		UpdateTileLayout();
	}

	// Update tile aspect ratio
	//
	private void UpdateTileLayout()
	{
		// The crop ratio is the grid's width-to-height ratio reduced, for example 4 by 4 gives
		// 1:1, and 6 by 4 gives 6:4 = 3:2.
		if ((bool)radioButton2by3.IsChecked)
			pictureSelectorWin.CropRatio = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio2by3;

		if ((bool)radioButton3by2.IsChecked)
			pictureSelectorWin.CropRatio = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio3by2;

		if ((bool)radioButton4by3.IsChecked)
			pictureSelectorWin.CropRatio = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio4by3;

		if ((bool)radioButton3by4.IsChecked)
			pictureSelectorWin.CropRatio = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio3by4;

		if ((bool)radioButton4by4.IsChecked)
			pictureSelectorWin.CropRatio = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio1by1;

		if ((bool)radioButton6by4.IsChecked)
			pictureSelectorWin.CropRatio = ZalvaRo.NGPicture.CropSetting.CropRatios.Ratio3by2;
	}

	// Play sound
	//
	private void CommandBindingPlay_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		// The command parameter is the combo box whose selected sound is previewed.
		var combo = e.Parameter as ComboBox;
		if (combo != null)
		{
			// One player is created on first use and reused, so each new preview replaces the one
			// before.
			if (mediaPlayer == null)
				mediaPlayer = new MediaPlayer();

			try
			{
				// Stop comes first so a sound that is still playing does not overlap the new one.
				mediaPlayer.Stop();
				// The URL is the server URL joined with the plugin's sound folder and the key plus
				// ".mp3", for example key "snap" gives ".../snd/snap.mp3".
				mediaPlayer.Open(new Uri(NG.CombinePathsUnix(Session.ServerURL, "/classes/plugins/ngpluginparagraph/ngpluginparagraphtwins/snd/" + combo.SelectedValue + ".mp3")));
				mediaPlayer.Play();
			}
			catch
			{
				// empty
			}
		}
	}

	// Play sound: can execute?
	//
	private void CommandBindingPlay_CanExecute(object sender, CanExecuteRoutedEventArgs e)
	{
		// Only a ComboBox parameter is handled; for any other parameter, the event is left
		// unhandled.
		var combo = e.Parameter as ComboBox;
		if (combo != null)
		{
			// The "none" entry has the empty key, so the preview cannot run when no sound is
			// chosen.
			e.CanExecute = ((string)combo.SelectedValue != "");
			e.Handled = true;
		}
	}
}
