/*
 * Modal dialog that edits the calendar's display settings in place. Values go into the radio
 * buttons, selectors and check boxes on Loaded. They are written back to the same Settings object
 * only when OK is pressed, so closing without OK leaves them untouched. Show returns true only
 * after OK. SetOrientation keeps the background picture's crop ratio in step with the orientation
 * radio buttons, both when the values are loaded and whenever the user clicks one of them.
 */
using System.Windows;
using System.Windows.Controls;

using static NGPluginParagraphXmasCalendarNS.NGPluginParagraphXmasCalendar;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphXmasCalendarNS
{
	public partial class WindowEditSettings : Window
	{
    /// <summary>
    /// Settings here is the type nested in NGPluginParagraphXmasCalendar, reached through the using
    /// static directive. This window changes the instance it is passed directly.
    /// </summary>
    private Settings settings;
    public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditSettings), new UIPropertyMetadata(null));

		/// <summary>
		/// Session is set before InitializeComponent, so it already holds its value when the
		/// controls declared in XAML are built.
		/// </summary>
		public WindowEditSettings(Settings settings, NGSession session)
		{
			Session = session;
			this.settings = settings;
			InitializeComponent();
		}

		[System.ComponentModel.Category("Common Properties")]
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		public static bool Show(Settings settings, NGSession session)
		{
			WindowEditSettings window = new WindowEditSettings(settings, session);
			window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			bool? dialogResult = window.ShowDialog();
			// A null dialog result counts as false, the same as a cancel.
			return (dialogResult.HasValue && (dialogResult.Value == true)) ? true : false;
		}

		public static bool Show(Settings settings, NGSession session, Window owner)
		{
			WindowEditSettings window = new WindowEditSettings(settings, session);
			window.Owner = owner;
			window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			bool? dialogResult = window.ShowDialog();
			return (dialogResult.HasValue && (dialogResult.Value == true)) ? true : false;
		}

		public static bool Show(Settings settings, NGSession session, Control owner)
		{
			// Finds the window that contains the control and centres the dialog on it.
			return Show(settings, session, NGUI.GetParentWindow(owner));
		}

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

		private void WriteToControls()
		{
			// Each enum setting checks at most one radio button of its group; a value outside the
			// listed cases leaves the whole group unchecked.
			if (settings.Orientation == Orientations.Landscape)
				radioButtonLandscape.IsChecked = true;
			if (settings.Orientation == Orientations.Portrait)
				radioButtonPortrait.IsChecked = true;

			if (settings.ColorMode == ColorModes.Bright)
				radioButtonBright.IsChecked = true;
			if (settings.ColorMode == ColorModes.Dark)
				radioButtonDark.IsChecked = true;

			if (settings.DayPosition == DayPositions.TopLeft)
				radioButtonDayPositionTopLeft.IsChecked = true;
			if (settings.DayPosition == DayPositions.TopRight)
				radioButtonDayPositionTopRight.IsChecked = true;
			if (settings.DayPosition == DayPositions.BottomLeft)
				radioButtonDayPositionBottomLeft.IsChecked = true;
			if (settings.DayPosition == DayPositions.BottomRight)
				radioButtonDayPositionBottomRight.IsChecked = true;

			colorSelectorBackground.SelectedColor = settings.BackgroundColor;
			pictureSelectorBackground.PictureUID = settings.BackgroundPicture;
			checkBoxTestMode.IsChecked = settings.TestMode;
			checkBoxZoom.IsChecked = settings.Zoom;
			checkBoxEmphasizeXmasEve.IsChecked = settings.EmphasizeXmasEve;
			checkBoxSaveDays.IsChecked = settings.SaveDays;

			// Called last so the crop ratio matches the orientation just loaded, before the user
			// clicks anything.
			SetOrientation();
		}

		private void ReadFromControls()
		{
			// If no radio button of a group is checked, the matching setting keeps its previous
			// value. If more than one were checked, the later test would win.
			if (radioButtonLandscape.IsChecked.Value == true)
				settings.Orientation = Orientations.Landscape;
			if (radioButtonPortrait.IsChecked.Value == true)
				settings.Orientation = Orientations.Portrait;
			if (radioButtonBright.IsChecked.Value == true)
				settings.ColorMode = ColorModes.Bright;
			if (radioButtonDark.IsChecked.Value == true)
				settings.ColorMode = ColorModes.Dark;

			if (radioButtonDayPositionTopLeft.IsChecked.Value == true)
				settings.DayPosition = DayPositions.TopLeft;
			if (radioButtonDayPositionTopRight.IsChecked.Value == true)
				settings.DayPosition = DayPositions.TopRight;
			if (radioButtonDayPositionBottomLeft.IsChecked.Value == true)
				settings.DayPosition = DayPositions.BottomLeft;
			if (radioButtonDayPositionBottomRight.IsChecked.Value == true)
				settings.DayPosition = DayPositions.BottomRight;

			settings.BackgroundColor = colorSelectorBackground.SelectedColor;
			settings.BackgroundPicture = pictureSelectorBackground.PictureUID;
			// IsChecked is a nullable bool, and reading .Value relies on these check boxes holding
			// true or false, never null.
			settings.TestMode = checkBoxTestMode.IsChecked.Value;
			settings.Zoom = checkBoxZoom.IsChecked.Value;
			settings.EmphasizeXmasEve = checkBoxEmphasizeXmasEve.IsChecked.Value;
			settings.SaveDays = checkBoxSaveDays.IsChecked.Value;
		}

		private bool Validate()
		{
      // No combination of these settings is rejected, so Accept always goes on to
      // ReadFromControls.
      return true;
		}

		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{
		}

		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			if (Accept())
				DialogResult = true;
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			WriteToControls();
		}

    /// <summary>
    /// Runs on every click on an orientation radio button, so the crop ratio follows the user's
    /// choice at once, before OK is pressed.
    /// </summary>
    private void RadioButtonOrientation_Click(object sender, RoutedEventArgs e)
    {
      SetOrientation();
    }

    private void SetOrientation()
    {
      // Landscape crops the background picture to 3:2 and portrait to 2:3 (6 x 4 doors), matching
      // the calendar's shape.
      if (radioButtonLandscape.IsChecked.Value == true)
        pictureSelectorBackground.CropRatio = NGPicture.CropSetting.CropRatios.Ratio3by2;
      // If neither orientation is checked, the crop ratio keeps whatever value it had.
      if (radioButtonPortrait.IsChecked.Value == true)
        pictureSelectorBackground.CropRatio = NGPicture.CropSetting.CropRatios.Ratio2by3;
    }

		private void CommandBindingHelp_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
		{
			// Opens help for this window through the help file helper that the plugin factory
			// shares.
			NGUI.ShowHelpForWindow(NGPluginParagraphFactoryXmasCalendar.HelpFileHelper, this);
		}
  }
}
