/*
 * Contract for untrashing a list of named objects under a given parent.
 */
using System.Collections.Generic;

namespace ZalvaRo.UI
{
    public interface IUnTrashableMulti
    {
        void UnTrashMulti(List<NGObjectNamed> objectsToUnTrash, NGObjectNamed parentToUntrashTo);        
    }
}
