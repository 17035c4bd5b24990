/*
 * Holds an IMovableParagraphsOrContainersMulti, a list of untyped items and the NGParagraphStream
 * passed as originalParent. MovedItems is a List<object>, so code that reads it must test each
 * item's type before using it.
 */
using System.Collections.Generic;

namespace ZalvaRo.UI
{
    public class DragDataMovableParagraphsOrContainersMulti
    {
        public NGParagraphStream OriginalParent;
        public IMovableParagraphsOrContainersMulti InvokingControl;
        public List<object> MovedItems;

        public DragDataMovableParagraphsOrContainersMulti(IMovableParagraphsOrContainersMulti invokingControl, List<object> movedItems, NGParagraphStream originalParent)
        {
            this.InvokingControl = invokingControl;
            this.MovedItems = movedItems;
            this.OriginalParent = originalParent;
        }
    }
}
