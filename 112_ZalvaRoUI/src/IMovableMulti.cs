/*
 * Contract for moving a list of named objects under one shared new parent.
 */
using System.Collections.Generic;

namespace ZalvaRo.UI
{
    public interface IMovableMulti
    {
        void MoveMulti(List<NGObjectNamed> objectsToMove, NGObjectNamed newParent);
    }
}
