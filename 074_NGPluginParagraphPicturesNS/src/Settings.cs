/*
 * Holds the paragraph-wide style options that the list control edits: margins, padding, crop
 * ratio, caption formatting, animation and panorama. Each setter raises PropertyChanged only when
 * the value really changes, so bound controls refresh without redundant events. The constructor
 * defaults are the same values the NGPluginParagraphPictures constructor sets, so a new Settings
 * and a new paragraph agree. EditorControlDefault builds a Settings from the paragraph in
 * WriteToControls and copies each property back in ReadFromControls.
 */
using System.ComponentModel;
using ZalvaRo;

namespace NGPluginParagraphPicturesNS
{
    public class Settings : INotifyPropertyChanged
    {
        /// <summary>
        /// The numeric options have no range check, so any int, including a negative one, is stored
        /// and passed on to the paragraph.
        /// </summary>
        private int pictureMargin;
        private int picturePadding;
        private int captionSize;

        private bool captionBold;
        private bool captionUppercase;
        private bool captionItalic;
        private bool captionWide;
        private bool captionShadow;
        private bool animate;
        private bool panorama;

        /// <summary>
        /// The crop ratio is kept as the enum here. The paragraph stores it as text through
        /// PictureRatioVerbose.
        /// </summary>
        private NGPicture.CropSetting.CropRatios pictureRatio;

        public event PropertyChangedEventHandler PropertyChanged;

        public int PictureMargin
        {
            get { return pictureMargin; }
            set
            {
                // If the padding is already 15 and 15 is assigned again, nothing changes and no
                // PropertyChanged is raised.
                if (pictureMargin != value)
                {
                    pictureMargin = value;
                    OnPropertyChanged("PictureMargin");
                }
            }
        }
        public int PicturePadding
        {
            get { return picturePadding; }
            set
            {
                if (picturePadding != value)
                {
                    picturePadding = value;
                    OnPropertyChanged("PicturePadding");
                }
            }
        }
        public int CaptionSize
        {
            get { return captionSize; }
            set
            {
                if (captionSize != value)
                {
                    captionSize = value;
                    OnPropertyChanged("CaptionSize");
                }
            }
        }

        public bool CaptionUppercase
        {
            get { return captionUppercase; }
            set
            {
                if (captionUppercase != value)
                {
                    captionUppercase = value;
                    OnPropertyChanged("CaptionUppercase");
                }
            }
        }
        public bool CaptionBold
        {
            get { return captionBold; }
            set
            {
                if (captionBold != value)
                {
                    captionBold = value;
                    OnPropertyChanged("CaptionBold");
                }
            }
        }
        public bool CaptionItalic
        {
            get { return captionItalic; }
            set
            {
                if (captionItalic != value)
                {
                    captionItalic = value;
                    OnPropertyChanged("CaptionItalic");
                }
            }
        }
        public bool CaptionWide
        {
            get { return captionWide; }
            set
            {
                if (captionWide != value)
                {
                    captionWide = value;
                    OnPropertyChanged("CaptionWide");
                }
            }
        }
        public bool CaptionShadow
        {
            get { return captionShadow; }
            set
            {
                if (captionShadow != value)
                {
                    captionShadow = value;
                    OnPropertyChanged("CaptionShadow");
                }
            }
        }
        public bool Animate
        {
            get { return animate; }
            set
            {
                if (animate != value)
                {
                    animate = value;
                    OnPropertyChanged("Animate");
                }
            }
        }
        public bool Panorama
        {
            get { return panorama; }
            set
            {
                if (panorama != value)
                {
                    panorama = value;
                    OnPropertyChanged("Panorama");
                }
            }
        }

        /// <summary>
        /// Enum values are compared by value. Assigning the current ratio again is ignored, like
        /// the other setters.
        /// </summary>
        public NGPicture.CropSetting.CropRatios PictureRatio
        {
            get { return pictureRatio; }
            set
            {
                if (pictureRatio != value)
                {
                    pictureRatio = value;
                    OnPropertyChanged("PictureRatio");
                }
            }
        }

        /// <summary>
        /// The fields are written directly rather than through the setters, so construction raises
        /// no PropertyChanged. The values are margin 0, padding 15, a 16:9 ratio, caption size 2,
        /// uppercase, wide, shadow, not bold, not italic, animation on and panorama off.
        /// </summary>
        public Settings()
        {
            pictureMargin = 0;
            picturePadding = 15;
            pictureRatio = NGPicture.CropSetting.CropRatios.Ratio16by9;
            captionUppercase = true;
            captionBold = false;
            captionItalic = false;
            captionWide = true;
            captionShadow = true;
            animate = true;
            captionSize = 2;
            panorama = false;
        }

        /// <summary>
        /// The handler is checked for null because the event field stays null until a control
        /// subscribes. Without that check, a setter called with no subscribers would throw.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
