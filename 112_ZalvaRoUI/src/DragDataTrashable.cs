
/*
 * Pairs an ITrashable with one NGObjectNamed and stores both as passed, without null checks.
 */
namespace ZalvaRo.UI
{
	public class DragDataTrashable
	{
		public ITrashable InvokingControl;
		public NGObjectNamed DraggedObject;

		public DragDataTrashable(ITrashable invokingControl, NGObjectNamed draggedObject)
		{
			this.InvokingControl = invokingControl;
			this.DraggedObject = draggedObject;
		}
	}
}
