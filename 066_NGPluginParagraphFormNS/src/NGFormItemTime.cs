using ZalvaRo;

namespace NGPluginParagraphFormNS
{
    /// <summary>
    /// Time field; its default is shown exactly as stored.
    /// </summary>
    public class NGFormItemTime : NGFormItemWithDefaultValue
    {
        #region Constants

        public new const string TypeID = "Time";

        #endregion Constants

        #region Constructor/Destructor

        public NGFormItemTime()
        {
            itemType = NGFormItemTime.TypeID;
        }

        #endregion Constructor/Destructor
    }
}
