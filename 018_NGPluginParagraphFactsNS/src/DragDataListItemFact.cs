/*
 * Holds one drag operation's data: the source list box, the fact items being dragged and an
 * integer drag index, all assigned as given by the constructor.
 */
using System.Collections.Generic;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows;

namespace NGPluginParagraphFactsNS
{
    public class DragDataListItemFact
    {
        public ListBox InvokingControl;
        public List<ListItemFact> DraggedItems;
        public int DragIndex;

        public DragDataListItemFact(ListBox invokingControl, List<ListItemFact> draggedItems, int dragIndex)
        {
            InvokingControl = invokingControl;
            DraggedItems = draggedItems;
            DragIndex = dragIndex;
        }
    }
}
