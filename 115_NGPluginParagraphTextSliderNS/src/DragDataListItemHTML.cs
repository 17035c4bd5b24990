using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphTextSliderNS
{
    /// <summary>
    /// informations about the drag process of a Listbox
    /// </summary>
    public class DragDataListItemHTML
    {
        /// <summary>
        /// the ListBox where drag has started
        /// </summary>
        public ListBox InvokingControl = null;

        /// <summary>
        /// dragged items
        /// </summary>
        public List<ListItemHTML> DraggedItems = null;

        /// <summary>
        /// item at mouse position
        /// </summary>
        public int DragIndex = -1;

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="invokingControl">the ListBox where drag has started</param>
        /// <param name="draggedItems">dragged items</param>
        /// <param name="dragIndex">item at mouse position</param>
        public DragDataListItemHTML(ListBox invokingControl, List<ListItemHTML> draggedItems, int dragIndex)
        {
            // Stores the arguments as given; null lists and an index of -1 are not rejected here,
            // so readers of these fields must check them.
            InvokingControl = invokingControl;
            DraggedItems = draggedItems;
            DragIndex = dragIndex;
        }
    }
}
