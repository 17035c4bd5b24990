/*
 * Models one slide of the slider: a picture reference, a link, caption and subcaption texts, media
 * references for several audio and video formats, and a caption corner. Each property setter
 * raises PropertyChanged only when the new value differs from the stored one. Both constructors
 * leave every string non-null. This matters because the paragraph's ItemsToString treats an empty
 * string as not set and leaves that field out of the stored XML, while StringToItems fills missing
 * fields back in as empty strings.
 */
using ZalvaRo;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphSliderNS
{
    public class ListItemSlide : INotifyPropertyChanged
    {
        #region Constructor

        /// <summary>
        /// Starts every text field as the empty string rather than null and puts the caption in the
        /// bottom-left corner. These match the values StringToItems uses for absent XML elements,
        /// so a fresh item and one read from an empty item element are alike.
        /// </summary>
        public ListItemSlide()
        {
            pictureUID = "";
            link = "";
            caption = "";
            subCaption = "";
            audioMP3UID = "";
            audioOggUID = "";
            videoMP4UID = "";
            videoOggUID = "";
            videoWebMUID = "";
            captionPosition = CaptionPositions.BottomLeft;
        }

        #endregion

        #region Properties

        private string pictureUID;

        private string link;

        private string caption;

        private string subCaption;

        private string audioMP3UID;

        private string audioOggUID;

        private string videoMP4UID;

        private string videoOggUID;

        private string videoWebMUID;

        private CaptionPositions captionPosition;

        /// <summary>
        /// Corner where the caption goes. Numbering starts at 1, so the enum's zero value names
        /// none of these. BottomLeft is the one value ItemsToString leaves out of the XML, and it
        /// is passed as the default when StringToItems reads a stored name.
        /// </summary>
        public enum CaptionPositions
        {
            BottomLeft = 1,
            BottomRight = 2,
            TopLeft = 3,
            TopRight = 4
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public CaptionPositions CaptionPosition
        {
            get
            {
                return captionPosition;
            }
            set
            {
                // The equality check keeps a repeated assignment of the same corner from raising a
                // change event. The string setters below follow the same pattern and compare by
                // value.
                if (captionPosition != value)
                {
                    captionPosition = value;
                    OnPropertyChanged("CaptionPosition");
                }
            }
        }

        public string PictureUID
        {
            get
            {
                return pictureUID;
            }
            set
            {
                if (pictureUID != value)
                {
                    pictureUID = value;
                    OnPropertyChanged("PictureUID");
                }
            }
        }

        public string Link
        {
            get
            {
                return link;
            }
            set
            {
                if (link != value)
                {
                    link = value;
                    OnPropertyChanged("Link");
                }
            }
        }

        public string Caption
        {
            get
            {
                return caption;
            }
            set
            {
                if (caption != value)
                {
                    caption = value;
                    OnPropertyChanged("Caption");
                }
            }
        }

        public string SubCaption
        {
            get
            {
                return subCaption;
            }
            set
            {
                if (subCaption != value)
                {
                    subCaption = value;
                    OnPropertyChanged("SubCaption");
                }
            }
        }

        public string AudioMP3UID
        {
            get
            {
                return audioMP3UID;
            }
            set
            {
                if (audioMP3UID != value)
                {
                    audioMP3UID = value;
                    OnPropertyChanged("AudioMP3UID");
                }
            }
        }

        public string AudioOggUID
        {
            get
            {
                return audioOggUID;
            }
            set
            {
                if (audioOggUID != value)
                {
                    audioOggUID = value;
                    OnPropertyChanged("AudioOggUID");
                }
            }
        }

        public string VideoMP4UID
        {
            get
            {
                return videoMP4UID;
            }
            set
            {
                if (videoMP4UID != value)
                {
                    videoMP4UID = value;
                    OnPropertyChanged("VideoMP4UID");
                }
            }
        }

        public string VideoOggUID
        {
            get
            {
                return videoOggUID;
            }
            set
            {
                if (videoOggUID != value)
                {
                    videoOggUID = value;
                    OnPropertyChanged("VideoOggUID");
                }
            }
        }

        public string VideoWebMUID
        {
            get
            {
                return videoWebMUID;
            }
            set
            {
                if (videoWebMUID != value)
                {
                    videoWebMUID = value;
                    OnPropertyChanged("VideoWebMUID");
                }
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Builds a slide from a picture. The parameterless constructor first sets all defaults,
        /// then only the picture's UID and caption are copied. They are written to the fields
        /// directly, so no PropertyChanged is raised while the object is being built.
        /// </summary>
        public ListItemSlide(NGPicture picture)
            : this()
        {
            pictureUID = picture.ObjectUID;
            caption = picture.Caption;
        }

        #endregion

        #region Private

        /// <summary>
        /// Raises PropertyChanged with the given name. The null check skips the call when no
        /// handler is attached, since invoking a null delegate would throw.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        } 

        #endregion
    }
}
