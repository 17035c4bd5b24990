/*
 * Edits a calendar paragraph in a WPF control. WriteToControls loads the paragraph's event
 * dictionaries into listBoxEvents as CalendarEvent objects sorted by start time, and copies its
 * layout fields into a CalendarSettingsLocal; ReadFromControls writes both back to the paragraph.
 * That settings object is shared by these two methods and the settings window, so it carries
 * values from a load to the next save. Routed command handlers move the year and month combo boxes
 * and jump to today. They also pass add, clipboard and delete actions to listBoxEvents, and the
 * month grid is told to update its day markers when the list asks for a refresh.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphCalendarNS
{
    /// <summary>
    /// EditorControlDefault
    /// </summary>
    public partial class EditorControlDefault: NGPluginParagraphEditorControl
    {
        /// <summary>
        /// Custom clipboard format name under which CopyLink stores the paragraph UID; code reading
        /// the clipboard must ask for this exact string to get the UID back.
        /// </summary>
        const string FormatParagraphCalendarLink = "NGParagraphCalendarLink";
        /// <summary>
        /// Holds the columns, rows, year, month, days, big-pictures, compact and categories values
        /// between WriteToControls and ReadFromControls; the settings window is handed this same
        /// instance.
        /// </summary>
        CalendarSettingsLocal settings;
        /// <summary>
        /// ObjectUID of the paragraph last loaded by WriteToControls; it stays null until the first
        /// load.
        /// </summary>
        string paragraphUid;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="session"></param>
        public EditorControlDefault(NGSession session)
            : base()
        {
            // InitializeComponent runs first so the named controls from the XAML exist before
            // anything uses them; the session goes into the inherited Session property, which the
            // settings window receives later.
            InitializeComponent();
            Session = session;
            settings = new CalendarSettingsLocal();
        }

        /// <summary>
        /// Reads the values of the controls to the plugin
        /// </summary>
        /// <param name="paragraph"></param>
        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);
            // The paragraph is expected to be a NGPluginParagraphCalendar, since its dictionaries
            // and fields are used directly.
            NGPluginParagraphCalendar calendar = paragraph as NGPluginParagraphCalendar;
            // All three dictionaries are emptied first, so events deleted from the list do not
            // survive in the paragraph; each is then refilled, keyed by event Id.
            calendar.CalendarEvents.Clear();
            calendar.Captions.Clear();
            calendar.Summaries.Clear();
            foreach (var calendarEvent in listBoxEvents.CalendarEvents)
            {
                // The event's ToString text is stored as the value; WriteToControls passes that
                // same text, with the Id, back to the CalendarEvent constructor.
                calendar.CalendarEvents[calendarEvent.Id] = calendarEvent.ToString();
                // Empty captions and summaries are left out of their dictionaries; on load a
                // missing key leaves the new event's Caption or Summary as its constructor set it.
                if (calendarEvent.Caption != "")
                {
                    calendar.Captions[calendarEvent.Id] = calendarEvent.Caption;
                }
                if (calendarEvent.Summary != "")
                {
                    calendar.Summaries[calendarEvent.Id] = calendarEvent.Summary;
                }
            }
            // Layout and filter values come from the settings object, not from controls, so values
            // changed in the settings window reach the paragraph here.
            calendar.Columns = settings.Columns;
            calendar.Rows = settings.Rows;
            calendar.Year = settings.Year;
            calendar.Days = settings.Days;
            calendar.Month = settings.Month;
            calendar.BigPictures = settings.BigPictures;
            calendar.Compact = settings.Compact;
            calendar.Categories = settings.Categories;
        }

        /// <summary>
        /// Writes the values of the controls from the plugin.
        /// </summary>
        /// <param name="paragraph"></param>
        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);
            NGPluginParagraphCalendar calendar = paragraph as NGPluginParagraphCalendar;
            var calendarEvents = new List<CalendarEvent>();
            // Each dictionary entry becomes one CalendarEvent built from its Id key and stored
            // text; a caption and summary are looked up under the same key and attached only when
            // present.
            foreach (var calendarEvent in calendar.CalendarEvents)
            {
                var testEvent = new CalendarEvent(calendarEvent.Key, calendarEvent.Value);
                if (calendar.Captions.ContainsKey(calendarEvent.Key))
                {
                    testEvent.Caption = calendar.Captions[calendarEvent.Key];
                }
                if (calendar.Summaries.ContainsKey(calendarEvent.Key))
                {
                    testEvent.Summary = calendar.Summaries[calendarEvent.Key];
                }
                calendarEvents.Add(testEvent);
            }

            // Sorting by TimeFrom makes the list show events in start-time order whatever the
            // dictionary order was; the list's collection is then cleared and refilled rather than
            // replaced.
            calendarEvents.Sort((a, b) => a.TimeFrom.CompareTo(b.TimeFrom));
            listBoxEvents.CalendarEvents.Clear();
            foreach (var calendarEvent in calendarEvents)
            {                    
                listBoxEvents.CalendarEvents.Add(calendarEvent);
            }
            settings.Columns = calendar.Columns;
            settings.Rows = calendar.Rows;
            settings.Year = calendar.Year;
            settings.Days = calendar.Days;
            settings.Month = calendar.Month;
            settings.BigPictures = calendar.BigPictures;
            settings.Compact = calendar.Compact;
            settings.Categories = calendar.Categories;
            // Kept for CopyLink, which puts this UID on the clipboard.
            paragraphUid = calendar.ObjectUID;
            // Year and month both default to -1 in a new paragraph, meaning no stored view. A
            // fresh paragraph with Year -1 and Month -1 skips this block and opens on today; a
            // stored view opens on day 1 of the saved month.
            if (settings.Month != -1 && settings.Year != -1)
            {
                // The year box only offers the years 2000 through the current year plus 30.
                comboBoxYear.Year = settings.Year;
                comboBoxMonth.Month = settings.Month;
                gridMonth.Day = 1;
                return;
            }
            GotoToday();
        }

        /// <summary>
        /// GotoToday
        /// </summary>
        private void GotoToday()
        {
            // Selects the current year, month and day from the local clock, setting year first,
            // then month, then the grid's day.
            comboBoxYear.Year = DateTime.Now.Year;
            comboBoxMonth.Month = DateTime.Now.Month;
            gridMonth.Day = DateTime.Now.Day;
        }

        /// <summary>
        /// CommandBindingNextMonth_Executed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBindingNextMonth_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Skips the call while the field is still null, which can happen if the command is
            // routed before InitializeComponent has assigned the named controls.
            if (comboBoxMonth != null)
            {
                comboBoxMonth.Next();
            }
        }

        /// <summary>
        /// CommandBindingNextMonth_CanExecute
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBindingNextMonth_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (comboBoxMonth != null)
            {
                // CanNext is false at month 12, so the next-month command is disabled in December
                // rather than wrapping into the next year.
                e.CanExecute = comboBoxMonth.CanNext();
                // Marking the query handled stops it routing further; when the field is null
                // nothing is set and the query keeps routing.
                e.Handled = true;
            }
        }

        /// <summary>
        /// CommandBindingPrevMonth_Executed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBindingPrevMonth_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (comboBoxMonth != null)
            {
                comboBoxMonth.Prev();
            }
        }

        /// <summary>
        /// CommandBindingPrevMonth_CanExecute
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBindingPrevMonth_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (comboBoxMonth != null)
            {
                // CanPrev is false at month 1, the month box's minimum, so the command is disabled
                // in January.
                e.CanExecute = comboBoxMonth.CanPrev();
                e.Handled = true;
            }
        }

        /// <summary>
        /// CommandBindingNextYear_Executed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBindingNextYear_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (comboBoxYear != null)
            {
                comboBoxYear.Next();
            }
        }

        /// <summary>
        /// CommandBindingNextYear_CanExecute
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBindingNextYear_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (comboBoxYear != null)
            {
                // Disabled once the year box reaches its maximum: for a clock year Y the last
                // selectable year is Y + 30.
                e.CanExecute = comboBoxYear.CanNext();
                e.Handled = true;
            }
        }

        /// <summary>
        /// CommandBindingPrevYear_Executed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBindingPrevYear_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (comboBoxYear != null)
            {
                comboBoxYear.Prev();
            }
        }

        /// <summary>
        /// CommandBindingPrevYear_CanExecute
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBindingPrevYear_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (comboBoxYear != null)
            {
                // Disabled at 2000, the year box's minimum.
                e.CanExecute = comboBoxYear.CanPrev();
                e.Handled = true;
            }
        }

        /// <summary>
        /// CommandBindingToday_Executed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBindingToday_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            GotoToday();
        }


        /// <summary>
        /// listBoxEvents_RequestRefresh
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listBoxEvents_RequestRefresh(object sender, RoutedEventArgs e)
        {
            // Raised by the event list; the month grid is asked to update its day markers.
            gridMonth.UpdateDayMarkers();
        }

        /// <summary>
        /// CommandBindingAdd_Executed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBindingAdd_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            listBoxEvents.AddItem();
        }

        /// <summary>
        /// gridMonth_EventDoubleClicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridMonth_EventDoubleClicked(object sender, RoutedEventArgs e)
        {
            // With no events, a double click on the grid starts a new one; otherwise the current
            // selection, or the first item when nothing is selected, is opened for editing.
            if (listBoxEvents.Items.Count == 0)
            {
                listBoxEvents.AddItem();
            }
            else
            {
                if (listBoxEvents.SelectedItem == null)
                {
                    listBoxEvents.SelectedItem = listBoxEvents.Items[0];
                }
                listBoxEvents.EditItem();
            }
        }

        /// <summary>
        /// buttonDeleteAll_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonDeleteAll_Click(object sender, RoutedEventArgs e)
        {
            dropDownButtonTools.IsOpen = false;
            listBoxEvents.DeleteAll();
        }

        /// <summary>
        /// buttonDeleteObsolete_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonDeleteObsolete_Click(object sender, RoutedEventArgs e)
        {
            dropDownButtonTools.IsOpen = false;
            listBoxEvents.DeleteObsolete();
        }

        /// <summary>
        /// CommandBindingCopy_Executed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Copy takes every item in the list, not only the selection, while Cut takes only the
            // selected items; the second argument is true only for Cut.
            listBoxEvents.CopyToClipboard(listBoxEvents.Items, false);
        }

        /// <summary>
        /// CommandBindingCut_Executed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBindingCut_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            listBoxEvents.CopyToClipboard(listBoxEvents.SelectedItems, true);
        }

        /// <summary>
        /// CommandBindingCopy_CanExecute
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBindingCopy_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Copy is enabled whenever the list holds at least one item, matching its use of the
            // whole list.
            e.CanExecute = listBoxEvents.Items.Count > 0;
        }

        /// <summary>
        /// CommandBindingPaste_CanExecute
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBindingPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = listBoxEvents.CanPaste();
        }

        /// <summary>
        /// CommandBindingPaste_Executed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBindingPaste_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            listBoxEvents.Paste();
        }

        /// <summary>
        /// CommandBindingPasteLink_CanExecute
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBindingPasteLink_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = listBoxEvents.CanPasteLink();
        }

        /// <summary>
        /// CommandBindingPasteLink_Executed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBindingPasteLink_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            listBoxEvents.PasteLink();
        }

        /// <summary>
        /// CommandBindingSettings_Executed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBindingSettings_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The window receives the shared settings object and this control; whatever values it
            // leaves in settings are written to the paragraph on the next ReadFromControls.
            WindowSettings.Show(Session, settings, this);
        }

        /// <summary>
        /// CommandBindingCopyLink_Executed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBindingCopyLink_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            CopyLink();
        }

        /// <summary>
        /// CopyLink
        /// </summary>
        private void CopyLink()
        {
            // The UID is stored only under the custom FormatParagraphCalendarLink format, with no
            // plain-text format, so only code asking for that format name can read it back.
            var dataObject = new DataObject();
            dataObject.SetData(FormatParagraphCalendarLink, paragraphUid);
            Clipboard.SetDataObject(dataObject);
        }
    }
}
