/*
 * Accordion group container that owns one NGSettingsAccordion for its lifetime. Clone copies those
 * settings into the clone's own instance, then UseLocalSettings, which the base CloneTo leaves
 * out, then the base fields and deep-cloned Items.
 */
using System.Windows;

namespace ZalvaRo
{
    /// <summary>
    /// Zusammenfassung für NGContainerContainerAccordion
    /// </summary>
    public class NGParagraphContainerContainerAccordion : NGParagraphContainerContainer
    {
        private NGSettingsAccordion settings;
        /// <summary>
        /// Stylesettings des accordions
        /// </summary>
        public NGSettingsAccordion Settings
        {
            get { return this.settings; }
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public NGParagraphContainerContainerAccordion()
        {
            this.settings = new NGSettingsAccordion();
        }

        public override NGParagraphContainerContainer Clone()
        {
            NGParagraphContainerContainerAccordion clone = new NGParagraphContainerContainerAccordion();
            // Copies into the clone's existing settings object, because Settings has no setter.
            this.settings.ClonePropertiesTo(clone.settings);
            clone.UseLocalSettings = this.UseLocalSettings;
            this.CloneTo(clone);
            return clone;
        }
    }
}
