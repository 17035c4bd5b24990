/*
 * Describes a drag-and-drop form item that adds nothing beyond the shared caption and mandatory
 * settings except fixing its ItemType to DragDrop.
 */
using ZalvaRo;

namespace NGPluginParagraphFormNS
{
    public class NGFormItemDragDrop : NGFormItem
    {
        #region Constants

        public new const string TypeID = "DragDrop";

        #endregion Constants

        #region Constructor/Destructor

        public NGFormItemDragDrop()
        {
            itemType = NGFormItemDragDrop.TypeID;
        }

        #endregion Constructor/Destructor
    }
}
