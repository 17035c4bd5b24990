/*
 * Contract for trashing a whole list of named objects in one call.
 */
using System.Collections.Generic;

namespace ZalvaRo.UI
{
    public interface ITrashableMulti
    {
        void TrashMulti(List<NGObjectNamed> objectsToTrash);


    }
}
