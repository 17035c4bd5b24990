/*
 * Describes a radio-button field; its option list, default option and option serialization all
 * come from NGFormItemWithOptions, and only its Radio ItemType is set here.
 */
using ZalvaRo;

namespace NGPluginParagraphFormNS
{
    public class NGFormItemRadio : NGFormItemWithOptions
    {
        #region Constants

        public new const string TypeID = "Radio";

        #endregion Constants

        #region Constructor/Destructor

        public NGFormItemRadio()
        {
            itemType = NGFormItemRadio.TypeID;
        }

        #endregion Constructor/Destructor
    }
}
