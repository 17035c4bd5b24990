/*
 * Holds the text of a single-line option. Value reads and writes the same Text, so any change made
 * through Value is also reported for "Text".
 */
using System.ComponentModel;

namespace NGPluginLayoutConfigOptionsNS
{
    /// <summary>
    /// A single-line text option (layout XML element "string").
    /// </summary>
    public class NGOptionString : NGOption, INotifyPropertyChanged
    {
        private string text;
        public string Text
        {
            get { return text; }
            set
            {
                // Setting the same text again raises no change notification.
                if (text != value)
                {
                    text = value;
                    OnPropertyChanged("Text");
                }
            }
        }

        public NGOptionString(string id, string caption, string info)
        {
            Id = id;
            Caption = caption;
            Info = info;
            // Text starts as an empty string, not null.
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
