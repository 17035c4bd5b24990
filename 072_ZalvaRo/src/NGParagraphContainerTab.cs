/*
 * Tab container whose Clone returns a new NGParagraphContainerTab filled by the inherited CloneTo,
 * so copies keep the tab type.
 */
using System.Windows;

namespace ZalvaRo
{
    /// <summary>
    /// Zusammenfassung für NGContainerTab
    /// </summary>
    public class NGParagraphContainerTab : NGParagraphContainer
    {
        public override NGParagraphContainer Clone()
        {
            NGParagraphContainer newContainer = new NGParagraphContainerTab();
            this.CloneTo(newContainer);
            return newContainer;
        }
    }
}
