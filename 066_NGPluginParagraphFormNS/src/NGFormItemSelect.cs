/*
 * Describes a select field; its option list, default option and option serialization all come from
 * NGFormItemWithOptions, and only its Select ItemType is set here.
 */
using ZalvaRo;

namespace NGPluginParagraphFormNS
{
    public class NGFormItemSelect : NGFormItemWithOptions
    {
        #region Constants

        public new const string TypeID = "Select";

        #endregion Constants

        #region Constructor/Destructor

        public NGFormItemSelect()
        {
            itemType = NGFormItemSelect.TypeID;
        }
        #endregion Constructor/Destructor
    }
}
