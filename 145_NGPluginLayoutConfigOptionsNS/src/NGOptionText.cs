using System.ComponentModel;

namespace NGPluginLayoutConfigOptionsNS
{
    /// <summary>
    /// A multi-line text option (layout XML element "text").
    /// </summary>
    public class NGOptionText : NGOption, INotifyPropertyChanged
    {
        private string text;
        public string Text
        {
            get { return text; }
            set
            {
                if (text != value)
                {
                    text = value;
                    OnPropertyChanged("Text");
                }
            }
        }

        public NGOptionText(string id, string caption, string info)
        {
            Id = id;
            Caption = caption;
            Info = info;
            Text = "";
        }

        public override string Value
        {
            get
            {
                return Text;
            }
            set
            {
                Text = value;
            }
        }
    }
}
