/*
 * Holds a ListBox, a list of NGBouquetItem objects and an int index together; the constructor
 * stores the three references as given and does not copy the list.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    public class DragDataBouquet
    {
        public ListBox InvokingControl;
        public List<NGBouquetItem> DraggedItems;
        public int DragIndex;

        public DragDataBouquet(ListBox invokingControl, List<NGBouquetItem> draggedItems, int dragIndex)
        {
            this.InvokingControl = invokingControl;
            this.DraggedItems = draggedItems;
            this.DragIndex = dragIndex;
        }
    }
}
