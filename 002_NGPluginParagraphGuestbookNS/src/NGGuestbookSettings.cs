/*
 * Holds the guestbook-wide settings: star and reply styles, the reply picture, the reCAPTCHA keys
 * and seven colors. Each color lives in an unmapped Color property used in code and bindings. It
 * is paired with a mapped "Verbose" string property that converts to and from a web color string,
 * so only the string form carries a mapping attribute. The constructor assigns a starting value to
 * every setting.
 */
using System.Windows.Media;
using ZalvaRo;

namespace NGPluginParagraphGuestbookNS
{
    [NGObjectMapped("NGGuestbookSettings")]
    internal class NGGuestbookSettings : NGSetting
    {
        public const string DomainGuestbook = "guestbook";

        public NGGuestbookSettings()
        {
            // The Id equals the property domain, so the settings object and its properties share
            // the single "guestbook" name.
            Id = DomainGuestbook;
            // Colors are assigned through the Color properties, so the Verbose getters report them
            // as web color strings from the start.
            ColorBarBackground = Color.FromRgb(235, 235, 235);
            ColorBarForeground = Color.FromRgb(164, 187, 214);
            
            ColorStarInactiveFill = Color.FromRgb(255, 255, 255);
            ColorStarInactiveStroke = Color.FromRgb(195, 195, 195);
            ColorStarActiveStroke = Color.FromRgb(87, 121, 163);
            ColorStarActiveFill = Color.FromRgb(212, 224, 240);

            ColorReply = Color.FromRgb(164, 187, 214);

            // Both reCAPTCHA keys start empty.
            ReCaptchaPrivate = "";
            ReCaptchaPublic = "";

            // "default" and "small" are plain strings; nothing in this class restricts these
            // settings to a fixed set of values.
            Star = "default";
            Reply = "default";

            ReplyPictureUID = "";
            ReplyPictureSize = "small";
        }

        [NGObjectMappedProperty("star", NGProperty.PropertyTypes.TypeString, Domain = DomainGuestbook)]
        public string Star { get; set; }

        [NGObjectMappedProperty("replypictureuid", NGProperty.PropertyTypes.TypeText, Domain = DomainGuestbook)]
        public string ReplyPictureUID { get; set; }

        [NGObjectMappedProperty("replypicturesize", NGProperty.PropertyTypes.TypeString, Domain = DomainGuestbook)]
        public string ReplyPictureSize { get; set; }

        [NGObjectMappedProperty("reply", NGProperty.PropertyTypes.TypeString, Domain = DomainGuestbook)]
        public string Reply { get; set; }

        [NGObjectMappedProperty("recaptchapublic", NGProperty.PropertyTypes.TypeString, Domain = DomainGuestbook)]
        public string ReCaptchaPublic { get; set; }

        [NGObjectMappedProperty("recaptchaprivate", NGProperty.PropertyTypes.TypeString, Domain = DomainGuestbook)]
        public string ReCaptchaPrivate { get; set; }

        /// <summary>
        /// Carries no mapping attribute; it is reached for storage only through
        /// ColorBarBackgroundVerbose.
        /// </summary>
        public Color ColorBarBackground { get; set; }

        [NGObjectMappedProperty("colorbarbackground", NGProperty.PropertyTypes.TypeString, Domain = DomainGuestbook)]
        public string ColorBarBackgroundVerbose
        {
            // Reading serializes the current Color with NGColor.ConvertRGBToWebColor; writing
            // parses the string with LightGray as the second argument, whereas every other color
            // setter in this class passes SteelBlue.
            get => NGColor.ConvertRGBToWebColor(ColorBarBackground);
            set => ColorBarBackground = NGColor.ConvertWebColorToRGB(value, Colors.LightGray);
        }

        public Color ColorBarForeground { get; set; }

        [NGObjectMappedProperty("colorbarforeground", NGProperty.PropertyTypes.TypeString, Domain = DomainGuestbook)]
        public string ColorBarForegroundVerbose
        {
            get => NGColor.ConvertRGBToWebColor(ColorBarForeground);
            // The remaining Color/Verbose pairs below repeat this pattern for the star stroke and
            // fill colors and the reply color.
            set => ColorBarForeground = NGColor.ConvertWebColorToRGB(value, Colors.SteelBlue);
        }

        public Color ColorStarInactiveStroke { get; set; }

        [NGObjectMappedProperty("colorstarinactivestroke", NGProperty.PropertyTypes.TypeString, Domain = DomainGuestbook)]
        public string ColorStarInactiveStrokeVerbose
        {
            get => NGColor.ConvertRGBToWebColor(ColorStarInactiveStroke);
            set => ColorStarInactiveStroke = NGColor.ConvertWebColorToRGB(value, Colors.SteelBlue);
        }

        public Color ColorStarInactiveFill { get; set; }

        [NGObjectMappedProperty("colorstarinactivefill", NGProperty.PropertyTypes.TypeString, Domain = DomainGuestbook)]
        public string ColorStarInactiveFillVerbose
        {
            get => NGColor.ConvertRGBToWebColor(ColorStarInactiveFill);
            set => ColorStarInactiveFill = NGColor.ConvertWebColorToRGB(value, Colors.SteelBlue);
        }

        public Color ColorStarActiveStroke { get; set; }

        [NGObjectMappedProperty("colorstaractivestroke", NGProperty.PropertyTypes.TypeString, Domain = DomainGuestbook)]
        public string ColorStarActiveStrokeVerbose
        {
            get => NGColor.ConvertRGBToWebColor(ColorStarActiveStroke);
            set => ColorStarActiveStroke = NGColor.ConvertWebColorToRGB(value, Colors.SteelBlue);
        }

        public Color ColorStarActiveFill { get; set; }

        [NGObjectMappedProperty("colorstaractivefill", NGProperty.PropertyTypes.TypeString, Domain = DomainGuestbook)]
        public string ColorStarActiveFillVerbose
        {
            get => NGColor.ConvertRGBToWebColor(ColorStarActiveFill);
            set => ColorStarActiveFill = NGColor.ConvertWebColorToRGB(value, Colors.SteelBlue);
        }

        public Color ColorReply { get; set; }

        [NGObjectMappedProperty("colorreply", NGProperty.PropertyTypes.TypeString, Domain = DomainGuestbook)]
        public string ColorReplyVerbose
        {
            get => NGColor.ConvertRGBToWebColor(ColorReply);
            // Last of the seven pairs; like the star colors it passes SteelBlue, not the
            // constructor's own reply color, to the conversion.
            set => ColorReply = NGColor.ConvertWebColorToRGB(value, Colors.SteelBlue);
        }
    }
}
