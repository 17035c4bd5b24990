/*
 * Editor form for a calendar view paragraph. WriteToControls fills the inputs from a paragraph and
 * ReadFromControls writes them back. Both treat -1 in Month and Days as the current-month and
 * calendar-display modes rather than as stored values. Categories are kept as a string of codes
 * for the unchecked boxes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;

namespace NGPluginParagraphCalendarViewNS
{
    /// <summary>
    /// Interaction logic for EditorControlDefault.xaml
    /// </summary>
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        public EditorControlDefault(NGSession session)
        {
            this.InitializeComponent();

            // Insert code required on object creation below this point.
            this.Session = session;
        }

        // Read information from inputs in the form
        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);
            NGPluginParagraphCalendarView p = paragraph as NGPluginParagraphCalendarView;

            // Read the values from the GUI into the object

            p.CalendarUID = calendarSelector.CalendarUID;
            // The casts expect int items like those WriteToControls puts into the column and row
            // lists.
            p.Columns = (int)comboBoxColumns.SelectedValue;
            p.Rows = (int)comboBoxRows.SelectedValue;

            if (radioButtonCurrentMonth.IsChecked == true)
            {
                // -1 in both fields stores "start at the current month" instead of a fixed month;
                // WriteToControls checks only Month to restore this mode.
                p.Year = -1;
                p.Month = -1;
            }
            else
            {
                p.Year = comboBoxFirstYear.Year;
                p.Month = comboBoxFirstMonth.Month;
            }

            if (radioButtonShowCalendar.IsChecked == true)
            {
                // -1 selects the calendar display; any other value is the day count for the list
                // display.
                p.Days = -1;
            }
            else
            {
                p.Days = textBoxDays.Value.Value;
            }
            p.BigPictures = radioButtonBigPictures.IsChecked == true;
            p.Compact = checkBoxCompact.IsChecked == true;

            // Each unchecked box appends its code, '-' for standard and a to d for the others; for
            // example, standard and B unchecked give "-b", and all boxes checked give an empty
            // string.
            StringBuilder sb = new StringBuilder();
            if (checkBoxStandard.IsChecked == false)
            {
                sb.Append('-');
            }
            if (checkBoxA.IsChecked == false)
            {
                sb.Append('a');
            }
            if (checkBoxB.IsChecked == false)
            {
                sb.Append('b');
            }
            if (checkBoxC.IsChecked == false)
            {
                sb.Append('c');
            }
            if (checkBoxD.IsChecked == false)
            {
                sb.Append('d');
            }
            p.Categories = sb.ToString();
        }

        // Display information from the object in the form
        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);
            NGPluginParagraphCalendarView p = paragraph as NGPluginParagraphCalendarView;

            // Write the GUI state from the object

            calendarSelector.CalendarUID = p.CalendarUID;

            List<int> columns = new List<int>();
            for (int i = 1; i <= 3; i++) columns.Add(i);
            comboBoxColumns.ItemsSource = columns;
            // The list is filled before selecting, so the stored number can match one of its
            // items, here 1 to 3.
            comboBoxColumns.SelectedItem = p.Columns;

            List<int> rows = new List<int>();
            for (int i = 1; i <= 12; i++) rows.Add(i);
            comboBoxRows.ItemsSource = rows;
            comboBoxRows.SelectedItem = p.Rows;

            if (p.Month == -1)
            {
                radioButtonCurrentMonth.IsChecked = true;
                // In current-month mode the pickers are preset to today, so switching to a custom
                // month starts there.
                comboBoxFirstMonth.Month = DateTime.Now.Month;
                comboBoxFirstYear.Year = DateTime.Now.Year;
            }
            else
            {
                radioButtonCustomMonth.IsChecked = true;
                comboBoxFirstMonth.Month = p.Month;
                comboBoxFirstYear.Year = p.Year;
            }

            if (p.Days == -1)
            {
                radioButtonShowCalendar.IsChecked = true;
                // 14 is only a starting count shown for list mode; it is saved only if list mode
                // is then chosen.
                textBoxDays.Value = 14;
            }
            else
            {
                radioButtonShowList.IsChecked = true;
                textBoxDays.Value = p.Days;
            }

            if (p.BigPictures)
            {
                radioButtonBigPictures.IsChecked = true;
            }
            else
            {
                radioButtonSidePictures.IsChecked = true;
            }
            checkBoxCompact.IsChecked = p.Compact;

            // A box is checked when its code is absent, which reverses how ReadFromControls builds
            // the string.
            checkBoxStandard.IsChecked = !p.Categories.Contains("-");
            checkBoxA.IsChecked = !p.Categories.Contains("a");
            checkBoxB.IsChecked = !p.Categories.Contains("b");
            checkBoxC.IsChecked = !p.Categories.Contains("c");
            checkBoxD.IsChecked = !p.Categories.Contains("d");
        }

        /// <summary>
        /// Hides the warning panel for a single column; Hidden keeps its layout space.
        /// </summary>
        private void comboBoxColumns_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Display a warning only if more than one column is shown
            stackPanelWarning.Visibility = (int)(comboBoxColumns.SelectedValue) == 1 ? Visibility.Hidden : Visibility.Visible;
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // Opens the help contents from the .chm file beside this assembly, the same path the
            // factory reports as its help file.
            ZalvaRo.UI.HTMLHelp.DisplayTOC(NGPluginParagraphFactoryCalendarView.HelpFileHelper);
        }

        private void Hyperlink_Click_1(object sender, RoutedEventArgs e)
        {
            // Pastes a calendar link copied from another selector; if there is none on the
            // clipboard, the selector plays the error sound.
            calendarSelector.PasteLink();
        }   
    }
}
