using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphCalendarNS {
	/// <summary>
	/// Interaction logic for WindowEditEvent.xaml
	/// </summary>
	public partial class WindowEditEvent : Window {
		/// <summary>
		/// Edited in place, but only after Validate succeeds. Cancelling leaves it unchanged.
		/// </summary>
		private CalendarEvent calendarEvent;

		#region Properties

		/// <summary>
		/// Registers the Session dependency property
		/// </summary>
		public static readonly DependencyProperty SessionProperty =
			DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditEvent), new UIPropertyMetadata(null));

		/// <summary>
		/// Session used for database connectivity in this window
		/// </summary>
		[Category("Common Properties")]
		public NGSession Session {
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		#endregion

		#region Construction

		/// <summary>
		/// Starts the form which displays and edits calendar events
		/// </summary>
		/// <param name="session">Session to be used for database activities</param>
		/// <param name="calendarEvent">Calendar event to be displayed and edited by this form</param>
		public WindowEditEvent(NGSession session, CalendarEvent calendarEvent) {
			Session = session;
			// Bindings in this window resolve against the window itself, for example Session.
			DataContext = this;
			this.calendarEvent = calendarEvent;
			InitializeComponent();
			// The colour combo only offers these four values. An event with another ColorCode
			// shows no selection.
			comboBoxColorCode.ItemsSource = new List<ColorCodes> { ColorCodes.Neutral, ColorCodes.Red, ColorCodes.Orange, ColorCodes.Green };
		}

		#endregion

		#region Dialog starter

		/// <summary>
		/// Displays this dialog as a center screen dialog
		/// </summary>
		/// <param name="session">Session to be used for database activities</param>
		/// <param name="calendarEvent">Calendar event to be displayed and edited by this form</param>
		/// <returns>True, if the dialoge was closed with the OK button</returns>
		public static bool Show(NGSession session, CalendarEvent calendarEvent) {
			WindowEditEvent windowEditEvent = new WindowEditEvent(session, calendarEvent) {
				WindowStartupLocation = WindowStartupLocation.CenterScreen
			};

			// ShowDialog returns a nullable bool, so null counts as false.
			return windowEditEvent.ShowDialog() == true;
		}

		/// <summary>
		/// Displays this dialog as a center owner dialog
		/// </summary>
		/// <param name="session">Session to be used for database activities</param>
		/// <param name="calendarEvent">Calendar event to be displayed and edited by this form</param>
		/// <param name="owner">Window which should be the owner for the displayed form</param>
		/// <returns>True, if the dialoge was closed with the OK button</returns>
		public static bool Show(NGSession session, CalendarEvent calendarEvent, Window owner) {
			WindowEditEvent windowEditEvent = new WindowEditEvent(session, calendarEvent) {
				Owner = owner,
				WindowStartupLocation = WindowStartupLocation.CenterOwner
			};
			return windowEditEvent.ShowDialog() == true;
		}

		/// <summary>
		/// Displays this dialog as a center owner dialog
		/// </summary>
		/// <param name="session">Session to be used for database activities</param>
		/// <param name="calendarEvent">Calendar event to be displayed and edited by this form</param>
		/// <param name="owner">Control which should be the owner for the displayed form</param>
		/// <returns>True, if the dialoge was closed with the OK button</returns>
		public static bool Show(NGSession session, CalendarEvent calendarEvent, Control owner) {
			// Uses the window that hosts the control as the owner.
			return Show(session, calendarEvent, NGUI.GetParentWindow(owner));
		}

		#endregion

		#region Data Access

		/// <summary>
		/// Checks, if the input is valid and fetches the values from the controls to the object
		/// </summary>
		/// <returns>True if all input is valid</returns>
		private bool Accept() {
			// check input

			if (Validate()) {
                // fetch input
				ReadFromControls();

                // done
                return true;
			} else {
				return false;
			}
		}

		/// <summary>
		/// Fills the controls with the values from the event object.
		/// This method is used on loading the control.
		/// </summary>
		private void WriteToControls() {
			// Kategorien
			comboBoxCategory.Items.Add("-");
			// The category is matched by string equality. A stored category missing from this list
			// shows no selection.
			comboBoxCategory.Items.Add("a");
			comboBoxCategory.Items.Add("b");
			comboBoxCategory.Items.Add("c");
			comboBoxCategory.Items.Add("d");

			// basic settings
			textBoxCaption.Text = calendarEvent.Caption;
			comboBoxColorCode.SelectedItem = calendarEvent.ColorCode;
			comboBoxCategory.SelectedItem = calendarEvent.Category;

			// type specific settings
			switch (calendarEvent.EventType) {
				case CalendarEventTypes.Single:
					datePickerEvent.Value = calendarEvent.StartDate;
					datePickerStart.Value = calendarEvent.StartDate;
					// The other tabs get defaults derived from the single date, so switching type
					// starts from it. For example, the repeat range ends 14 days after the start.
					datePickerEnd.Value = calendarEvent.StartDate.AddDays(14);
					tabControlType.SelectedItem = headerSingle;

					radioButtonOffsetOne.IsChecked = true;
					textBoxOffset.Value = 7;

					textBoxMultiple.Text = calendarEvent.StartDate.ToShortDateString();
					tabControlType.SelectedItem = headerSingle;
					break;
				case CalendarEventTypes.Repeat:
					datePickerEvent.Value = calendarEvent.StartDate;
					datePickerStart.Value = calendarEvent.StartDate;
					datePickerEnd.Value = calendarEvent.EndDate;
					tabControlType.SelectedItem = headerMultiple;

					// An offset of 1 means weekly. The box then gets 7 as a default in case the
					// editor switches to every n-th day.
					if (calendarEvent.Offset == 1) {
						radioButtonOffsetOne.IsChecked = true;
						textBoxOffset.Value = 7;
					} else {
						radioButtonOffsetMultiple.IsChecked = true;
						textBoxOffset.Value = calendarEvent.Offset;
					}
					// The last SelectedItem assignment decides which tab is shown, so this one
					// overrides the earlier headerMultiple.
					tabControlType.SelectedItem = headerRepeat;
					break;
				case CalendarEventTypes.Multiple:
					// A list of dates has no single start, so the other tabs start from today.
					datePickerEvent.Value = DateTime.Now;
					datePickerStart.Value = DateTime.Now;
					datePickerEnd.Value = DateTime.Now.AddDays(14);
					tabControlType.SelectedItem = headerSingle;

					radioButtonOffsetOne.IsChecked = true;
					textBoxOffset.Value = 7;

					// Joined with ", " in the current culture's short date format, so
					// GetMultipleDates can split and parse it again. This only works while that
					// format contains no space, comma or semicolon.
					System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
					foreach (DateTime dt in calendarEvent.Dates) {
						if (stringBuilder.Length != 0) {
							stringBuilder.Append(", ");
						}
						stringBuilder.Append(dt.ToShortDateString());
					}
					textBoxMultiple.Text = stringBuilder.ToString();
					tabControlType.SelectedItem = headerMultiple;
					break;
			}

			// WeekDays is indexed by DayOfWeek values, Sunday = 0 to Saturday = 6. It is loaded
			// and saved for every event type.
			toggleButtonSunday.IsChecked = calendarEvent.WeekDays.Get((int)DayOfWeek.Sunday);
			toggleButtonMonday.IsChecked = calendarEvent.WeekDays.Get((int)DayOfWeek.Monday);
			toggleButtonTuesday.IsChecked = calendarEvent.WeekDays.Get((int)DayOfWeek.Tuesday);
			toggleButtonWednesDay.IsChecked = calendarEvent.WeekDays.Get((int)DayOfWeek.Wednesday);
			toggleButtonThursday.IsChecked = calendarEvent.WeekDays.Get((int)DayOfWeek.Thursday);
			toggleButtonFriday.IsChecked = calendarEvent.WeekDays.Get((int)DayOfWeek.Friday);
			toggleButtonSaturday.IsChecked = calendarEvent.WeekDays.Get((int)DayOfWeek.Saturday);

			// common settings
			htmlEditorSummary.HTML = calendarEvent.Summary;
			linkSelector.SelectedLink = new NGLink(calendarEvent.Link);
			pictureSelector.PictureUID = calendarEvent.PictureUID;

			textBoxTimeFrom.Value = calendarEvent.TimeFrom;
			textBoxTimeTo.Value = calendarEvent.TimeTo;
		}

		/// <summary>
		/// Transfers the data from the controls to the administered objects
		/// </summary>
		private void ReadFromControls() {
			calendarEvent.Caption = textBoxCaption.Text;
			// Without a selected colour code the event keeps its current one.
			calendarEvent.ColorCode = comboBoxColorCode.SelectedItem is ColorCodes colorCode ? colorCode : calendarEvent.ColorCode;
			calendarEvent.Summary = htmlEditorSummary.HTML;
			calendarEvent.Link = linkSelector.SelectedLink.ToString();
			calendarEvent.PictureUID = pictureSelector.PictureUID;
			calendarEvent.Category = (string)comboBoxCategory.SelectedItem;

			// type specific settings
			if (tabControlType.SelectedItem == headerSingle) {
				calendarEvent.EventType = CalendarEventTypes.Single;
				calendarEvent.StartDate = datePickerEvent.Value;
			}

			if (tabControlType.SelectedItem == headerRepeat) {
				calendarEvent.EventType = CalendarEventTypes.Repeat;
				calendarEvent.StartDate = datePickerStart.Value;
				calendarEvent.EndDate = datePickerEnd.Value;

				// An empty box is stored like "Every week", as 1. WriteToControls maps this value
				// back to radioButtonOffsetOne.
				if (radioButtonOffsetOne.IsChecked == true || textBoxOffset.Value == null) {
					calendarEvent.Offset = 1;
				} else {
					calendarEvent.Offset = textBoxOffset.Value.Value;
				}
			}

			if (tabControlType.SelectedItem == headerMultiple) {
				calendarEvent.EventType = CalendarEventTypes.Multiple;
				calendarEvent.Dates = GetMultipleDates();
			}

			calendarEvent.WeekDays.Set((int)DayOfWeek.Sunday, toggleButtonSunday.IsChecked == true);
			calendarEvent.WeekDays.Set((int)DayOfWeek.Monday, toggleButtonMonday.IsChecked == true);
			calendarEvent.WeekDays.Set((int)DayOfWeek.Tuesday, toggleButtonTuesday.IsChecked == true);
			calendarEvent.WeekDays.Set((int)DayOfWeek.Wednesday, toggleButtonWednesDay.IsChecked == true);
			calendarEvent.WeekDays.Set((int)DayOfWeek.Thursday, toggleButtonThursday.IsChecked == true);
			calendarEvent.WeekDays.Set((int)DayOfWeek.Friday, toggleButtonFriday.IsChecked == true);
			calendarEvent.WeekDays.Set((int)DayOfWeek.Saturday, toggleButtonSaturday.IsChecked == true);

			calendarEvent.TimeFrom = textBoxTimeFrom.Value;
			calendarEvent.TimeTo= textBoxTimeTo.Value;
		}

		/// <summary>
		/// Fetches a list of dates for multiple date events from the text box
		/// </summary>
		/// <returns></returns>
		private List<DateTime> GetMultipleDates() {
			List<DateTime> dates = new List<DateTime>();
			// Space is a separator too, so a date written with spaces breaks into pieces. "A, B"
			// splits into "A", "" and "B", and the empty piece is skipped.
			foreach (string s in textBoxMultiple.Text.Split(new char[] { ' ', ',', ';' })) {
				// Pieces that do not parse are dropped without notice, and duplicates are kept.
				// Validate rejects unparseable pieces before this result is saved.
				if (s.Trim() != "" && DateTime.TryParse(s.Trim(), out DateTime dt)) {
					dates.Add(dt);
				}
			}

			return dates;
		}

		/// <summary>
		/// Parses the input of the multiple date input and returns the first date which cannot be parsed as 
		/// DateTime
		/// </summary>
		/// <returns>First invalid date in the input</returns>
		private string GetInvalidDate() {
			foreach (string s in textBoxMultiple.Text.Split(new char[] { ' ', ',', ';' })) {
				if (s.Trim() != "" && !DateTime.TryParse(s.Trim(), out _)) {
					return s.Trim();
				}
			}

			// An empty string means every entry parsed. Validate compares the result against "".
			return "";
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Validates the all input in this form against the needs
		/// </summary>
		/// <returns>True if the input is valid</returns>
		private bool Validate() {

			// check for caption
			if (textBoxCaption.Text == "") {
				// An empty caption is only rejected when other content exists. An entry with
				// nothing filled in passes.
				if (htmlEditorSummary.HTML != "" || linkSelector.SelectedLink.ToString() != "" || pictureSelector.PictureUID != "" || textBoxTimeFrom.Value != "" || textBoxTimeTo.Value != "") {
					MessageBox.Show((string)Resources["NoCaption"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
					textBoxCaption.Focus();
					return false;
				}
			}

			// check repeated event specific input
			if (tabControlType.SelectedItem == headerRepeat) {
				// The end must be strictly after the start, so equal dates are rejected.
				if (datePickerEnd.Value <= datePickerStart.Value) {
					MessageBox.Show((string)Resources["StartAfterEnd"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
					return false;
				}

				// at least one weekday must be selected
				if (toggleButtonMonday.IsChecked == false && toggleButtonTuesday.IsChecked == false && toggleButtonWednesDay.IsChecked == false && toggleButtonThursday.IsChecked == false && toggleButtonFriday.IsChecked == false && toggleButtonSaturday.IsChecked == false && toggleButtonSunday.IsChecked == false) {
					MessageBox.Show((string)Resources["NoWeekDay"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
					return false;
				}
			}

			// check multiple date event specific input
			if (tabControlType.SelectedItem == headerMultiple) {

				// all entries have to be valid dates
				string invalidDate = GetInvalidDate();
				if (invalidDate != "") {
					// Selects the first occurrence of the offending text so the editor can see it.
					int from = textBoxMultiple.Text.IndexOf(invalidDate);
					textBoxMultiple.Select(from, invalidDate.Length);
					MessageBox.Show(string.Format((string)Resources["InvalidDate"], invalidDate), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
					return false;
				}

				// at least two valid dates must be given
				List<DateTime> dates = GetMultipleDates();
				// At least two dates are required, and duplicates count separately.
				if (dates.Count < 2) {
					MessageBox.Show((string)Resources["NoMultiple"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
					return false;
				}
			}

			// time from is dependent on time to
			if (textBoxTimeFrom.Value == "" && textBoxTimeTo.Value != "") {
				MessageBox.Show((string)Resources["MissingFrom"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
				textBoxTimeFrom.Focus();
				return false;
			}

			// okay, no problems found
			return true;
		}

		/// <summary>
		/// Cancels this form
		/// </summary>
		private void buttonCancel_Click(object sender, RoutedEventArgs e) {
		}

		/// <summary>
		/// Accept this form
		/// </summary>
		private void buttonOK_Click(object sender, RoutedEventArgs e) {
			// check input and return result
			if(Accept()) {
				// Setting DialogResult closes the modal dialog. On invalid input the window stays
				// open.
				DialogResult = true;
			}
		}

		///<summary>
		/// First-start initialization
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Window_Loaded(object sender, RoutedEventArgs e) {
			// The categories are added here, so this must run only once per window.
			WriteToControls();
			textBoxCaption.Focus();
		}

		private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e) {
			NGUI.ShowHelpForWindow(NGPluginParagraphFactoryCalendar.HelpFileHelper, this);
		}

		#endregion
	}
}
