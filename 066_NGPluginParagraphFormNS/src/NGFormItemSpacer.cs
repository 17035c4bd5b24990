/*
 * Describes a spacer form item that adds nothing beyond the shared caption and mandatory settings
 * except its Spacer ItemType.
 */
using ZalvaRo;

namespace NGPluginParagraphFormNS
{
    public class NGFormItemSpacer : NGFormItem
    {
        #region Constants

        public new const string TypeID = "Spacer";

        #endregion Constants

        #region Constructor/Destructor

        public NGFormItemSpacer()
        {
            itemType = NGFormItemSpacer.TypeID;
        }

        #endregion Constructor/Destructor
    }
}
