/*
 * Supplies the plugin's fixed set of button styles as NGButtonStyle objects, each pairing the one
 * shared StyleDictionary with a style key string. The ButtonStyles getter builds a new list on
 * every read. Because every entry takes StyleDictionary.Instance, the dictionary is created on the
 * first read and then reused by all styles.
 */
using NGPluginButtonNS;
using System.Collections.Generic;

namespace NGPluginbuttonStylesBasicNS
{
    /// <summary>
    /// Button styles collection.
    /// </summary>
    public class NGButtonStyleCollection : IButtonStyleCollection
    {
        /// <summary>
        /// Holds the list built by the most recent read of ButtonStyles; the first read replaces
        /// the initial empty list.
        /// </summary>
        private List<NGButtonStyle> buttonStyles = new List<NGButtonStyle>();
        public List<NGButtonStyle> ButtonStyles
        {
            // Each read creates a new list of 32 styles and overwrites the field. Changes a caller
            // makes to a returned list therefore do not appear in later reads. The order of the
            // Add calls is the order callers see.
            get
            {
                buttonStyles = new List<NGButtonStyle>();
                // The first Instance access here creates the singleton dictionary if nothing else
                // has done so yet.
                buttonStyles.Add(new NGButtonStyle(StyleDictionary.Instance, "bluesteel"));
                buttonStyles.Add(new NGButtonStyle(StyleDictionary.Instance, "bluesteelball"));
                buttonStyles.Add(new NGButtonStyle(StyleDictionary.Instance, "badge"));
                buttonStyles.Add(new NGButtonStyle(StyleDictionary.Instance, "greenstars"));
                buttonStyles.Add(new NGButtonStyle(StyleDictionary.Instance, "redsticker"));
                buttonStyles.Add(new NGButtonStyle(StyleDictionary.Instance, "greenpeel"));
                buttonStyles.Add(new NGButtonStyle(StyleDictionary.Instance, "redpeel"));
                buttonStyles.Add(new NGButtonStyle(StyleDictionary.Instance, "graypeel"));
                buttonStyles.Add(new NGButtonStyle(StyleDictionary.Instance, "bluepeel"));
                buttonStyles.Add(new NGButtonStyle(StyleDictionary.Instance, "greenbubble"));
                buttonStyles.Add(new NGButtonStyle(StyleDictionary.Instance, "cloud"));
                buttonStyles.Add(new NGButtonStyle(StyleDictionary.Instance, "goldensun"));
                buttonStyles.Add(new NGButtonStyle(StyleDictionary.Instance, "purpleegg"));
                buttonStyles.Add(new NGButtonStyle(StyleDictionary.Instance, "theweb"));
                buttonStyles.Add(new NGButtonStyle(StyleDictionary.Instance, "themail"));
                buttonStyles.Add(new NGButtonStyle(StyleDictionary.Instance, "graysteel"));
                buttonStyles.Add(new NGButtonStyle(StyleDictionary.Instance, "comment"));
                buttonStyles.Add(new NGButtonStyle(StyleDictionary.Instance, "weather"));
                buttonStyles.Add(new NGButtonStyle(StyleDictionary.Instance, "stop"));
                buttonStyles.Add(new NGButtonStyle(StyleDictionary.Instance, "stamp"));
                buttonStyles.Add(new NGButtonStyle(StyleDictionary.Instance, "jagged"));
                buttonStyles.Add(new NGButtonStyle(StyleDictionary.Instance, "redglass"));
                buttonStyles.Add(new NGButtonStyle(StyleDictionary.Instance, "iceglass"));
                buttonStyles.Add(new NGButtonStyle(StyleDictionary.Instance, "yellowcircle"));
                buttonStyles.Add(new NGButtonStyle(StyleDictionary.Instance, "candy"));
                buttonStyles.Add(new NGButtonStyle(StyleDictionary.Instance, "leaf"));
                buttonStyles.Add(new NGButtonStyle(StyleDictionary.Instance, "glow"));
                buttonStyles.Add(new NGButtonStyle(StyleDictionary.Instance, "ribbon"));
                buttonStyles.Add(new NGButtonStyle(StyleDictionary.Instance, "redribbon"));
                buttonStyles.Add(new NGButtonStyle(StyleDictionary.Instance, "blox"));
                buttonStyles.Add(new NGButtonStyle(StyleDictionary.Instance, "bow"));
                buttonStyles.Add(new NGButtonStyle(StyleDictionary.Instance, "circle"));
                // Returns the field itself, so a caller that still holds this list keeps it after
                // a later read replaces the field.
                return buttonStyles;
            }
        }
    }
}
