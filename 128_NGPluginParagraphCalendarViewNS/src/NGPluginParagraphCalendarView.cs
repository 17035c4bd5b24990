using System.Windows;
using System.Windows.Controls;
using ZalvaRo;

namespace NGPluginParagraphCalendarViewNS
{
    /// <summary>
    /// PLUGIN-CREATION: Rename the class to NGPluginParagraphCALENDARVIEW,
    /// where CALENDARVIEW is the name of the control. The new class has to match
    /// the name used in the factory.
    /// </summary>
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphCalendarView : NGPluginParagraph
    {
        /// <summary>
        /// Domain shared by every mapped property below; changing it changes the domain under which
        /// all these values are mapped.
        /// </summary>
        public const string DomainParagraphCalendarView = "paragraphcalendarview";

        public NGPluginParagraphCalendarView() : base()
        {
            base.PluginName = "NGPluginParagraphCalendarView";

            // Empty means no calendar is linked; the selector then loads nothing and offers no
            // copy or reset.
            CalendarUID = "";
            Columns = 2;
            Rows = 1;
            // Year and Month at -1 mean start with the current month; the editor writes both
            // together and only checks Month.
            Year = -1;
            Month = -1;
            // Days at -1 means a month grid; any other value is the length of the list in days.
            Days = -1;
            BigPictures = true;
            Compact = false;
            // Empty means no category is excluded; each letter stored here hides one category,
            // with '-' standing for the standard one.
            Categories = "";
        }

        /// <summary>
        /// Get or set the CalendarUID.
        /// </summary>
        [NGObjectMappedProperty("calendaruid", NGProperty.PropertyTypes.TypeUID, Domain = DomainParagraphCalendarView)]
        public string CalendarUID
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the year.
        /// </summary>
        [NGObjectMappedProperty("year", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphCalendarView)]
        public int Year
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the month.
        /// </summary>
        [NGObjectMappedProperty("month", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphCalendarView)]
        public int Month
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the days.
        /// </summary>
        [NGObjectMappedProperty("days", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphCalendarView)]
        public int Days
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the columns.
        /// </summary>
        [NGObjectMappedProperty("columns", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphCalendarView)]
        public int Columns
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the rows.
        /// </summary>
        [NGObjectMappedProperty("rows", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphCalendarView)]
        public int Rows
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the bigpictures.
        /// </summary>
        [NGObjectMappedProperty("bigpictures", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphCalendarView)]
        public bool BigPictures
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the compact.
        /// </summary>
        [NGObjectMappedProperty("compact", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphCalendarView)]
        public bool Compact
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the categories.
        /// </summary>
        [NGObjectMappedProperty("categories", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphCalendarView)]
        public string Categories
        {
            get;
            set;
        }


        /// <summary>
        /// Return a copy of this instance.
        /// </summary>
        /// <returns></returns>
        public override NGObjectMapped Clone()
        {
            // Cloning starts from a fresh instance, so every field takes its constructor default
            // unless CloneTo overwrites it.
            NGPluginParagraphCalendarView newPluginParagraph = new NGPluginParagraphCalendarView();

            // Copy basic properties
            CloneTo(newPluginParagraph);

            return newPluginParagraph;
        }

        /// <summary>
        /// Create a simple XAML preview for use in gallery and galerygroup preferences.
        /// </summary>
        /// <returns></returns>
        public override FrameworkElement CreatePreview()
        {
            // The gallery preview is a fixed element and does not reflect this paragraph's
            // settings.
            return new Preview();
        }
    }
}
