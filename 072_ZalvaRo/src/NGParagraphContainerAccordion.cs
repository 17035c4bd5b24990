/*
 * Extends NGParagraphContainer with an open-on-startup flag and keeps it through cloning: Clone
 * creates a fresh accordion and passes it to CloneTo, which runs the base copy and then copies the
 * flag.
 */
using System.Windows;

namespace ZalvaRo
{
    /// <summary>
    /// Zusammenfassung für NGContainerAccordion
    /// </summary>
    public class NGParagraphContainerAccordion : NGParagraphContainer
    {
        private bool openOnStartup;

        /// <summary>
        /// das Element soll bei jedem Öffnen der Seite sichtbar sein
        /// </summary>
        public bool OpenOnStartup
        {
            get { return this.openOnStartup; }
            set { this.openOnStartup = value; OnPropertyChanged("OpenOnStartup"); }
        }

        public override void CloneTo(NGParagraphContainer clone)
        {
            base.CloneTo(clone);
            // A target of any other container type gets only the base copy, and the flag is
            // skipped.
            NGParagraphContainerAccordion accordionClone = clone as NGParagraphContainerAccordion;
            if (accordionClone != null)
            {
                // Writes the field directly, so the clone raises no PropertyChanged for
                // OpenOnStartup.
                accordionClone.openOnStartup = this.openOnStartup;
            }
        }

        public override NGParagraphContainer Clone()
        {
            NGParagraphContainer newContainer = new NGParagraphContainerAccordion();
            this.CloneTo(newContainer);
            return newContainer;
        }
    }
}
