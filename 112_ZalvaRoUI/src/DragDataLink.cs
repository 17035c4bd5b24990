/*
 * Pairs a Control with one NGObjectNamed; the constructor assigns both as given and checks neither
 * for null.
 */
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    public class DragDataLink
    {
        public Control InvokingControl;
        public NGObjectNamed LinkedObject;
        public DragDataLink(Control invokingControl, NGObjectNamed linkedObject)
        {
            this.InvokingControl = invokingControl;
            this.LinkedObject = linkedObject;
        }
    }
}
