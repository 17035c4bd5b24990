/*
 * Describes an info form item that adds nothing beyond the shared caption and mandatory settings
 * except its Info ItemType.
 */
using ZalvaRo;

namespace NGPluginParagraphFormNS
{
    public class NGFormItemInfo : NGFormItem
    {
        #region Constants

        public new const string TypeID = "Info";

        #endregion Constants

        #region Constructor/Destructor

        public NGFormItemInfo()
        {
            itemType = NGFormItemInfo.TypeID;
        }

        #endregion Constructor/Destructor
    }
}
