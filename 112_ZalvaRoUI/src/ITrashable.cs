/*
 * Contract for trashing a single named object, with no result returned.
 */
namespace ZalvaRo.UI
{
    public interface ITrashable
    {
        void Trash(NGObjectNamed objectToTrash);


    }
}
