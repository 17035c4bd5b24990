/*
 * Pairs a Control with one NGObjectNamed; both fields are public and stay writable after
 * construction, and neither is checked for null.
 */
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    public class DragDataNamedObject
    {
        public Control InvokingControl;
        public NGObjectNamed DraggedObject;
        public DragDataNamedObject(Control invokingControl, NGObjectNamed draggedObject)
        {
            this.InvokingControl = invokingControl;
            this.DraggedObject = draggedObject;
        }
    }
}
