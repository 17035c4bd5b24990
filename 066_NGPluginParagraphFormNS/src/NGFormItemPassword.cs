/*
 * Describes a password form item that adds nothing beyond the shared caption and mandatory
 * settings except its Password ItemType.
 */
using ZalvaRo;

namespace NGPluginParagraphFormNS
{
    public class NGFormItemPassword : NGFormItem
    {
        #region Constants

        public new const string TypeID = "Password";

        #endregion Constants

        #region Constructor/Destructor

        public NGFormItemPassword()
        {
            itemType = NGFormItemPassword.TypeID;
        }

        #endregion Constructor/Destructor
    }
}
