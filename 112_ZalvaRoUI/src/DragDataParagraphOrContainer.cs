/*
 * Holds an NGParagraphStream, an untyped item list and an int index; because DraggedItems is a
 * List<object>, each item's type must be tested when it is read.
 */
using System.Collections.Generic;

namespace ZalvaRo.UI
{
    public class DragDataParagraphOrContainer
    {
        public NGParagraphStream ParagraphStream;
        public List<object> DraggedItems;
        public int DragIndex;

        public DragDataParagraphOrContainer(NGParagraphStream paragraphStream, List<object> draggedItems, int dragIndex)
        {
            this.ParagraphStream = paragraphStream;
            this.DraggedItems = draggedItems;
            this.DragIndex = dragIndex;
        }
    }
}
