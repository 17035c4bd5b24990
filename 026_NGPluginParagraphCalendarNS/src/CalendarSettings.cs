/*
 * Holds the colour scheme of the calendar paragraph: background and text colours for plain days,
 * event days, green, orange and red highlights and the selected day, plus a border and an inactive
 * colour. Each colour is a WPF Color property that raises PropertyChanged only when the value
 * changes. Each also has a string twin whose mapping attribute ties it to a lowercase key in the
 * paragraphcalendar domain. The twins convert between Color and web colour text through NGColor
 * and write through the typed setters, so loading stored settings updates bindings. The
 * constructor fills every colour with a fixed default and sets Id.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;

using ZalvaRo;

namespace NGPluginParagraphCalendarNS
{
    /// <summary>
    /// The class is mapped under the name NGCalendarSettings, and the mapped members are the
    /// Verbose string properties, not the Color properties.
    /// </summary>
    [NGObjectMappedAttribute("NGCalendarSettings")]
    public class CalendarSettings : NGSetting, INotifyPropertyChanged
    {
        /// <summary>
        /// The constructor assigns these fields directly, so the defaults raise no change
        /// notifications; later changes go through the properties to notify listeners.
        /// </summary>
        private Color backColorDay;
        private Color fontColorDay;
        private Color backColorEvent;
        private Color fontColorEvent;
        private Color backColorGreen;
        private Color fontColorGreen;
        private Color backColorOrange;
        private Color fontColorOrange;
        private Color backColorRed;
        private Color fontColorRed;
        private Color backColorSelected;
        private Color fontColorSelected;   
        private Color calendarBorderColor;
        private Color colorInactive;

        /// <summary>
        /// Each colour setter compares with the stored value first, so assigning an equal colour,
        /// such as when unchanged settings are loaded again, fires nothing.
        /// </summary>
        public Color BackColorDay
        {
            get { return this.backColorDay; }
            set
            {
                if (value != this.backColorDay)
                {
                    this.backColorDay = value;
                    this.OnPropertyChanged("BackColorDay");
                }
            }
        }

        public Color FontColorDay
        {
            get { return this.fontColorDay; }
            set
            {
                if (value != this.fontColorDay)
                {
                    this.fontColorDay = value;
                    this.OnPropertyChanged("FontColorDay");
                }
            }
        }

        /// <summary>
        /// Colours for a day that carries an event, separate from the plain-day pair above.
        /// </summary>
        public Color BackColorEvent
        {
            get { return this.backColorEvent; }
            set
            {
                if (value != this.backColorEvent)
                {
                    this.backColorEvent = value;
                    this.OnPropertyChanged("BackColorEvent");
                }
            }
        }

        public Color FontColorEvent
        {
            get { return this.fontColorEvent; }
            set
            {
                if (value != this.fontColorEvent)
                {
                    this.fontColorEvent = value;
                    this.OnPropertyChanged("FontColorEvent");
                }
            }
        }

        /// <summary>
        /// The green, orange and red highlights each have their own background and text colour, and
        /// each setter notifies only its own property name.
        /// </summary>
        public Color BackColorGreen
        {
            get { return this.backColorGreen; }
            set
            {
                if (value != this.backColorGreen)
                {
                    this.backColorGreen = value;
                    this.OnPropertyChanged("BackColorGreen");
                }
            }
        }

        public Color FontColorGreen
        {
            get { return this.fontColorGreen; }
            set
            {
                if (value != this.fontColorGreen)
                {
                    this.fontColorGreen = value;
                    this.OnPropertyChanged("FontColorGreen");
                }
            }
        }

        public Color BackColorOrange
        {
            get { return this.backColorOrange; }
            set
            {
                if (value != this.backColorOrange)
                {
                    this.backColorOrange = value;
                    this.OnPropertyChanged("BackColorOrange");
                }
            }
        }

        public Color FontColorOrange
        {
            get { return this.fontColorOrange; }
            set
            {
                if (value != this.fontColorOrange)
                {
                    this.fontColorOrange = value;
                    this.OnPropertyChanged("FontColorOrange");
                }
            }
        }

        public Color BackColorRed
        {
            get { return this.backColorRed; }
            set
            {
                if (value != this.backColorRed)
                {
                    this.backColorRed = value;
                    this.OnPropertyChanged("BackColorRed");
                }
            }
        }

        public Color FontColorRed
        {
            get { return this.fontColorRed; }
            set
            {
                if (value != this.fontColorRed)
                {
                    this.fontColorRed = value;
                    this.OnPropertyChanged("FontColorRed");
                }
            }
        }

        /// <summary>
        /// Colours for the currently selected day.
        /// </summary>
        public Color BackColorSelected
        {
            get { return this.backColorSelected; }
            set
            {
                if (value != this.backColorSelected)
                {
                    this.backColorSelected = value;
                    this.OnPropertyChanged("BackColorSelected");
                }
            }
        }

        public Color FontColorSelected
        {
            get { return this.fontColorSelected; }
            set
            {
                if (value != this.fontColorSelected)
                {
                    this.fontColorSelected = value;
                    this.OnPropertyChanged("FontColorSelected");
                }
            }
        }


        /// <summary>
        /// Border colour and inactive colour are single values, with no background and text pair.
        /// </summary>
        public Color CalendarBorderColor
        {
            get { return this.calendarBorderColor; }
            set
            {
                if (value != this.calendarBorderColor)
                {
                    this.calendarBorderColor = value;
                    this.OnPropertyChanged("CalendarBorderColor");
                }
            }
        }

        public Color ColorInactive
        {
            get { return this.colorInactive; }
            set
            {
                if (value != this.colorInactive)
                {
                    this.colorInactive = value;
                    this.OnPropertyChanged("ColorInactive");
                }
            }
        }

        /// <summary>
        /// Reading converts the colour to web text with ConvertRGBToWebColor. Writing parses it
        /// with ConvertWebColorToRGB, passing Colors.White, and assigns through BackColorDay so
        /// that property's notification fires.
        /// </summary>
        [NGObjectMappedPropertyAttribute("backcolorday", NGProperty.PropertyTypes.TypeString, Domain = "paragraphcalendar")]
        public string BackColorDayVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(this.BackColorDay); }
            set { this.BackColorDay = NGColor.ConvertWebColorToRGB(value, Colors.White); }
        }

        [NGObjectMappedPropertyAttribute("fontcolorday", NGProperty.PropertyTypes.TypeString, Domain = "paragraphcalendar")]
        public string FontColorDayVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(this.FontColorDay); }
            // Every Verbose setter passes Colors.White to the conversion, including those for text
            // colours whose defaults are dark, such as the 68,68,68 grey set for day text in the
            // constructor.
            set { this.FontColorDay = NGColor.ConvertWebColorToRGB(value, Colors.White); }
        }

        /// <summary>
        /// Each mapped key is the lowercase form of the Color property name, with no Verbose
        /// suffix.
        /// </summary>
        [NGObjectMappedPropertyAttribute("backcolorevent", NGProperty.PropertyTypes.TypeString, Domain = "paragraphcalendar")]
        public string BackColorEventVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(this.BackColorEvent); }
            set { this.BackColorEvent = NGColor.ConvertWebColorToRGB(value, Colors.White); }
        }

        [NGObjectMappedPropertyAttribute("fontcolorevent", NGProperty.PropertyTypes.TypeString, Domain = "paragraphcalendar")]
        public string FontColorEventVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(this.FontColorEvent); }
            set { this.FontColorEvent = NGColor.ConvertWebColorToRGB(value, Colors.White); }
        }

        [NGObjectMappedPropertyAttribute("backcolorgreen", NGProperty.PropertyTypes.TypeString, Domain = "paragraphcalendar")]
        public string BackColorGreenVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(this.BackColorGreen); }
            set { this.BackColorGreen = NGColor.ConvertWebColorToRGB(value, Colors.White); }
        }

        [NGObjectMappedPropertyAttribute("fontcolorgreen", NGProperty.PropertyTypes.TypeString, Domain = "paragraphcalendar")]
        public string FontColorGreenVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(this.FontColorGreen); }
            set { this.FontColorGreen = NGColor.ConvertWebColorToRGB(value, Colors.White); }
        }

        [NGObjectMappedPropertyAttribute("backcolororange", NGProperty.PropertyTypes.TypeString, Domain = "paragraphcalendar")]
        public string BackColorOrangeVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(this.BackColorOrange); }
            set { this.BackColorOrange = NGColor.ConvertWebColorToRGB(value, Colors.White); }
        }

        [NGObjectMappedPropertyAttribute("fontcolororange", NGProperty.PropertyTypes.TypeString, Domain = "paragraphcalendar")]
        public string FontColorOrangeVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(this.FontColorOrange); }
            set { this.FontColorOrange = NGColor.ConvertWebColorToRGB(value, Colors.White); }
        }

        [NGObjectMappedPropertyAttribute("backcolorred", NGProperty.PropertyTypes.TypeString, Domain = "paragraphcalendar")]
        public string BackColorRedVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(this.BackColorRed); }
            set { this.BackColorRed = NGColor.ConvertWebColorToRGB(value, Colors.White); }
        }

        [NGObjectMappedPropertyAttribute("fontcolorred", NGProperty.PropertyTypes.TypeString, Domain = "paragraphcalendar")]
        public string FontColorRedVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(this.FontColorRed); }
            set { this.FontColorRed = NGColor.ConvertWebColorToRGB(value, Colors.White); }
        }

        /// <summary>
        /// Border and inactive colours use the same conversion and the same domain as the day and
        /// highlight colours.
        /// </summary>
        [NGObjectMappedPropertyAttribute("calendarbordercolor", NGProperty.PropertyTypes.TypeString, Domain = "paragraphcalendar")]
        public string CalendarBorderColorVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(this.CalendarBorderColor); }
            set { this.CalendarBorderColor = NGColor.ConvertWebColorToRGB(value, Colors.White); }
        }

        [NGObjectMappedPropertyAttribute("colorinactive", NGProperty.PropertyTypes.TypeString, Domain = "paragraphcalendar")]
        public string ColorInactiveVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(this.ColorInactive); }
            set { this.ColorInactive = NGColor.ConvertWebColorToRGB(value, Colors.White); }
        }

        /// <summary>
        /// The selected-day pair is mapped last but follows the same pattern as the pairs above.
        /// </summary>
        [NGObjectMappedPropertyAttribute("backcolorselected", NGProperty.PropertyTypes.TypeString, Domain = "paragraphcalendar")]
        public string BackColorSelectedVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(this.BackColorSelected); }
            set { this.BackColorSelected = NGColor.ConvertWebColorToRGB(value, Colors.White); }
        }

        [NGObjectMappedPropertyAttribute("fontcolorselected", NGProperty.PropertyTypes.TypeString, Domain = "paragraphcalendar")]
        public string FontColorSelectedVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(this.FontColorSelected); }
            set { this.FontColorSelected = NGColor.ConvertWebColorToRGB(value, Colors.White); }
        }

        /// <summary>
        /// Defaults are a white day background with dark grey text and a mid grey event background
        /// with white text. Pale green, orange and red backgrounds each get a darker matching text
        /// shade. The selected day is blue with white text, and the border and inactive cells are
        /// very light greys.
        /// </summary>
        public CalendarSettings()
        {
            backColorDay = Color.FromRgb(255, 255, 255);
            fontColorDay = Color.FromRgb(68, 68, 68);

            backColorEvent = Color.FromRgb(130, 130, 130);
            fontColorEvent = Color.FromRgb(255, 255, 255);

            backColorGreen = Color.FromRgb(229, 238, 213);
            fontColorGreen = Color.FromRgb(139, 161, 93);

            backColorOrange = Color.FromRgb(255, 234, 218);
            fontColorOrange = Color.FromRgb(178, 122, 76);

            backColorRed = Color.FromRgb(243, 214, 213);
            fontColorRed = Color.FromRgb(166, 88, 38);

            backColorSelected = Color.FromRgb(87, 121, 163);
            fontColorSelected = Color.FromRgb(255, 255, 255);

            calendarBorderColor = Color.FromRgb(237, 237, 237);
            colorInactive = Color.FromRgb(247, 247, 247);

            // Id is not declared in this class; it is given the fixed value "calendar" for every
            // instance.
            Id = "calendar";
        }        
    }
}
