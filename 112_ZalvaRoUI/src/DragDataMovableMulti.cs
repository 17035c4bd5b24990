/*
 * Pairs an IMovableMulti with a list of NGObjectNamed; the list is kept by reference, so later
 * changes by the caller show here too.
 */
using System.Collections.Generic;

namespace ZalvaRo.UI
{
    public class DragDataMovableMulti
    {
        public IMovableMulti InvokingControl;
        public List<NGObjectNamed> MovedObjects;

        public DragDataMovableMulti(IMovableMulti invokingControl, List<NGObjectNamed> movedObjects)
        {
            this.InvokingControl = invokingControl;
            this.MovedObjects = movedObjects;
        }
    }
}
