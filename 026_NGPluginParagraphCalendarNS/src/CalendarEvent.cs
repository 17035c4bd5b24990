/*
 * Models one calendar entry: a single day, a date range that repeats every Offset days on chosen
 * weekdays, or a list of separate days. The string constructor parses a pipe-separated record, and
 * ToString writes the same layout back. The layout is: date part, picture UID, link, colour code,
 * hidden weekday digits, start time, end time, category. Property setters raise PropertyChanged
 * for themselves and for the computed DateDisplay and CaptionDisplay texts that read them.
 * IsVisibleOn and IsObsolete answer calendar queries from EventType and the date fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;

namespace NGPluginParagraphCalendarNS
{
    /// <summary>
    /// Binary serialization takes every field below, including the BitArray and the date list; only
    /// the event's backing field is excluded.
    /// </summary>
    [Serializable()]
    public class CalendarEvent : INotifyPropertyChanged
    {        
        /// <summary>
        /// Splits the eight fields of a stored record; nothing is escaped, so a pipe inside a link,
        /// picture UID or category shifts every later field on the next parse.
        /// </summary>
        private const char Separator = '|';
        /// <summary>
        /// Dates are stored without a time part, so parsed values sit at midnight, which the exact
        /// comparisons in IsVisibleOn depend on.
        /// </summary>
        private const string DateFormat = "yyyyMMdd";

        private string caption;
        private CalendarEventTypes eventType;
        /// <summary>
        /// Only the Multiple branch of the string constructor assigns this list, so for other
        /// events it stays null unless Dates is set.
        /// </summary>
        private List<DateTime> dates;
        private DateTime startDate;
        private DateTime endDate;
        private string summary;
        private string pictureUID;
        private string link;
        private ColorCodes colorCode;
        /// <summary>
        /// Seven flags indexed by DayOfWeek, 0 for Sunday to 6 for Saturday; true means a Repeat
        /// event may show on that weekday.
        /// </summary>
        private BitArray weekDays;
        /// <summary>
        /// Day step for Repeat events; the value 1 means every day and is left out of the stored
        /// string.
        /// </summary>
        private int offset;
        /// <summary>
        /// Start and end times are kept as text; CaptionDisplay reads the first two characters as
        /// hours and the next two as minutes.
        /// </summary>
        private String timeFrom;
        private String timeTo;
        private String category;

        public String Id { get; set; }

        /// <summary>
        /// Takes its Id from CreateLocalUIDShort and otherwise starts from the defaults of the id
        /// constructor.
        /// </summary>
        public CalendarEvent() : this(ZalvaRo.NG.CreateLocalUIDShort())
        {            
        }

        /// <summary>
        /// Defaults are a Single event dated today with every weekday enabled, offset 1 and empty
        /// texts; the parsing constructor starts from these, so fields missing from a short record
        /// keep them.
        /// </summary>
        public CalendarEvent(string id)
        {
            this.Id = id;

            this.caption = "";
            this.eventType = CalendarEventTypes.Single;
            this.startDate = DateTime.Now.Date;
            this.endDate = DateTime.Now.Date;
            this.summary = "";
            this.pictureUID = "";
            this.link = "";
            this.colorCode = ColorCodes.Neutral;
            this.weekDays = new BitArray(7, true);
            this.offset = 1;
            this.timeFrom = "";
            this.timeTo = "";
            this.category = "-";
        }

        /// <summary>
        /// The form of the first field picks the type: a '-' makes a Repeat range "start-end" or
        /// "start-end-offset", otherwise a space makes a Multiple list, otherwise it is one Single
        /// date. For example, "A-B-3|p|l|Green|06|0930|1100|Work", with A and B as yyyyMMdd dates,
        /// gives a Repeat every third day that is hidden on Sunday and Saturday, from 09:30 to
        /// 11:00.
        /// </summary>
        public CalendarEvent(string id, string value) : this(id)
        {
            String[] arrayItems = value.Split(Separator);
            // Split always returns at least one element, so an empty value still gets here and
            // parses as a Single event.
            if (arrayItems.Length > 0)
            {               
                if (arrayItems[0].Contains('-'))
                {
                    String[] splittedRanged = arrayItems[0].Split('-');
                    if (splittedRanged.Length > 0)
                    {
                        // TryParseExact writes DateTime.MinValue on failure, so an unreadable
                        // start replaces today's default instead of keeping it.
                        DateTime.TryParseExact(splittedRanged[0], DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out startDate);
                    }
                    // The text contains '-', so Split gives at least two parts and the end date is
                    // always parsed; an empty end part leaves MinValue.
                    if (splittedRanged.Length > 1)
                    {
                        DateTime.TryParseExact(splittedRanged[1], DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out endDate);
                    }

                    if (splittedRanged.Length > 2)
                    {
                        // A missing third part keeps the default offset of 1; a non-numeric one
                        // becomes 0 through TryParse, and IsVisibleOn then skips the step check.
                        int.TryParse(splittedRanged[2], out this.offset);
                    }

                    eventType = CalendarEventTypes.Repeat;
                }
                else if (arrayItems[0].Contains(' '))
                {                   
                    // Tokens that do not parse are dropped, so doubled spaces or bad dates only
                    // shorten the list.
                    String[] splittedMultiple = arrayItems[0].Split(' ');

                    List<DateTime> dates = new List<DateTime>();
                    foreach (String item in splittedMultiple)
                    {
                        DateTime dateTime;
                        if (DateTime.TryParseExact(item, DateFormat, CultureInfo.InstalledUICulture, DateTimeStyles.None, out dateTime))
                        {
                            dates.Add(dateTime);
                        }                                                
                    }
                    this.dates = dates;                                        

                    eventType = CalendarEventTypes.Multiple;
                }
                else
                {
                    // With neither '-' nor ' ', the whole field is one date; a failed parse leaves
                    // MinValue.
                    DateTime.TryParseExact(arrayItems[0], DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out startDate);
                    eventType = CalendarEventTypes.Single;
                } 
            }

            // Every later field is read only when present, so a shorter record keeps the
            // constructor defaults for the rest.
            if (arrayItems.Length > 1)
            {
                pictureUID = arrayItems[1];
            }

            if (arrayItems.Length > 2)
            {
                link = arrayItems[2];
            }

            if (arrayItems.Length > 3)
            {
                ColorCodes cc;
                // Enum.TryParse accepts a member name or a number, and ToString writes the number;
                // on failure the Neutral default stays.
                if (Enum.TryParse<ColorCodes>(arrayItems[3], out cc))
                {
                    this.ColorCode = cc;
                }                
            }

            if (arrayItems.Length > 4)
            { 
                // The digits list the weekdays to hide. Every flag starts true, and each digit
                // clears the flag with that DayOfWeek index, so "06" hides Sunday and Saturday.
                // Each character must be a digit from 0 to 6, or int.Parse or the indexer throws.
                var bitArray = new BitArray(7, true);
                for (int i = 0; i < arrayItems[4].Length; i++)
                {                    
                    bitArray[int.Parse(arrayItems[4][i].ToString())] = false;
                }
                this.weekDays = bitArray;
            }

            if (arrayItems.Length > 5)
            {
                this.timeFrom = arrayItems[5];
            }

            if (arrayItems.Length > 6)
            {
                this.timeTo = arrayItems[6];
            }

            if (arrayItems.Length > 7)
            {
                this.category = arrayItems[7];
            }
        }

        /// <summary>
        /// Writes the layout that the string constructor reads, so the two must change together.
        /// </summary>
        public override string ToString()
        {
            StringBuilder result = new StringBuilder();

            switch (this.eventType)
            {
                case CalendarEventTypes.Single:
                    result.Append(this.startDate.ToString(DateFormat));
                    break;
                case CalendarEventTypes.Repeat:
                    result.Append(this.startDate.ToString(DateFormat));
                    result.Append('-');
                    result.Append(this.endDate.ToString(DateFormat));
                    // Offset 1 is left out because parsing restores it from the constructor
                    // default.
                    if (this.offset != 1)
                    {
                        result.Append('-');
                        result.Append(this.offset.ToString());
                    }
                    break;
                case CalendarEventTypes.Multiple:
                    StringBuilder multipleDates = new StringBuilder();
                    // A Multiple event with no date list assigned writes no dates.
                    foreach (DateTime date in this.dates ?? Enumerable.Empty<DateTime>())
                    {
                        if (multipleDates.Length > 0)
                        {
                            multipleDates.Append(' ');
                        }
                        multipleDates.Append(date.ToString(DateFormat));
                    }
                    result.Append(multipleDates);
                    break;
            }            

            result.Append(Separator);
            result.Append(this.pictureUID);
            result.Append(Separator);            
            result.Append(this.link.ToString());
            result.Append(Separator);
            // The colour is written as its number, which Enum.TryParse reads back.
            result.Append((int)this.colorCode);            
            result.Append(Separator);
            // Writes the index of each hidden weekday, the inverse of the digit parsing; when all
            // days are shown the field is empty.
            for (int i = 0; i < 7; i++)
            {                
                if (!this.WeekDays[i])
                {
                    result.Append(i.ToString());
                }
            }
            result.Append(Separator);
            result.Append(this.timeFrom);
            result.Append(Separator);
            result.Append(this.timeTo);
            result.Append(Separator);
            result.Append(this.category);

            return result.ToString();
        }

        /// <summary>
        /// Listeners subscribed to the event are not serialized with the object.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public ColorCodes ColorCode
        {
            get { return this.colorCode; }
            set
            {
                if (this.colorCode != value)
                {
                    this.colorCode = value;
                    this.OnPropertyChanged("ColorCode");
                }
            }
        }

        /// <summary>
        /// The comparison is by reference: changing bits in the current BitArray raises nothing,
        /// and only assigning a new array notifies.
        /// </summary>
        public BitArray WeekDays
        {
            get { return this.weekDays; }
            set
            {
                if (this.weekDays != value)
                {
                    this.weekDays = value;
                    this.OnPropertyChanged("WeekDays");
                }
            }
        }

        public int Offset
        {
            get { return this.offset; }
            set
            {
                if (this.offset != value)
                {
                    this.offset = value;
                    this.OnPropertyChanged("Offset");
                }
            }
        }

        /// <summary>
        /// Setters whose value feeds computed text also announce DateDisplay or CaptionDisplay, so
        /// bound views refresh both.
        /// </summary>
        public DateTime StartDate
        {
            get { return this.startDate; }
            set
            {
                if (this.startDate != value)
                {
                    this.startDate = value;
                    this.OnPropertyChanged("StartDate");
                    this.OnPropertyChanged("DateDisplay");
                }
            }
        }

        public DateTime EndDate
        {
            get { return this.endDate; }
            set
            {
                if (this.endDate != value)
                {
                    this.endDate = value;
                    this.OnPropertyChanged("EndDate");
                    this.OnPropertyChanged("DateDisplay");
                }
            }
        }

        /// <summary>
        /// Same reference rule as WeekDays: adding to the existing list raises no notification.
        /// </summary>
        public List<DateTime> Dates
        {
            get { return this.dates; }
            set
            {
                if (this.dates != value)
                {
                    this.dates = value;
                    this.OnPropertyChanged("Dates");
                    this.OnPropertyChanged("DateDisplay");
                }
            }
        }       

        /// <summary>
        /// Builds text from localized patterns, passing start, end and offset as format arguments 0
        /// to 2 for Repeat and the comma-joined short dates as argument 0 for Multiple. A Multiple
        /// event with null Dates shows an empty string, and any other type shows the start date in
        /// the current culture's short form.
        /// </summary>
        public string DateDisplay
        {
            get
            {
                StringBuilder dateDisplay = new StringBuilder();

                switch (EventType)
                {
                    case CalendarEventTypes.Repeat:
                        if (Offset == 1)
                        {
                            dateDisplay.AppendFormat((string)PluginResources.Instance["repeatOne"], StartDate, EndDate, Offset);
                        }
                        else
                        {
                            dateDisplay.AppendFormat((string)PluginResources.Instance["repeatMulti"], StartDate, EndDate, Offset);
                        }
                        break;
                    case CalendarEventTypes.Multiple:
                        if (this.Dates != null)
                        {
                            StringBuilder dates = new StringBuilder();
                            foreach (DateTime date in this.Dates)
                            {
                                if (dates.Length > 0)
                                {
                                    dates.Append(", ");
                                }
                                dates.Append(date.ToString("d"));
                            }

                            dateDisplay.AppendFormat((string)PluginResources.Instance["multi"], dates.ToString());
                        }
                        break;
                    default:
                        dateDisplay.Append(StartDate.ToString("d"));
                        break;
                }

                return dateDisplay.ToString();
            }
        }

        public string Caption
        {
            get { return this.caption; }
            set
            {
                if (this.caption != value)
                {
                    this.caption = value;
                    this.OnPropertyChanged("Caption");
                    this.OnPropertyChanged("CaptionDisplay");
                }
            }
        }

        /// <summary>
        /// Empty whenever Caption is empty, even if times are set. Each time needs at least four
        /// characters, hours then minutes: TimeFrom "0930", TimeTo "1100" and Caption "Meet" give
        /// "09:30 - 11:00 Meet".
        /// </summary>
        public string CaptionDisplay
        {
            get
            {
                StringBuilder captionDisplay = new StringBuilder();

                if (this.Caption != "")
                {
                    if (this.TimeFrom != "")
                    {
                        captionDisplay.AppendFormat("{0}:{1} ", this.TimeFrom.Substring(0, 2).PadLeft(2, '0'), this.TimeFrom.Substring(2, 2).PadLeft(2, '0'));
                    }
                    if (this.TimeTo != "")
                    {
                        captionDisplay.AppendFormat("- {0}:{1} ", this.TimeTo.Substring(0, 2).PadLeft(2, '0'), this.TimeTo.Substring(2, 2).PadLeft(2, '0'));
                    }
                    captionDisplay.Append(this.Caption);
                }

                return captionDisplay.ToString();
            }
        }

        public string TimeFrom
        {
            get { return this.timeFrom; }
            set
            {
                if (this.timeFrom != value)
                {
                    this.timeFrom = value;
                    this.OnPropertyChanged("TimeFrom");
                    this.OnPropertyChanged("CaptionDisplay");
                }
            }
        }

        public string TimeTo
        {
            get { return this.timeTo; }
            set
            {
                if (this.timeTo != value)
                {
                    this.timeTo = value;
                    this.OnPropertyChanged("TimeTo");
                    this.OnPropertyChanged("CaptionDisplay");
                }
            }
        }

        public string Category
        {
            get { return this.category; }
            set
            {
                if (this.category != value)
                {
                    this.category = value;
                    this.OnPropertyChanged("Category");
                }
            }
        }

        public string Summary
        {
            get { return this.summary; }
            set
            {
                if (this.summary != value)
                {
                    this.summary = value;
                    this.OnPropertyChanged("Summary");
                }
            }
        }

        public string PictureUID
        {
            get { return this.pictureUID; }
            set
            {
                if (this.pictureUID != value)
                {
                    this.pictureUID = value;
                    this.OnPropertyChanged("PictureUID");
                }
            }
        }

        public string Link
        {
            get { return this.link; }
            set
            {
                if (this.link != value)
                {
                    this.link = value;
                    this.OnPropertyChanged("Link");
                }
            }
        }

        public CalendarEventTypes EventType
        {
            get { return this.eventType; }
            set
            {
                if (this.eventType != value)
                {
                    this.eventType = value;
                    this.OnPropertyChanged("EventType");
                    this.OnPropertyChanged("DateDisplay");
                }
            }
        }        

        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Builds a midnight date, so it matches stored dates only when they carry no time part; an
        /// invalid day, month or year makes the DateTime constructor throw.
        /// </summary>
        public bool IsVisibleOn(int Year, int Month, int Day)
        {
            DateTime checkDate = new DateTime(Year, Month, Day);

            switch (this.EventType)
            {
                case CalendarEventTypes.Single:
                    if (checkDate == this.StartDate)
                    {
                        return true;
                    }
                    break;
                case CalendarEventTypes.Repeat:
                    if (checkDate < this.StartDate)
                        return false;

                    if (checkDate > this.EndDate)
                        return false;

                    // Counts whole days from StartDate. With Offset 3, a date 6 days after the
                    // start passes and one 7 days after does not. An Offset of 1 or less skips
                    // this check.
                    if (this.Offset > 1)
                    {
                        if ((checkDate - this.StartDate).Days % this.Offset != 0)
                        {
                            return false;
                        }
                    }

                    // A weekday flag set to false hides the day even when the step matches.
                    if (!this.weekDays[(int)checkDate.DayOfWeek])
                    {
                        return false;
                    }

                    return true;
                    
                // List.Contains needs an exact DateTime match, time included.
                case CalendarEventTypes.Multiple:
                    if (this.Dates != null)
                    {
                        if (this.Dates.Contains(checkDate))
                        {
                            return true;
                        }
                    }
                    break;
            }


            return false;
        }

        /// <summary>
        /// Obsolete means the event lies wholly before dateToCompare. Single checks its start date
        /// and Repeat its end date. Multiple counts as obsolete only when no listed date is on or
        /// after dateToCompare, so an empty list is obsolete.
        /// </summary>
        public bool IsObsolete(DateTime dateToCompare)
        {            
            switch (this.EventType)
            {
                case CalendarEventTypes.Single:
                    if (this.StartDate < dateToCompare)
                    {
                        return true;
                    }
                    break;
                case CalendarEventTypes.Repeat:
                    if (this.EndDate < dateToCompare)
                    {
                        return true;
                    }
                    break;
                case CalendarEventTypes.Multiple:
                    foreach (DateTime date in Dates)
                    {
                        if (date >= dateToCompare)
                        {
                            return false;
                        }
                        
                    }
                    return true;                    
            }

            return false;
        }
    }
}
