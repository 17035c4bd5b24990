using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginTeaserWowNS
{
	public partial class WindowEditConfig : Window
	{
		/// <summary>
		/// This is the caller's dictionary. It is changed in place, and only when OK is accepted.
		/// </summary>
		Dictionary<string, string> configuration;

		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}
		public static readonly DependencyProperty SessionProperty =
			DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditConfig), new UIPropertyMetadata(null));


		// Constants
		// The identifiers for all valid configuration values
		private const string IDColumns = "columns";
		private const string IDCrop = "crop";
		private const string IDCircle = "circle";
		private const string IDForeground = "foreground";
		private const string IDBackground = "background";
		private const string IDFade = "fade";

		// Constructor
		public WindowEditConfig(Dictionary<string, string> configuration, NGSession session)
		{
			this.configuration = configuration;
			Session = session;

			// DataContext is set before InitializeComponent so bindings that refer to Session find
			// it while the XAML loads.
			DataContext = this;
			InitializeComponent();
		}

		// Show a dialog that confirms all config changes and returns
		// true if this was OK, or false otherwise
		public static bool Show(Dictionary<string, string> configuration, NGSession session)
		{
			// Without an owner the dialog can only be centred on the screen.
			WindowEditConfig windowEditConfig = new WindowEditConfig(configuration, session);
			windowEditConfig.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			// ShowDialog returns a nullable bool, and only an explicit true counts as accepted.
			// Cancel or closing the window returns false.
			return windowEditConfig.ShowDialog() == true;
		}

		public static bool Show(Dictionary<string, string> configuration, NGSession session, Window owner)
		{
			WindowEditConfig windowEditConfig = new WindowEditConfig(configuration, session);
			windowEditConfig.Owner = owner;
			windowEditConfig.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			return windowEditConfig.ShowDialog() == true;
		}
		
		// This call is an alias for the above one
		public static bool Show(Dictionary<string, string> configuration, NGSession session, System.Windows.Controls.Control owner)
		{
			return Show(configuration, session, NGUI.GetParentWindow(owner));
		}

		// Accept may fail if a validation fails
		bool Accept()
		{
			// Nothing is written back unless validation passes, so a rejected dialog leaves the
			// configuration unchanged.
			if (!Validate()) return false;
			ReadFromControls();
			return true;
		}

		// Writes the config data to all controls
		private void WriteToControls()
		{
			// Columns
			int columns = 3; // Default value
			// A missing key keeps the default of 3.
			if (configuration.ContainsKey(IDColumns))
				int.TryParse(configuration[IDColumns], out columns);
			comboboxColumnCount.SelectedValue = columns;

			// Foreground
			if (configuration.ContainsKey(IDForeground))
				colorForeground.SelectedColor = NGColor.ConvertWebColorToRGB(configuration[IDForeground], Color.FromRgb(255, 255, 255));
			else
				colorForeground.SelectedColor = Color.FromRgb(255, 255, 255);

			// Background
			if (configuration.ContainsKey(IDBackground))
				colorBackground.SelectedColor = NGColor.ConvertWebColorToRGB(configuration[IDBackground], Color.FromRgb(85, 85, 85));
			else
				colorBackground.SelectedColor = Color.FromRgb(85, 85, 85);

			// Fade
			if (configuration.ContainsKey(IDFade))
				colorFade.SelectedColor = NGColor.ConvertWebColorToRGB(configuration[IDFade], Color.FromRgb(0, 0, 0));
			else
				colorFade.SelectedColor = Color.FromRgb(0, 0, 0);

			// Crop
			if (configuration.ContainsKey(IDCrop))
				cropSelector.SelectedRatio = NG.StringToEnum(configuration[IDCrop], NGPicture.CropSetting.CropRatios.Ratio1by1);
			else
				cropSelector.SelectedRatio = NGPicture.CropSetting.CropRatios.Ratio1by1;

			// Circle
			if (configuration.ContainsKey(IDCircle))
				checkBoxCircle.IsChecked = NG.StringToBool(configuration[IDCircle]);
			else
				checkBoxCircle.IsChecked = false;
		}

		// Writes default config data to all controls
		private void ResetToDefaults()
		{
			// These defaults must match the fallbacks in WriteToControls: 3 columns, white
			// foreground, grey (85,85,85) background, black fade, a 1:1 crop and no circle.
			comboboxColumnCount.SelectedValue = 3; // Magic number to reset to the default column number
			colorForeground.SelectedColor = Color.FromRgb(255, 255, 255);
			colorBackground.SelectedColor = Color.FromRgb(85, 85, 85);
			colorFade.SelectedColor = Color.FromRgb(0, 0, 0);
			cropSelector.SelectedRatio = NGPicture.CropSetting.CropRatios.Ratio1by1;
			checkBoxCircle.IsChecked = false;
		}

		// Writes new config data back to the shared dictionary
		private void ReadFromControls()
		{
			// All six keys are always written, so after OK the dictionary holds every setting even
			// if some were missing before.
			configuration[IDColumns] = NG.IntToString(comboboxColumnCount.SelectedValue);
			configuration[IDBackground] = NGColor.ConvertRGBToWebColor(colorBackground.SelectedColor);
			configuration[IDForeground] = NGColor.ConvertRGBToWebColor(colorForeground.SelectedColor);
			configuration[IDFade] = NGColor.ConvertRGBToWebColor(colorFade.SelectedColor);
			// An indeterminate checkbox (null) is stored as false.
			configuration[IDCircle] = NG.BoolToString(checkBoxCircle.IsChecked == true);
			configuration[IDCrop] = NG.EnumToString(cropSelector.SelectedRatio);
		}

		// Checks values from the UI for validity and returns true or false
		private bool Validate()
		{
			bool isOK = true;
			// No rule is checked yet, so Accept always succeeds.
			return isOK;
		}

		// Event Handlers
		// Reset the defaults and leaves the window open that the user can continue to change something
		private void buttonDefaults_Click(object sender, RoutedEventArgs e)
		{
			// Only the controls change here. The dictionary is updated only when OK is pressed.
			ResetToDefaults();
		}

		/// <summary>
		/// IsCancel on the button already closes the dialog with a false result, so no code is
		/// needed here.
		/// </summary>
		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			// Setting DialogResult closes the modal window, and Show then returns true.
			if (Accept()) DialogResult = true;
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// Controls are filled on Loaded, after the templates of the custom controls exist.
			WriteToControls();
		}

		private void CommandBindingHelp_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
		{
			NGUI.ShowHelpForWindow(NGPluginTeaserWow.HelpFileHelper, this);
		}

		// Checkbox Circle only allowed if ratio is 1:1
		private void cropSelector_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			// A circle needs a 1:1 ratio. For any other ratio the box is unchecked as well as
			// disabled, so a circle is not saved with that ratio.
			if (cropSelector.SelectedRatio == NGPicture.CropSetting.CropRatios.Ratio1by1)
			{
				checkBoxCircle.IsEnabled = true;
			}
			else
			{
				checkBoxCircle.IsEnabled = false;
				checkBoxCircle.IsChecked = false;
			}
		}
	}
}
