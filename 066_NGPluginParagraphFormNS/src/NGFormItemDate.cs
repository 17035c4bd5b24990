/*
 * Describes a date field whose default is stored as text; DisplayDefaultValue parses it with the
 * current culture's rules and shows it as a short date, or as an empty string when it is empty or
 * not a date.
 */
using ZalvaRo;
using System;

namespace NGPluginParagraphFormNS
{
    public class NGFormItemDate : NGFormItemWithDefaultValue
    {
        #region Constants

        public new const string TypeID = "Date";

        #endregion Constants

        #region Constructor/Destructor

        public NGFormItemDate()
        {
            itemType = NGFormItemDate.TypeID;
        }
        #endregion Constructor/Destructor

        public override string DisplayDefaultValue
        {
            get
            {
                DateTime value;
                // The stored DefaultValue is never changed here; only the displayed form follows
                // the current culture's short date pattern.
                if (DateTime.TryParse(DefaultValue, out value))
                {
                    return value.ToShortDateString();
                }
                else
                    return "";
            }
        }
    }
}
