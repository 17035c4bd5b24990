/*
 * Persistable calendar paragraph. Each attributed property is stored under the name given in its
 * attribute within the paragraphcalendar domain, so those names, not the C# names, identify the
 * stored values. Events, captions and summaries are three dictionaries sharing the event Id as
 * key, and of these only captions and summaries are marked localized. EditorControlDefault reads
 * and writes these properties, while Clone and CreatePreview supply the copy and preview behaviour
 * the base class asks for.
 */
using System.Collections.Generic;
using System.Windows;

using ZalvaRo;

namespace NGPluginParagraphCalendarNS
{
    /// <summary>
    /// NGPluginParagraphCalendar
    /// </summary>
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphCalendar : NGPluginParagraph
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public NGPluginParagraphCalendar()
            : base()
        {
            // Defaults for a new paragraph: two columns by one row, big pictures on, compact off
            // and an empty categories string.
            PluginName = "NGPluginParagraphCalendar";
            CalendarEvents = new Dictionary<string, string>();
            Captions = new Dictionary<string, string>();
            Summaries = new Dictionary<string, string>();
            Columns = 2;
            Rows = 1;
            // -1 marks year, month and days as unset; EditorControlDefault opens on today unless
            // both year and month differ from -1.
            Year = -1;
            Month = -1;
            Days = -1;
            BigPictures = true;
            Compact = false;
            Categories = "";
        }

        /// <summary>
        /// Entries
        /// </summary>
        [NGObjectMappedPropertyAttribute("events", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphCalendar, Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.Dictionary)]
        public Dictionary<string,string> CalendarEvents { get; set; }

        /// <summary>
        /// Captions
        /// </summary>
        [NGObjectMappedPropertyAttribute("captions", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphCalendar, Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.Dictionary, Localized = true)]
        public Dictionary<string, string> Captions { get; set; }

        /// <summary>
        /// Summaries
        /// </summary>
        [NGObjectMappedPropertyAttribute("summaries", NGProperty.PropertyTypes.TypeFullText, Domain = DomainParagraphCalendar, Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.Dictionary, Localized = true)]
        public Dictionary<string, string> Summaries { get; set; }

        /// <summary>
        /// Year
        /// </summary>
        [NGObjectMappedPropertyAttribute("year", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphCalendar)]
        public int Year { get; set; }

        /// <summary>
        /// Month
        /// </summary>
        [NGObjectMappedPropertyAttribute("month", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphCalendar)]
        public int Month { get; set; }

        /// <summary>
        /// Days
        /// </summary>
        [NGObjectMappedPropertyAttribute("days", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphCalendar)]
        public int Days { get; set; }

        /// <summary>
        /// Columns
        /// </summary>
        [NGObjectMappedPropertyAttribute("columns", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphCalendar)]
        public int Columns { get; set; }

        /// <summary>
        /// Rows
        /// </summary>
        [NGObjectMappedPropertyAttribute("rows", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphCalendar)]
        public int Rows { get; set; }

        /// <summary>
        /// BigPictures
        /// </summary>
        [NGObjectMappedPropertyAttribute("bigpictures", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphCalendar)]
        public bool BigPictures { get; set; }

        /// <summary>
        /// Compact
        /// </summary>
        [NGObjectMappedPropertyAttribute("compact", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphCalendar)]
        public bool Compact { get; set; }

        /// <summary>
        /// Categories
        /// </summary>
        [NGObjectMappedPropertyAttribute("categories", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphCalendar)]
        public string Categories { get; set; }

        /// <summary>
        /// Domain name used by every mapping attribute in this class, so all of its stored values
        /// share this one domain.
        /// </summary>
        public const string DomainParagraphCalendar = "paragraphcalendar";

        /// <summary>
        /// Make a copy of this.
        /// </summary>
        /// <returns></returns>
        public override NGObjectMapped Clone()
        {
            // The new instance starts with the constructor defaults and its own empty
            // dictionaries; the base CloneTo then fills it from this object.
            var clone = new NGPluginParagraphCalendar();
            CloneTo(clone);
            return clone;
        }

        /// <summary>
        /// CreatePreview
        /// </summary>
        /// <returns></returns>
        public override FrameworkElement CreatePreview()
        {
            // Each call returns a new Preview element.
            return new Preview();
        }
    }
}
