/*
 * An email option. Email keeps whatever text was entered, while Value, which is what gets saved,
 * reports "" for any text that NGUI.CheckEmailAddress rejects.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.ComponentModel;

namespace NGPluginLayoutConfigOptionsNS
{
    public class NGOptionEmail : NGOption, INotifyPropertyChanged
    {
        private string email;
        public string Email
        {
            get { return email; }
            set
            {
                if (email != value)
                {
                    email = value;
                    OnPropertyChanged("Email");
                }
            }
        }

        public NGOptionEmail(string id, string caption, string info)
        {
            Id = id;
            Info = info;
            Caption = caption;
            Email = "";
        }
        public override string Value
        {
            get
            {
                // An address that fails the check is saved as "" even though Email still holds the
                // text.
                if (NGUI.CheckEmailAddress(Email) == false)
                    return "";

                return Email;
            }
            set
            {
                // Incoming settings are stored unchecked; the check applies only when Value is
                // read.
                Email = value;
            }
        }
    }
}
