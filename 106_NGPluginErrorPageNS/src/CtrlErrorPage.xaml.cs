/*
 * Carries the state of a drag that starts in a ListBox: the source list, the ListItemLink items
 * being dragged and an index, all filled by the constructor.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginErrorPageNS
{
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
