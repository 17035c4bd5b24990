/*
 * Column container whose Clone creates a new NGParagraphContainerColumn and fills it through the
 * inherited CloneTo, so copies keep the column type.
 */
using System.Windows;

namespace ZalvaRo
{
    /// <summary>
    /// Zusammenfassung für NGContainerColumn
    /// </summary>
    public class NGParagraphContainerColumn : NGParagraphContainer
    {
        public override NGParagraphContainer Clone()
        {
            NGParagraphContainer newContainer = new NGParagraphContainerColumn();
            this.CloneTo(newContainer);
            return newContainer;
        }
    }
}
