/*
 * Holds four colors for the consent paragraph as typed Color properties that raise a change
 * notification only when the value differs. Each color is paired with a string property, and that
 * string is what the mapping attribute persists under the "paragraphconsent" domain. The string
 * side converts to and from web color text through NGColor, so stored values are text while
 * bindings use Color. The constructor seeds the defaults. Each string setter passes the same
 * default as the second argument of the conversion.
 */
using System.ComponentModel;
using System.Windows.Media;

using ZalvaRo;

namespace NGPluginParagraphConsentNS
{
    [NGObjectMapped("NGConsentSettings")]
    public class ConsentSettings : NGSetting, INotifyPropertyChanged
    {
        public ConsentSettings()
            : base()
        {
            // The fixed Id names this setting object. The four colors below are the same values
            // the Verbose setters pass to NGColor.
            Id = "consent";
            colorOn = Color.FromRgb(139, 161, 93);
            colorOff = Color.FromRgb(166, 88, 86);
            colorEssential = Color.FromRgb(155, 155, 155);
            colorKnob = Color.FromRgb(255, 255, 255);
        }

        #region ColorOn

        private Color colorOn;
        public Color ColorOn
        {
            get { return colorOn; }
            set
            {
                // The equality guard means that assigning the same color raises no notification,
                // so writing back an unchanged value through ColorOnVerbose is silent.
                if (value != colorOn)
                {
                    colorOn = value;
                    OnPropertyChanged("ColorOn");
                }
            }
        }

        /// <summary>
        /// The mapping layer reads and writes this string, not ColorOn. Reading gives NGColor's web
        /// text for the stored Color, and writing parses it back with RGB(139, 161, 93), the
        /// constructor default, as the second argument.
        /// </summary>
        [NGObjectMappedPropertyAttribute("coloron", NGProperty.PropertyTypes.TypeString, Domain="paragraphconsent")]
        public string ColorOnVerbose 
        { 
            get{ return NGColor.ConvertRGBToWebColor(ColorOn); }
            set{ ColorOn = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(139, 161, 93)); }
        }

        #endregion

        #region ColorOff

        private Color colorOff;
        public Color ColorOff
        {
            get { return colorOff; }
            set
            {
                if (value != colorOff)
                {
                    colorOff = value;
                    OnPropertyChanged("ColorOff");
                }
            }
        }

        /// <summary>
        /// This follows the same pattern as ColorOnVerbose under the key "coloroff", passing the
        /// constructor's ColorOff value to the conversion.
        /// </summary>
        [NGObjectMappedPropertyAttribute("coloroff", NGProperty.PropertyTypes.TypeString, Domain = "paragraphconsent")]
        public string ColorOffVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(ColorOff); }
            set { ColorOff = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(166, 88, 86)); }
        }

        #endregion

        #region ColorEssential

        private Color colorEssential;
        public Color ColorEssential
        {
            get { return colorEssential; }
            set
            {
                if (value != colorEssential)
                {
                    colorEssential = value;
                    OnPropertyChanged("ColorEssential");
                }
            }
        }

        [NGObjectMappedPropertyAttribute("coloressential", NGProperty.PropertyTypes.TypeString, Domain = "paragraphconsent")]
        public string ColorEssentialVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(ColorEssential); }
            set { ColorEssential = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(155, 155, 155)); }
        }

        #endregion

        #region ColorKnob

        private Color colorKnob;
        public Color ColorKnob
        {
            get { return colorKnob; }
            set
            {
                if (value != colorKnob)
                {
                    colorKnob = value;
                    OnPropertyChanged("ColorKnob");
                }
            }
        }

        [NGObjectMappedPropertyAttribute("colorknob", NGProperty.PropertyTypes.TypeString, Domain = "paragraphconsent")]
        public string ColorKnobVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(ColorKnob); }
            set { ColorKnob = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(255, 255, 255)); }
        }

        #endregion
    }
}
