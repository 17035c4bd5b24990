/*
 * Carries the state of a drag that starts in a ListBox: the source control, the dragged
 * ListItemHTML entries and an index, all filled by the constructor.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace NGPluginParagraphTextChangerNS
{
    public class DragDataListItemHTML
    {
        public ListBox InvokingControl;
        public List<ListItemHTML> DraggedItems;

        public int DragIndex;

        public DragDataListItemHTML(ListBox invokingControl, List<ListItemHTML> draggedItems, int dragIndex)
        {
            InvokingControl = invokingControl;
            DraggedItems = draggedItems;
            DragIndex = dragIndex;
        }
    }
}
