
/*
 * Pairs an IMovable with one NGObjectNamed; both are stored as passed, with no null checks.
 */
namespace ZalvaRo.UI
{
    public class DragDataMovable
    {
        public IMovable InvokingControl;
        public NGObjectNamed MovedObject;

        public DragDataMovable(IMovable invokingControl, NGObjectNamed movedObject)
        {
            this.InvokingControl = invokingControl;
            this.MovedObject = movedObject;
        }
    }
}
