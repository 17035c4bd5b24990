/*
 * Describes a headline form item that adds nothing beyond the shared caption and mandatory
 * settings except its Headline ItemType.
 */
using ZalvaRo;

namespace NGPluginParagraphFormNS
{
    public class NGFormItemHeadline : NGFormItem
    {
        #region Constants

        public new const string TypeID = "Headline";

        #endregion Constants

        #region Constructor/Destructor

        public NGFormItemHeadline()
        {
            itemType = NGFormItemHeadline.TypeID;
        }

        #endregion Constructor/Destructor
    }
}
