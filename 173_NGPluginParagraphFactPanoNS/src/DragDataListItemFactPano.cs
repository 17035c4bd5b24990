/*
 * Bundles a source list box, the list items being dragged and an integer index into one object,
 * and the constructor only copies its three arguments into public fields.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace NGPluginParagraphFactPanoNS
{
    public class DragDataListItemFactPano
    {
        public ListBox InvokingControl;
        public List<ListItemFactPano> DraggedItems;
        public int DragIndex;

        public DragDataListItemFactPano(ListBox invokingControl, List<ListItemFactPano> draggedItems, int dragIndex)
        {
            InvokingControl = invokingControl;
            DraggedItems = draggedItems;
            DragIndex = dragIndex;
        }
    }
}
