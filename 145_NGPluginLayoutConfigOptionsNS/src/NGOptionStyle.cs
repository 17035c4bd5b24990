using System.ComponentModel;

namespace NGPluginLayoutConfigOptionsNS
{
    /// <summary>
    /// A style option (layout XML element "style"): the styles offered are read from Url, each
    /// shown with a preview picture of the given Height; the value is the UID of the chosen style.
    /// </summary>
    public class NGOptionStyle : NGOption, INotifyPropertyChanged
    {
        private string styleUID;
        public string StyleUID
        {
            get { return styleUID; }
            set
            {
                if (styleUID != value)
                {
                    styleUID = value;
                    OnPropertyChanged("StyleUID");
                }
            }
        }

        public string Url { get; set; }
        public int Height { get; set; }

        public NGOptionStyle(string id, string caption, string url, int height, string info)
        {
            Id = id;
            Caption = caption;
            Info = info;
            Url = url;
            Height = height;
            StyleUID = "";
        }

        public override string Value
        {
            get
            {
                return StyleUID;
            }
            set
            {
                StyleUID = value;
            }
        }
    }
}
