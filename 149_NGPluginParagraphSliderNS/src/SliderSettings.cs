/*
 * Holds the slider's display settings as change-notifying properties, matching the paragraph's
 * typed properties but without the slide list. Each setter stores the value and raises
 * PropertyChanged with the property's name only when the value differs. Colors, numbers, flags and
 * strings compare by value, and fonts compare through object.Equals. Nothing sets initial values,
 * so until assigned the fonts and strings are null, numbers zero, flags false and colors the
 * default Color value.
 */
using ZalvaRo;
using System;
using System.ComponentModel;
using System.Windows.Media;

namespace NGPluginParagraphSliderNS
{
    /// <summary>
    /// Marked Serializable, so serializers that honor the attribute include the fields below.
    /// </summary>
    [Serializable]
    public class SliderSettings : INotifyPropertyChanged
    {
        #region Events

        /// <summary>
        /// Raised by each setter with the changed property's name given as a string literal, which
        /// must match the property name for bindings to update.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Backing fields, read and written within this class only through the properties below, so
        /// every change goes through the notifying setters.
        /// </summary>
        private NGPicture.CropSetting.CropRatios crop;

        private int delay;

        private NGFont captionFont;

        private Color captionBackground;

        private bool captionShadow;

        private NGFont subCaptionFont;

        private Color subCaptionBackground;

        private bool subCaptionShadow;

        private int margin;

        private string bulletStyle;

        private Color bulletColorA;

        private Color bulletColorB;

        private string prevNextStyle;

        private Color prevNextColorA;

        private Color prevNextColorB;

        private Color letterbox;

        private bool controls;

        public bool Controls
        {
            get
            {
                return controls;
            }
            set
            {
                // Comparing before assigning suppresses the event when the same value is assigned
                // again, so a binding that writes back an unchanged value causes no extra
                // notification.
                if (controls != value)
                {
                    controls = value;
                    OnPropertyChanged("Controls");
                }
            }
        }

        public NGPicture.CropSetting.CropRatios Crop
        {
            get
            {
                return crop;
            }
            set
            {
                // No range or membership check: any value of the enum type, even an unnamed one,
                // is stored and announced.
                if (crop != value)
                {
                    crop = value;
                    OnPropertyChanged("Crop");
                }
            }
        }

        public int Delay
        {
            get
            {
                return delay;
            }
            set
            {
                // Any int is accepted, negative ones included; Margin behaves the same way.
                if (delay != value)
                {
                    delay = value;
                    OnPropertyChanged("Delay");
                }
            }
        }

        public NGFont CaptionFont
        {
            get
            {
                return captionFont;
            }
            set
            {
                // Static object.Equals treats two nulls as equal and otherwise calls the font's
                // Equals, so two distinct NGFont instances count as the same only if NGFont
                // overrides Equals.
                if (!Equals(captionFont, value))
                {
                    captionFont = value;
                    OnPropertyChanged("CaptionFont");
                }
            }
        }

        public Color CaptionBackground
        {
            get
            {
                return captionBackground;
            }
            set
            {
                // Color equality compares the channel values, so assigning an equal color raises
                // nothing.
                if (captionBackground != value)
                {
                    captionBackground = value;
                    OnPropertyChanged("CaptionBackground");
                }
            }
        }

        public bool CaptionShadow
        {
            get
            {
                return captionShadow;
            }
            set
            {
                if (captionShadow != value)
                {
                    captionShadow = value;
                    OnPropertyChanged("CaptionShadow");
                }
            }
        }

        public NGFont SubCaptionFont
        {
            get
            {
                return subCaptionFont;
            }
            set
            {
                // Same null-aware comparison as CaptionFont.
                if (!Equals(subCaptionFont, value))
                {
                    subCaptionFont = value;
                    OnPropertyChanged("SubCaptionFont");
                }
            }
        }

        public Color SubCaptionBackground
        {
            get
            {
                return subCaptionBackground;
            }
            set
            {
                if (subCaptionBackground != value)
                {
                    subCaptionBackground = value;
                    OnPropertyChanged("SubCaptionBackground");
                }
            }
        }

        public bool SubCaptionShadow
        {
            get
            {
                return subCaptionShadow;
            }
            set
            {
                if (subCaptionShadow != value)
                {
                    subCaptionShadow = value;
                    OnPropertyChanged("SubCaptionShadow");
                }
            }
        }

        public int Margin
        {
            get
            {
                return margin;
            }
            set
            {
                if (margin != value)
                {
                    margin = value;
                    OnPropertyChanged("Margin");
                }
            }
        }

        public string BulletStyle
        {
            get
            {
                return bulletStyle;
            }
            set
            {
                // String inequality compares contents, so an equal string in a new instance raises
                // no event, while null and empty count as different.
                if (bulletStyle != value)
                {
                    bulletStyle = value;
                    OnPropertyChanged("BulletStyle");
                }
            }
        }

        public Color BulletColorA
        {
            get
            {
                return bulletColorA;
            }
            set
            {
                if (bulletColorA != value)
                {
                    bulletColorA = value;
                    OnPropertyChanged("BulletColorA");
                }
            }
        }

        public Color BulletColorB
        {
            get
            {
                return bulletColorB;
            }
            set
            {
                if (bulletColorB != value)
                {
                    bulletColorB = value;
                    OnPropertyChanged("BulletColorB");
                }
            }
        }

        public string PrevNextStyle
        {
            get
            {
                return prevNextStyle;
            }
            set
            {
                if (prevNextStyle != value)
                {
                    prevNextStyle = value;
                    OnPropertyChanged("PrevNextStyle");
                }
            }
        }

        public Color PrevNextColorA
        {
            get
            {
                return prevNextColorA;
            }
            set
            {
                if (prevNextColorA != value)
                {
                    prevNextColorA = value;
                    OnPropertyChanged("PrevNextColorA");
                }
            }
        }

        public Color PrevNextColorB
        {
            get
            {
                return prevNextColorB;
            }
            set
            {
                if (prevNextColorB != value)
                {
                    prevNextColorB = value;
                    OnPropertyChanged("PrevNextColorB");
                }
            }
        }

        public Color Letterbox
        {
            get
            {
                return letterbox;
            }
            set
            {
                if (letterbox != value)
                {
                    letterbox = value;
                    OnPropertyChanged("Letterbox");
                }
            }
        }

        #endregion

        #region Private

        /// <summary>
        /// Invokes every attached handler with this object as sender; with no handler attached, the
        /// null check skips the call.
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
