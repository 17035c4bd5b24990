/*
 * An option whose Value is the key of the chosen button and whose Values holds the raw choices,
 * such as "s=Small|l=Large", as one string for a list control to split. Both setters notify only
 * when the string actually changes.
 */
using System.ComponentModel;

namespace NGPluginLayoutConfigOptionsNS
{
    public class NGOptionRadio : NGOption, INotifyPropertyChanged
    {
        private string value;
        public override string Value
        {
            get { return value; }
            set
            {
                if (this.value != value)
                {
                    this.value = value;
                    OnPropertyChanged("Value");
                }
            }
        }
        private string values;
        public string Values
        {
            get { return values; }
            set
            {
                if (values != value)
                {
                    values = value;
                    OnPropertyChanged("Values");
                }
            }
        }

        public NGOptionRadio(string id, string caption, string values, string info)
        {
            Id = id;
            Info = info;
            Caption = caption;
            // The fields are set directly, so construction raises no PropertyChanged, and Value
            // stays empty until settings are read.
            this.value = "";
            this.values = values;
        }
    }
}
