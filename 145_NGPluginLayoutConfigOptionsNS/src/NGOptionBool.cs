/*
 * A yes/no option whose string Value is produced from IsSet by NG.BoolToString and turned back
 * into IsSet by NG.StringToBool.
 */
using System.ComponentModel;

namespace NGPluginLayoutConfigOptionsNS
{
    public class NGOptionBool : NGOption, INotifyPropertyChanged
    {
        private bool isSet;
        public bool IsSet
        {
            get { return isSet; }
            set
            {
                // PropertyChanged fires only on a real change, so setting the same value twice
                // notifies once.
                if (isSet != value)
                {
                    isSet = value;
                    OnPropertyChanged("IsSet");
                }
            }
        }


        public NGOptionBool(string id, string caption, string info)
        {
            Id = id;
            Caption = caption;
            Info = info;
            // isSet already starts false, so this assignment raises no PropertyChanged.
            IsSet = false;
        }

        public override string Value
        {
            get
            {
                return ZalvaRo.NG.BoolToString(IsSet);
            }
            set
            {
                IsSet = ZalvaRo.NG.StringToBool(value);
            }
        }
    }
}
