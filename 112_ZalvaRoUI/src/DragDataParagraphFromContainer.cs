/*
 * Holds an NGParagraphStream, an NGParagraphContainerContainer and an NGParagraphContainer, along
 * with a list of NGPluginParagraph items and an int index. All five values are stored exactly as
 * passed. Nothing here ties DraggedItems to ParagraphContainer or bounds DragIndex, so keeping
 * them consistent is up to the caller.
 */
using System.Collections.Generic;

namespace ZalvaRo.UI
{
    public class DragDataParagraphFromContainer
    {
        public NGParagraphStream ParagraphStream;
        public NGParagraphContainerContainer ParagraphContainerContainer;
        public NGParagraphContainer ParagraphContainer;
        public List<NGPluginParagraph> DraggedItems;
        public int DragIndex;

        public DragDataParagraphFromContainer(NGParagraphStream paragraphStream, NGParagraphContainerContainer paragraphContainerContainer, NGParagraphContainer paragraphContainer, List<NGPluginParagraph> draggedItems, int dragIndex)
        {
            this.ParagraphStream = paragraphStream;
            this.ParagraphContainerContainer = paragraphContainerContainer;
            this.ParagraphContainer = paragraphContainer;
            this.DraggedItems = draggedItems;
            this.DragIndex = dragIndex;
        }
    }
}
