/*
 * A serializable entry for one audio item: object uid, caption and ogg string. Each setter raises
 * PropertyChanged only when the value really changes, so bound list controls update. The
 * constructor that takes a named object copies its display name and uid and strips a trailing
 * ".mp3" from the caption.
 */
using System;
using System.ComponentModel;
using ZalvaRo;

namespace NGPluginParagraphAudioChartsNS
{
    [Serializable()]
    public class ListItemAudio : INotifyPropertyChanged
    {
        private string objectUid = "";
        public string ObjectUid
        {
            get { return this.objectUid; }
            set
            {
                // Assigning an equal value raises no PropertyChanged.
                if (this.objectUid != value)
                {
                    this.objectUid = value;
                    this.OnPropertyChanged("ObjectUid");
                }
            }
        }

        private string caption = "";
        public string Caption
        {
            get { return this.caption; }
            set
            {
                if (this.caption != value)
                {
                    this.caption = value;
                    this.OnPropertyChanged("Caption");
                }
            }
        }

        private string ogg = "";
        public string Ogg
        {
            get { return this.ogg; }
            set
            {
                if (this.ogg != value)
                {
                    this.ogg = value;
                    this.OnPropertyChanged("Ogg");
                }
            }
        }

        public ListItemAudio()
        { }

        /// <summary>
        /// The fields are set directly, so no change events fire while the item is built. Example:
        /// display name "Intro.MP3" gives the caption "Intro", because the match ignores case;
        /// "Intro.wav" is kept as it is.
        /// </summary>
        public ListItemAudio(NGObjectNamed objectNamed)
        {
            this.caption = objectNamed.DisplayName;
            if (this.caption.EndsWith(".mp3", StringComparison.InvariantCultureIgnoreCase))
                this.caption = this.caption.Substring(0, this.caption.Length - 4);

            this.objectUid = objectNamed.ObjectUID;
        }

        /// <summary>
        /// Keeps the event's subscribers out of serialization, so only the three string fields are
        /// written.
        /// </summary>
        [field: NonSerializedAttribute()]
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
