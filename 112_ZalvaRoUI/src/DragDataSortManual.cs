/*
 * Generic holder of a ListBox, a List<T> and an int index; T has no constraint, so any item type
 * fits, and each closed T is a distinct class.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    public class DragDataSortManual<T>
    {
        public ListBox InvokingControl;
        public List<T> DraggedItems;
        public int DragIndex;

        public DragDataSortManual(ListBox invokingControl, List<T> draggedItems, int dragIndex)
        {
            this.InvokingControl = invokingControl;
            this.DraggedItems = draggedItems;
            this.DragIndex = dragIndex;
        }
    }
}
