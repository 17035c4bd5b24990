/*
 * Describes a line form item that adds nothing beyond the shared caption and mandatory settings
 * except its Line ItemType.
 */
using ZalvaRo;

namespace NGPluginParagraphFormNS
{
    public class NGFormItemLine : NGFormItem
    {
        #region Constants

        public new const string TypeID = "Line";

        #endregion Constants

        #region Constructor/Destructor

        public NGFormItemLine()
        {
            itemType = NGFormItemLine.TypeID;
        }

        #endregion Constructor/Destructor
    }
}
