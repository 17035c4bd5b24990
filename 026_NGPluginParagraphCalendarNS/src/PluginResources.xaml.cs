/*
 * Resource dictionary loaded from its XAML and reached through one lazily created shared instance,
 * with two comma-separated resource strings exposed as cached arrays.
 */
using System.Windows;

namespace NGPluginParagraphCalendarNS
{
    /// <summary>
    /// PluginResources
    /// </summary>
    public partial class PluginResources: ResourceDictionary
    {
        private static PluginResources instance;
        private string[] monthsLong;
        private string[] daysShort;

        /// <summary>
        /// Constructor
        /// </summary>
        public PluginResources()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Months long
        /// </summary>
        public string[] MonthsLong
        {
            get 
            {
                // The monthsLong string is split on commas once and the array reused;
                // ComboBoxMonth uses it as its items with Month = index + 1, so the first name is
                // month 1 and the list is expected to hold twelve names.
                if (monthsLong == null)
                {
                    monthsLong = ((string)this["monthsLong"]).Split(new char[] { ',' });
                }
                return monthsLong; 
            }
        }

        /// <summary>
        /// Days short
        /// </summary>
        public string[] DaysShort
        {
            get
            {
                if (daysShort == null)
                {
                    daysShort = ((string)this["daysShort"]).Split(new char[] { ',' });
                }
                return daysShort;
            }
        }

        /// <summary>
        /// Implementation of the singleton pattern.
        /// </summary>
        public static PluginResources Instance
        {
            get
            {
                // Created on first access; the command definitions and ComboBoxMonth both read
                // through this single instance.
                if (instance == null)
                {
                    instance = new PluginResources();
                }
                return instance;
            }
        }
    }
}
