/*
 * Resource dictionary for the plugin's localized strings, with a lazily created shared instance.
 * The comma-separated month and day name strings are split into arrays on first read and cached.
 */
using System;
using System.Windows;

namespace NGPluginParagraphCalendarViewNS
{
    public partial class PluginResources : ResourceDictionary
    {
        static PluginResources instance;

        public PluginResources() : base()
        {
            InitializeComponent();
        }

        string[] monthsLong;
        public string[] MonthsLong
        {
            get
            {
                if (monthsLong == null)
                {
                    // The order of names sets their meaning: ComboBoxMonth shows entry 0 as month
                    // 1.
                    monthsLong = ((string)this["monthsLong"]).Split(',');
                }
                return monthsLong;
            }
        }

        string[] daysShort;
        public string[] DaysShort
        {
            get
            {
                if (daysShort == null)
                {
                    daysShort = ((string)this["daysShort"]).Split(',');
                }
                return daysShort;
            }
        }

        static public PluginResources Instance
        {
            get 
            {
                // Created on first access; the factory builds its own separate instance, so the
                // two do not share cached arrays.
                if (instance == null)
                {
                    instance = new PluginResources();
                }
                return instance; 
            }
        }
    }
}
