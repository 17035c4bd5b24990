namespace NGPluginParagraphCalendarNS
{
    /// <summary>
    /// Per-paragraph calendar settings handed between the editor control and the settings dialog;
    /// the dialog changes this instance in place. Month, Year and Days use -1 for "not set".
    /// </summary>
    public class CalendarSettingsLocal
    {
        public int Columns { get; set; }
        public int Rows { get; set; }
        public int Year { get; set; }
        public int Month { get; set; }
        public int Days { get; set; }
        public bool BigPictures { get; set; }
        public bool Compact { get; set; }
        public string Categories { get; set; }

        /// <summary>
        /// Same defaults as a new NGPluginParagraphCalendar.
        /// </summary>
        public CalendarSettingsLocal()
        {
            Columns = 2;
            Rows = 1;
            Year = -1;
            Month = -1;
            Days = -1;
            BigPictures = true;
            Compact = false;
            Categories = "";
        }
    }
}
