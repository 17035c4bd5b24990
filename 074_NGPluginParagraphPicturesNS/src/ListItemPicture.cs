/*
 * Represents one picture entry in the pictures list: a caption, the picture's uid, a position, a
 * color and a link. A setter raises PropertyChanged only when the value actually changes, so bound
 * list controls refresh. Entries are created empty, from a dropped NGPicture, or by StringToItems.
 * ItemsToString turns them back into XML and drops empty caption, link and uid values.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;
using ZalvaRo;

namespace NGPluginParagraphPicturesNS
{
    public class ListItemPicture : INotifyPropertyChanged
    {
        private String caption;
        private String pictureUid;
        private PicturePositions picturePosition;
        private Color pictureColor;
        private String link;

        public event PropertyChangedEventHandler PropertyChanged;

        public String Caption
        {
            get { return caption; }
            set
            {
                // The comparison means that assigning the same caption again raises no event.
                if (caption != value)
                {
                    caption = value;
                    OnPropertyChanged("Caption");
                }
            }
        }
        public String PictureUid
        {
            get { return pictureUid; }
            set
            {
                if (pictureUid != value)
                {
                    pictureUid = value;
                    OnPropertyChanged("PictureUid");
                }
            }
        }
        public PicturePositions PicturePosition
        {
            get { return picturePosition; }
            set
            {
                if (picturePosition != value)
                {
                    picturePosition = value;
                    OnPropertyChanged("PicturePosition");
                }
            }
        }
        public Color PictureColor
        {
            get { return pictureColor; }
            set
            {
                if (pictureColor != value)
                {
                    pictureColor = value;
                    OnPropertyChanged("PictureColor");
                }
            }
        }
        public String Link
        {
            get { return link; }
            set
            {
                if (link != value)
                {
                    link = value;
                    OnPropertyChanged("Link");
                }
            }
        }

        /// <summary>
        /// These defaults match the fallbacks in StringToItems: empty strings, White and
        /// BottomRight. The empty strings are also skipped by ItemsToString, so a default item
        /// comes back unchanged after serializing and parsing.
        /// </summary>
        public ListItemPicture()
        {
            this.Caption = "";
            this.PictureUid = "";
            this.PicturePosition = PicturePositions.BottomRight;
            this.PictureColor = Colors.White;
            this.Link = "";
        }

        /// <summary>
        /// Chaining to this() first gives the position, color and link their defaults, and then
        /// only the uid and caption are taken from the picture.
        /// </summary>
        public ListItemPicture(NGPicture picture) : 
            this()
        {
            this.PictureUid = picture.ObjectUID;
            this.Caption = picture.Caption;
        }

        private void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event field is null, and no notification is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
