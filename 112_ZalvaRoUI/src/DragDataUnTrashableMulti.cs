/*
 * Pairs an IUnTrashableMulti with a list of NGObjectNamed kept by reference; it has the same shape
 * as DragDataTrashableMulti but is a separate type.
 */
using System.Collections.Generic;

namespace ZalvaRo.UI
{
    public class DragDataUnTrashableMulti
    {
        public IUnTrashableMulti InvokingControl;
        public List<NGObjectNamed> DraggedObjects;
        public DragDataUnTrashableMulti(IUnTrashableMulti invokingControl, List<NGObjectNamed> draggedObjects)
        {
            this.InvokingControl = invokingControl;
            this.DraggedObjects = draggedObjects;
        }
    }
}
