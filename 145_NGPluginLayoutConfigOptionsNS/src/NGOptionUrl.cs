using System.ComponentModel;

namespace NGPluginLayoutConfigOptionsNS
{
    /// <summary>
    /// A web address option (layout XML element "url"); the panel checks the address with NGUI.ValidateURL when the field loses focus.
    /// </summary>
    public class NGOptionUrl : NGOption, INotifyPropertyChanged
    {
        private string url;
        public string Url
        {
            get { return url; }
            set
            {
                if (url != value)
                {
                    url = value;
                    OnPropertyChanged("Url");
                }
            }
        }

        public NGOptionUrl(string id, string caption, string info)
        {
            Id = id;
            Caption = caption;
            Info = info;
            Url = "";
        }

        public override string Value
        {
            get
            {
                return Url;
            }
            set
            {
                Url = value;
            }
        }
    }
}
