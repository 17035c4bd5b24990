/*
 * Bundles the ListBox a drag began in, the list of NGFormItem objects being dragged and an integer
 * DragIndex, so all three travel together as one drag data object.
 */
using ZalvaRo;
using System.Collections.Generic;
using System.Windows.Controls;

namespace NGPluginParagraphFormNS
{
    public class DragDataFormItem
    {
        public ListBox InvokingControl;
        public List<NGFormItem> DraggedItems;
        public int DragIndex;

        public DragDataFormItem(ListBox invokingControl, List<NGFormItem> draggedItems, int dragIndex)
        {
            this.InvokingControl = invokingControl;
            this.DraggedItems = draggedItems;
            this.DragIndex = dragIndex;
        }
    }
}
