using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Base control for layout configuration settings
    /// </summary>
    public class LayoutConfigControl : UserControl
    {
        /// <summary>
        /// Control id
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Current session object
        /// </summary>
        public NGSession Session { get; set; }

        /// <summary>
        /// Method to append control based values to the config dictionary
        /// </summary>
        /// <param name="configDictionary">Dictionary to write to</param>
        public virtual void AppendToSettings(Dictionary<string, string> configDictionary)
        {
        }

        /// <summary>
        /// Method to read dictionary settings from config dictionary
        /// </summary>
        /// <param name="configDictionary">Dictionary to update control values</param>
        public virtual void ReadFromSettings(Dictionary<string, string> configDictionary)
        {

        }
    }
}
