/*
 * Contract for moving a list of untyped items into a new paragraph stream, given their original
 * one.
 */
using System.Collections.Generic;

namespace ZalvaRo.UI
{
    public interface IMovableParagraphsOrContainersMulti
    {
        void MoveMulti(List<object> itemsToMove, NGParagraphStream newParent, NGParagraphStream originalParent);
    }
}
