/*
 * Groups a list box, a list of slide items and an index into one object; the constructor stores
 * each argument unchanged in a public field.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace NGPluginParagraphSliderNS
{
    public class DragDataListItemSlide
    {
        public ListBox InvokingControl;
        public List<ListItemSlide> DraggedItems;
        public int DragIndex;

        public DragDataListItemSlide(ListBox invokingControl, List<ListItemSlide> draggedItems, int dragIndex)
        {
            InvokingControl = invokingControl;
            DraggedItems = draggedItems;
            DragIndex = dragIndex;
        }
    }
}
