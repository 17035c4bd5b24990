/*
 * Runs a modal dialog that edits two sets of calendar settings at once: a caller-owned
 * CalendarSettingsLocal with the layout, start month, day count, picture mode and category filter,
 * and a CalendarSettings color set held by an NGSettingsController tied to the session. When the
 * window loads it queues a load of the color set, and both the success and the error callback fill
 * the controls. OK validates, writes the controls back into both objects and queues a save. The
 * save callbacks set DialogResult, which closes the window and decides what Show returns. Open and
 * Save import and export only the colors through files, and the window refuses to close while a
 * load or save is pending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphCalendarNS
{
	/// <summary>
	/// Interaction logic for WindowSettings.xaml
	/// </summary>
	public partial class WindowSettings : Window
	{
		/// <summary>
		/// The caller's object, changed in place by ReadFromControls before the save is queued, so
		/// its fields already hold the edited values by the time either save callback runs.
		/// </summary>
		private CalendarSettingsLocal settingsLocal;
		/// <summary>
		/// Owns the color set in Settings: loaded in Window_Loaded and saved in Accept. File import
		/// and export go through it too, but with separate CalendarSettings instances.
		/// </summary>
		private NGSettingsController<CalendarSettings> settingsController;

        /// <summary>
        /// Registered as a dependency property with a null default so it can take part in WPF
        /// binding.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowSettings), new UIPropertyMetadata(null));

        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        private NGObject.LoadStates loadState = NGObject.LoadStates.Normal;
        /// <summary>
        /// Any state other than Normal shows the load chrome and disables the main panel, so
        /// controls cannot be edited while a background load or save is running.
        /// </summary>
        private NGObject.LoadStates LoadState
        {
            get { return loadState; }
            set
            {
                if (loadState != value)
                {
                    loadState = value;
                    loadStateChrome.LoadState = loadState;
                    loadStateChrome.Visibility = loadState == NGObject.LoadStates.Normal ? Visibility.Collapsed : Visibility.Visible;
                    stackPanelMain.IsEnabled = loadState == NGObject.LoadStates.Normal;
                }
            }
        }

        /// <summary>
        /// Returns true only when ShowDialog yields true, which happens only after
        /// HandleSaveSuccess sets DialogResult; an error or a close by other means gives false.
        /// </summary>
        public static bool Show(NGSession session, CalendarSettingsLocal settings)
        {
            return new WindowSettings(session, settings) { WindowStartupLocation = WindowStartupLocation.CenterScreen }.ShowDialog() == true;
        }

        /// <summary>
        /// Same as above but owned by and centered over the given window.
        /// </summary>
        public static bool Show(NGSession session, CalendarSettingsLocal settings, Window owner)
        {
            return new WindowSettings(session, settings) { Owner = owner, WindowStartupLocation = WindowStartupLocation.CenterOwner }.ShowDialog() == true;
        }

        /// <summary>
        /// Resolves the window that contains the control and delegates to the owner overload.
        /// </summary>
        public static bool Show(NGSession session, CalendarSettingsLocal settings, Control owner)
        {
            return Show(session, settings, owner.GetParentWindow());
        }

        /// <summary>
        /// Only stores references here; the controls are filled later, from the load callbacks
        /// started in Window_Loaded.
        /// </summary>
        public WindowSettings(NGSession session, CalendarSettingsLocal settings)
        {
            this.Session = session;
            this.settingsLocal = settings;
            settingsController = new NGSettingsController<CalendarSettings>(session);

            InitializeComponent();
        }

        //---------------------------------------------------------------------------
        // COMMAND HANDLING

        private void SaveSettings()
        {
            // create save dialog and set properties
            var saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog.DefaultExt = (string)FindResource("extensionCalendarSettings");
            saveFileDialog.Filter = (string)FindResource("filterCalendarSettings");
            saveFileDialog.InitialDirectory = NGUserPaths.Instance["ngcalendar"];
            saveFileDialog.Title = (string)FindResource("saveCalendarSettings");
            saveFileDialog.FileName = (string)FindResource("filenameCalendarSettings");
            saveFileDialog.ValidateNames = true;

            // show dialog, re-read settings from controls and save to file
            if (saveFileDialog.ShowDialog(this.GetParentWindow()) == true)
            {
                // The chosen folder is remembered under "ngcalendar" before writing, so the next
                // open or save dialog starts there even if this save fails.
                NGUserPaths.Instance["ngcalendar"] = System.IO.Path.GetDirectoryName(saveFileDialog.FileName);
                try
                {
                    // Any exception from reading the controls or writing the file becomes a
                    // warning box, and the dialog stays open.
                    SaveSettings(saveFileDialog.FileName);
                }
                catch (Exception)
                {
                    MessageBox.Show((string)FindResource("errorSaveCalendarSettings"), (string)FindResource("saveCalendarSettings"), MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        private void SaveSettings(string fileName)
        {
            // Exports through a fresh object, so the controller's Settings is left untouched and
            // only the color values go to the file.
            CalendarSettings settings = new CalendarSettings();
            ReadSettingsFromControls(settings);
            // Saving and loading both pass the same "1.0" version string.
            settingsController.SaveToFile(fileName, settings, "1.0");
        }

        private void OpenSettings()
        {
            // create open dialog and set properties
            var openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.DefaultExt = (string)FindResource("extensionCalendarSettings");
            openFileDialog.Filter = (string)FindResource("filterCalendarSettings");
            openFileDialog.InitialDirectory = NGUserPaths.Instance["ngcalendar"];
            openFileDialog.Title = (string)FindResource("openCalendarSettings");
            openFileDialog.CheckFileExists = true;

            // show dialog and load settings from the selected file
            if (openFileDialog.ShowDialog(this.GetParentWindow()) == true)
            {
                // Remembers the folder exactly as SaveSettings does.
                NGUserPaths.Instance["ngcalendar"] = System.IO.Path.GetDirectoryName(openFileDialog.FileName);
                try
                {
                    OpenSettings(openFileDialog.FileName);
                }
                catch (Exception)
                {
                    // The error resource is a format string that receives the file name without
                    // its extension.
                    MessageBox.Show(String.Format((string)FindResource("errorOpenCalendarSettings"), System.IO.Path.GetFileNameWithoutExtension(openFileDialog.FileName)), (string)FindResource("openCalendarSettings"), MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        private void OpenSettings(string fileName)
        {
            CalendarSettings settings = new CalendarSettings();
            // Loads into a fresh object and only updates the controls, so the imported colors
            // reach the controller's Settings only when OK reads them back; Cancel discards them.
            settingsController.LoadFromFile(fileName, settings, "1.0");
            WriteSettingsToControls(settings);
        }

        //---------------------------------------------------------------------------
        // HELPER METHODS

        private void Accept()
        {
            // A failed check leaves the dialog open with nothing written back or saved.
            if (!Validate())
            {
                return;
            }

            // re-read settings from controls
            ReadFromControls();

            // save settings
            LoadState = NGObject.LoadStates.Saving;
            // LoadState is already Saving here, which disables the panel and blocks closing until
            // one of the callbacks resets it.
            settingsController.QueueSave(HandleSaveSuccess, HandleSaveError);
        }

        private void HandleSaveSuccess(NGObjectChange change)
        {
            // Must come before DialogResult: setting DialogResult closes the window, and
            // Window_Closing would cancel that close while the state is still Saving.
            LoadState = NGObject.LoadStates.Normal;
            DialogResult = true;
        }

        private void HandleSaveError(Exception ex)
        {
            // Reset first for the same reason as in HandleSaveSuccess; the error is reported, then
            // the dialog closes with false.
            LoadState = NGObject.LoadStates.Normal;
            NGUI.HandleException(ex);
            DialogResult = false;
        }

        private void WriteToControls()
        {
            // write calendar items
            List<int> calendarItems = new List<int>();
            // Column choices run from 1 to 3.
            for (int i = 1; i <= 3; i++)
            {
                calendarItems.Add(i);
            }
            comboBoxColumns.ItemsSource = calendarItems;
            // SelectedItem matches by integer value, so a stored column count outside 1 to 3
            // selects nothing.
            comboBoxColumns.SelectedItem = settingsLocal.Columns;
            calendarItems = new List<int>();
            // Row choices run from 1 to 12.
            for (int i = 1; i <= 12; i++)
            {
                calendarItems.Add(i);
            }
            comboBoxRows.ItemsSource = calendarItems;
            comboBoxRows.SelectedItem = settingsLocal.Rows;

            // After a load error this shows whatever values the controller's Settings already
            // holds.
            WriteSettingsToControls(settingsController.Settings);

            // write display options
            if (settingsLocal.Month == -1)
            {
                // A Month of -1 means follow the current month; the pickers are still prefilled
                // with today's month and year, so switching to a custom month starts from now.
                radioButtonCurrentMonth.IsChecked = true;
                comboBoxFirstMonth.Month = DateTime.Now.Month;
                comboBoxFirstYear.Year = DateTime.Now.Year;
            }
            else
            {
                radioButtonCustomMonth.IsChecked = true;
                comboBoxFirstMonth.Month = settingsLocal.Month;
                comboBoxFirstYear.Year = settingsLocal.Year;
            }

            // write display options
            if (settingsLocal.Days == -1)
            {
                // A Days of -1 means calendar view; the day box gets 14 as a default in case the
                // user switches to the list.
                radioButtonShowCalendar.IsChecked = true;
                textBoxDays.Value = 14;
            }
            else
            {
                radioButtonShowList.IsChecked = true;
                textBoxDays.Value = settingsLocal.Days;
            }

            if (settingsLocal.BigPictures)
            {
                // BigPictures picks between the two mutually exclusive picture radio buttons.
                radioButtonBigPictures.IsChecked = true;
            }
            else
            {
                radioButtonSidePictures.IsChecked = true;
            }
            checkBoxCompact.IsChecked = settingsLocal.Compact;

            // write categories
            checkBoxStandard.IsChecked = !settingsLocal.Categories.Contains("-");
            // Categories holds the codes of excluded categories ("-" for standard, then a to d),
            // so each box is checked when its code is absent; for example "ac" leaves Standard, B
            // and D checked.
            checkBoxA.IsChecked = !settingsLocal.Categories.Contains("a");
            checkBoxB.IsChecked = !settingsLocal.Categories.Contains("b");
            checkBoxC.IsChecked = !settingsLocal.Categories.Contains("c");
            checkBoxD.IsChecked = !settingsLocal.Categories.Contains("d");
        }

        /// <summary>
        /// Shared by the initial fill and by file import, so it touches only the color selectors.
        /// </summary>
        private void WriteSettingsToControls(CalendarSettings settings)
        {
            // write colors
            colorSelectorFontColorDay.SelectedColor = settings.FontColorDay;
            colorSelectorBackColorDay.SelectedColor = settings.BackColorDay;
            colorSelectorFontColorEvent.SelectedColor = settings.FontColorEvent;
            colorSelectorBackColorEvent.SelectedColor = settings.BackColorEvent;
            
            colorSelectorFontColorGreen.SelectedColor = settings.FontColorGreen;
            colorSelectorBackColorGreen.SelectedColor = settings.BackColorGreen;
            colorSelectorFontColorOrange.SelectedColor = settings.FontColorOrange;
            colorSelectorBackColorOrange.SelectedColor = settings.BackColorOrange;
            colorSelectorFontColorRed.SelectedColor = settings.FontColorRed;
            colorSelectorBackColorRed.SelectedColor = settings.BackColorRed;

            colorSelectorFontColorSelected.SelectedColor = settings.FontColorSelected;
            colorSelectorBackColorSelected.SelectedColor = settings.BackColorSelected;

            colorSelectorCalendarBorderColor.SelectedColor = settings.CalendarBorderColor;
            colorSelectorColorInactive.SelectedColor = settings.ColorInactive;
        }

        private void ReadFromControls()
        {
            // read calendar items
            settingsLocal.Columns = (int)comboBoxColumns.SelectedValue;
            // SelectedValue is boxed, so the cast relies on a row and a column being selected.
            settingsLocal.Rows = (int)comboBoxRows.SelectedValue;

            // Writes the colors into the controller's own Settings object, which the save queued
            // in Accept persists.
            ReadSettingsFromControls(settingsController.Settings);

            // read display options
            if (radioButtonCurrentMonth.IsChecked == true)
            {
                // Year and Month are both set to -1 so they round-trip through the Month check in
                // WriteToControls.
                settingsLocal.Year = -1;
                settingsLocal.Month = -1;
            }
            else
            {
                settingsLocal.Year = comboBoxFirstYear.Year;
                settingsLocal.Month = comboBoxFirstMonth.Month;
            }

            // read display options
            if (radioButtonShowCalendar.IsChecked == true)
            {
                // Stores -1 to mark calendar view, matching the check in WriteToControls.
                settingsLocal.Days = -1;
            }
            else
            {
                // Validate has already rejected an empty day box in list mode, so the cast has a
                // value to work with.
                settingsLocal.Days = (int)textBoxDays.Value;
            }
            // IsChecked is a nullable bool; comparing with true maps null to false.
            settingsLocal.BigPictures = radioButtonBigPictures.IsChecked == true;
            settingsLocal.Compact = checkBoxCompact.IsChecked == true;

            // read categories
            StringBuilder catString = new StringBuilder();
            // Reverses the category mapping in WriteToControls: each box that is explicitly false
            // appends its code in the fixed order "-abcd", so unchecking Standard and C gives
            // "-c". A box with a null state is not excluded.
            if (checkBoxStandard.IsChecked == false)
            {
                catString.Append("-");
            }
            if (checkBoxA.IsChecked == false)
            {
                catString.Append("a");
            }
            if (checkBoxB.IsChecked == false)
            {
                catString.Append("b");
            }
            if (checkBoxC.IsChecked == false)
            {
                catString.Append("c");
            }
            if (checkBoxD.IsChecked == false)
            {
                catString.Append("d");
            }

            // An empty string means every category is shown.
            settingsLocal.Categories = catString.ToString();
        }

        /// <summary>
        /// Mirrors WriteSettingsToControls field for field; the different order has no effect
        /// because each assignment is independent.
        /// </summary>
        private void ReadSettingsFromControls(CalendarSettings settings)
        {
            // read colors
            settings.FontColorDay = colorSelectorFontColorDay.SelectedColor;
            settings.BackColorDay = colorSelectorBackColorDay.SelectedColor;
            settings.FontColorEvent = colorSelectorFontColorEvent.SelectedColor;
            settings.BackColorEvent = colorSelectorBackColorEvent.SelectedColor;

            settings.FontColorGreen = colorSelectorFontColorGreen.SelectedColor;
            settings.BackColorGreen = colorSelectorBackColorGreen.SelectedColor;
            settings.FontColorOrange = colorSelectorFontColorOrange.SelectedColor;
            settings.BackColorOrange = colorSelectorBackColorOrange.SelectedColor;
            settings.FontColorRed = colorSelectorFontColorRed.SelectedColor;
            settings.BackColorRed = colorSelectorBackColorRed.SelectedColor;

            settings.CalendarBorderColor = colorSelectorCalendarBorderColor.SelectedColor;
            settings.ColorInactive = colorSelectorColorInactive.SelectedColor;

            settings.FontColorSelected = colorSelectorFontColorSelected.SelectedColor;
            settings.BackColorSelected = colorSelectorBackColorSelected.SelectedColor;
        }

        /// <summary>
        /// Checks the day count only when the list view is selected, since calendar view ignores
        /// it.
        /// </summary>
        bool Validate()
        {
            if (radioButtonShowList.IsChecked == true)
            {
                if (textBoxDays.Value == null)
                {
                    // Looks the message up in this window's own Resources dictionary, unlike the
                    // FindResource calls elsewhere.
                    MessageBox.Show((string)Resources["invalidDays"], this.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }

            return true;
        }

        //---------------------------------------------------------------------------
        // CLICK EVENT HANDLERS

        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            SaveSettings();
        }

        private void buttonOpen_Click(object sender, RoutedEventArgs e)
        {
            OpenSettings();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            Accept();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The Loading state disables editing and blocks closing until a load callback resets
            // it.
            LoadState = NGObject.LoadStates.Loading;
            settingsController.QueueLoad(HandleLoadSuccess, HandleLoadError);
        }

        /// <summary>
        /// The argument is not read; WriteToControls takes the colors from the controller's
        /// Settings.
        /// </summary>
        public void HandleLoadSuccess(CalendarSettings loadedSettings)
        {
            LoadState = NGObject.LoadStates.Normal;
            WriteToControls();
        }

        public void HandleLoadError(Exception ex)
        {
            // The controls are still filled, so after the error is reported the dialog remains
            // usable with the current values.
            LoadState = NGObject.LoadStates.Normal;
            NGUI.HandleException(ex);
            WriteToControls();
        }

        private void buttonLang_Click(object sender, RoutedEventArgs e)
        {
            // Opens the language editor on the calendar's language file, owned by this window.
            WindowEditLanguageResourceDictionaries.Show(Session, "classes/plugins/ngpluginparagraph/ngpluginparagraphcalendar/language/langcalendar.xml", this);
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(NGPluginParagraphFactoryCalendar.HelpFileHelper, this);
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Refuses every close while a load or save is pending, including a close triggered by
            // setting DialogResult.
            if (LoadState != NGObject.LoadStates.Normal)
            {
                e.Cancel = true;
            }
        }

        private void comboBoxColumns_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The warning is shown for any column count other than 1; Hidden keeps its layout
            // space so the dialog does not resize.
            stackPanelWarning.Visibility = (int)comboBoxColumns.SelectedValue == 1 ? Visibility.Hidden : Visibility.Visible;
        }
    }
}
