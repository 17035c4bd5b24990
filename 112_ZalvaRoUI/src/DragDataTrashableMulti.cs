/*
 * Pairs an ITrashableMulti with a list of NGObjectNamed; the list is kept by reference, so an
 * empty or null list passes through unchanged.
 */
using System.Collections.Generic;

namespace ZalvaRo.UI
{
    public class DragDataTrashableMulti
    {
        public ITrashableMulti InvokingControl;
        public List<NGObjectNamed> DraggedObjects;

        public DragDataTrashableMulti(ITrashableMulti invokingControl, List<NGObjectNamed> draggedObjects)
        {
            this.InvokingControl = invokingControl;
            this.DraggedObjects = draggedObjects;
        }
    }
}
