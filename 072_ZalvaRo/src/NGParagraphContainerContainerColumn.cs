/*
 * Column group container that holds one NGSettingsColumns object and can start with empty
 * NGParagraphContainerColumn children. Clone copies the settings and UseLocalSettings, then the
 * base fields and Items.
 */
using System.Windows;

namespace ZalvaRo
{
    /// <summary>
    /// Zusammenfassung für NGContainerContainerColumn
    /// </summary>
    public class NGParagraphContainerContainerColumn : NGParagraphContainerContainer
    {
        private NGSettingsColumns settings;
        /// <summary>
        /// Settings für die Columns (Farben, Layout, etc.)
        /// </summary>
        public NGSettingsColumns Settings
        {
            get { return this.settings; }
        }

        /// <summary>
        /// Standardkonstruktor
        /// </summary>
        public NGParagraphContainerContainerColumn() : base()
        {
            this.settings = new NGSettingsColumns();
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="columns">mit so vielen Spalten initialisieren</param>
        public NGParagraphContainerContainerColumn(int columns) : this()
        {
            // Runs after this() has set up Items and settings. A count of 3 adds three columns;
            // zero or a negative count adds none.
            for (int index = 0; index < columns; index++)
            {
                this.Items.Add(new NGParagraphContainerColumn());
            }
        }

        public override NGParagraphContainerContainer Clone()
        {
            // Uses the parameterless constructor. The base CloneTo clears Items and re-adds a
            // clone of each source column, so the column count matches the source.
            NGParagraphContainerContainerColumn clone = new NGParagraphContainerContainerColumn();
            this.settings.ClonePropertiesTo(clone.settings);
            clone.UseLocalSettings = this.UseLocalSettings;
            this.CloneTo(clone);
            return clone;
        }
    }
}
