/*
 * Bundles a source list box, a list of dragged items and an index into one object, storing the
 * constructor's arguments as given.
 */
using System.Windows.Controls;
using System.Collections.Generic;

namespace NGPluginParagraphListNS
{
	public class DragDataListItemHTML
	{
		public ListBox InvokingControl;
		public List<ListItemHTML> DraggedItems;
		public int DragIndex;

		public DragDataListItemHTML(ListBox invokingControl, List<ListItemHTML> draggedItems, int dragIndex)
		{
			InvokingControl = invokingControl;
			// Stores the caller's list reference without copying, so later changes to that list
			// show here.
			DraggedItems = draggedItems;
			DragIndex = dragIndex;
		}
	}
}
