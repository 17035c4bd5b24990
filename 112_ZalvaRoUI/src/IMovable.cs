/*
 * Contract for moving one named object under a new parent object.
 */
namespace ZalvaRo.UI
{
    public interface IMovable
    {
        void Move(NGObjectNamed objectToMove, NGObjectNamed newParent);
    }
}
