/*
 * Tab group container that owns one NGSettingsTabs object. Clone copies those settings into the
 * new tab's own instance and copies UseLocalSettings, which the base CloneTo does not handle. It
 * then lets CloneTo copy the caption, the visibility fields and cloned Items.
 */
using System.Windows;

namespace ZalvaRo
{
    /// <summary>
    /// Zusammenfassung für NGContainerContainerTab
    /// </summary>
    public class NGParagraphContainerContainerTab : NGParagraphContainerContainer
    {

        private NGSettingsTabs settings;
        /// <summary>
        /// Stylesettings des Tabs
        /// </summary>
        public NGSettingsTabs Settings
        {
            get { return this.settings; }
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public NGParagraphContainerContainerTab()
        {
            this.settings = new NGSettingsTabs();
        }

        public override NGParagraphContainerContainer Clone()
        {
            NGParagraphContainerContainerTab clone = new NGParagraphContainerContainerTab();
            this.settings.ClonePropertiesTo(clone.settings);
            clone.UseLocalSettings = this.UseLocalSettings;
            // The clone keeps the UID its own constructor created, because CloneTo copies no UID.
            this.CloneTo(clone);
            return clone;
        }
    }
}
