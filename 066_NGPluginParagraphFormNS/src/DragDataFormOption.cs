/*
 * Bundles the ListBox a drag began in, the list of NGFormOption objects being dragged and an
 * integer DragIndex, so all three travel together as one drag data object.
 */
using ZalvaRo;
using System.Collections.Generic;
using System.Windows.Controls;

namespace NGPluginParagraphFormNS
{
    public class DragDataFormOption
    {
        public ListBox InvokingControl;
        public List<NGFormOption> DraggedItems;
        public int DragIndex;

        public DragDataFormOption(ListBox invokingControl, List<NGFormOption> draggedItems, int dragIndex)
        {
            this.InvokingControl = invokingControl;
            this.DraggedItems = draggedItems;
            this.DragIndex = dragIndex;
        }
    }
}
