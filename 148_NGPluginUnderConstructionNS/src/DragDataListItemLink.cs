using System.Collections.Generic;

using System.Windows.Controls;

namespace NGPluginUnderConstructionNS
{
    /// <summary>
    /// Hilfsklasse f&uuml;r das Drag'n'drop der Gegenst&auml;nde.
    /// Dient zur Speicherung der Zusatzdaten.
    /// </summary>
    public class DragDataListItemLink
    {
        public ListBox InvokingControl;

        public List<ListItemLink> DraggedItems;

        public int DragIndex;

        public DragDataListItemLink(ListBox invokingControl, List<ListItemLink> draggedItems, int dragIndex)
        {
            this.InvokingControl = invokingControl;
            this.DraggedItems = draggedItems;
            this.DragIndex = dragIndex;
        }
    }
}
