/*
 * Holds an NGParagraphStream, an NGParagraphContainerContainer, a list of NGParagraphContainer
 * items and an int index. The constructor stores each argument unchanged, and DragIndex is never
 * checked against the list or either container, so it may be negative or out of range.
 */
using System.Collections.Generic;

namespace ZalvaRo.UI
{
    public class DragDataParagraphContainer
    {
        public NGParagraphStream ParagraphStream;
        public NGParagraphContainerContainer ParagraphContainerContainer;
        public List<NGParagraphContainer> DraggedItems;
        public int DragIndex;
        
        public DragDataParagraphContainer(NGParagraphStream paragraphStream, NGParagraphContainerContainer paragraphContainerContainer, List<NGParagraphContainer> draggedItems, int dragIndex)
        {
            this.ParagraphStream = paragraphStream;
            this.ParagraphContainerContainer = paragraphContainerContainer;
            this.DraggedItems = draggedItems;
            this.DragIndex = dragIndex;
        }
    }
}
