/*
 * Holds the Lightbox plugin's persisted options: two style identifiers and six colours, all tagged
 * with the Lightbox domain. Each colour exists twice, as a Color used by code and as a string
 * property that carries the mapping attribute. Storage therefore sees only the web-colour text,
 * while the dialog works with Color values. The constructor seeds every option, so a fresh
 * instance already holds a full set of values.
 */
using System.Windows.Media;
using ZalvaRo;

namespace NGPluginLightboxNS
{
    [NGObjectMapped("NGPluginLightboxSettings")]
    public class NGPluginLightboxSettings : NGSetting
    {
        public const string DomainLightbox = "Lightbox";

        public NGPluginLightboxSettings()
        {
            // The setting's Id reuses the same domain name that every mapped property below
            // declares.
            Id = DomainLightbox;

            // Style and NavStyle hold UIDs chosen from the dialog's style list boxes, and
            // "default" is used until another one is picked.
            Style = "default";
            NavStyle = "default";

            // The defaults are a light grey border, white background, dark grey text, dark red
            // closer, mid grey navigation and black fader.
            Border = Color.FromRgb(229, 229, 229);
            Background = Color.FromRgb(255, 255, 255);
            Foreground = Color.FromRgb(51, 51, 51);
            ColorCloser = Color.FromRgb(153, 0, 51);
            ColorNav = Color.FromRgb(181, 181, 181);
            Fader = Color.FromRgb(0, 0, 0);
        }

        [NGObjectMappedProperty("style", NGProperty.PropertyTypes.TypeString, Domain = DomainLightbox)]
        public string Style
        {
            get;
            set;
        }

        [NGObjectMappedProperty("navstyle", NGProperty.PropertyTypes.TypeString, Domain = DomainLightbox)]
        public string NavStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Fader is not mapped itself and is persisted only through FaderValue.
        /// </summary>
        public Color Fader
        {
            get;
            set;
        }

        /// <summary>
        /// Reads and writes go through NGColor: the getter renders Fader as web-colour text, and
        /// the setter parses text back into Fader, passing a second Color to the converter for that
        /// parse.
        /// </summary>
        [NGObjectMappedProperty("fader", NGProperty.PropertyTypes.TypeString, Domain = DomainLightbox)]
        public string FaderValue
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(this.Fader);
            }
            set
            {
                this.Fader = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(255, 255, 255));
            }
        }

        /// <summary>
        /// Like Fader, this colour is kept unmapped and is stored through ColorCloserValue.
        /// </summary>
        public Color ColorCloser
        {
            get;
            set;
        }

        [NGObjectMappedProperty("colorcloser", NGProperty.PropertyTypes.TypeString, Domain = DomainLightbox)]
        public string ColorCloserValue
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(this.ColorCloser);
            }
            set
            {
                this.ColorCloser = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(153, 0, 51));
            }
        }

        public Color ColorNav
        {
            get;
            set;
        }

        /// <summary>
        /// Follows the same pattern as FaderValue, with its own second colour argument for the
        /// parse.
        /// </summary>
        [NGObjectMappedProperty("colornav", NGProperty.PropertyTypes.TypeString, Domain = DomainLightbox)]
        public string ColorNavValue
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(this.ColorNav);
            }
            set
            {
                this.ColorNav = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(187, 187, 187));
            }
        }

        public Color Background
        {
            get;
            set;
        }

        [NGObjectMappedProperty("background", NGProperty.PropertyTypes.TypeString, Domain = DomainLightbox)]
        public string BackgroundValue
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(this.Background);
            }
            set
            {
                this.Background = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(255, 255, 255));
            }
        }

        /// <summary>
        /// Border is unmapped and is saved through BorderValue under the key "border".
        /// </summary>
        public Color Border
        {
            get;
            set;
        }

        [NGObjectMappedProperty("border", NGProperty.PropertyTypes.TypeString, Domain = DomainLightbox)]
        public string BorderValue
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(this.Border);
            }
            set
            {
                this.Border = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(229, 229, 229));
            }
        }

        public Color Foreground
        {
            get;
            set;
        }

        /// <summary>
        /// This is the last of the six colour pairs; the key "foreground" names the text colour
        /// that the dialog previews on its caption.
        /// </summary>
        [NGObjectMappedProperty("foreground", NGProperty.PropertyTypes.TypeString, Domain = DomainLightbox)]
        public string ForegroundValue
        {
            get
            {
                return NGColor.ConvertRGBToWebColor(this.Foreground);
            }
            set
            {
                this.Foreground = NGColor.ConvertWebColorToRGB(value, Color.FromRgb(51, 51, 51));
            }
        }

    }
}
