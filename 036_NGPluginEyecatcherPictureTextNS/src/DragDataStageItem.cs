/*
 * Bundles a list of dragged stage items with an integer drag index into one object; the
 * constructor sets both.
 */
using System.Collections.Generic;

namespace NGPluginEyecatcherPictureTextNS
{
    public class DragDataStageItem
    {
        public List<StageItem> DraggedItems;
        public int DragIndex;

        public DragDataStageItem(List<StageItem> draggedItems, int dragIndex)
        {
            DraggedItems = draggedItems;
            DragIndex = dragIndex;
        }
    }
}
