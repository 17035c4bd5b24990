using System.Windows;
using System.Windows.Media;
using ZalvaRo;

namespace NGPluginParagraphColorHeadlineNS
{
    /// <summary>
    /// Paragraph model whose settings are persisted as mapped string and boolean properties in the
    /// "paragraphcolorheadline" domain.
    /// </summary>
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphColorHeadline : NGPluginParagraph
    {
        /// <summary>
        /// die Domain der gemappten Properties dieses Absatzes
        /// </summary>
        public const string DomainParagraphColorHeadline = "paragraphcolorheadline";

        public NGPluginParagraphColorHeadline() : base()
        {
            PluginName = "NGPluginParagraphColorHeadline";

            // Defaults for a new paragraph; the font string holds name, size, bold, italic,
            // uppercase and the first gradient colour, here size 60 and no styles.
            HeadlineFont = new NGFont("Lobster,60,false,false,false,02B6F2");
            // Second gradient colour; the same value is the fallback used when the stored web
            // colour cannot be read.
            HeadlineColor = Color.FromRgb(200, 2, 118);
            // Alignment and direction are stored as plain keywords; the editor only recognises
            // "left", "center", "right" and "vertical", "horizontal", "up", "down", "radial".
            HeadlineAlignment = "left";
            GradientDirection = "vertical";
            Panorama = false;
        }

        /// <summary>
        /// um Kompatibilität in NGPluginParagraphColorHeadline für den Designer herzustellen,
        /// Einbau der Font über String um durch die Properties für den Designer Klassen zu vermeiden
        /// String muss entsprechende Angaben enthalten: "Font-Name,Fontgröße,bold,italic,uppercase,FarbeHalbTrans (Bsp.: Arial,30,true,false,false,AAFFFFFF)
        /// </summary>
        [NGObjectMappedProperty("headlinefont", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphColorHeadline)]
        public string HeadlineFontVerbose { get; set; }

        /// <summary>
        /// Zugriff auf HeadlineFontVerbose zulassen
        /// </summary>
        public NGFont HeadlineFont
        {
            // Parses the stored string on every read, so changing a property of the returned font
            // does not persist; assign a whole font to store it.
            get { return new NGFont(HeadlineFontVerbose); }
            set { HeadlineFontVerbose = value.ToString(); }
        }

        /// <summary>
        /// der Farbverlauf der Headline, für Kompatibilität mit den Texdesignern über String,
        /// aber es wird die Farbe später gleich im get wieder umgewandelt
        /// </summary>
        [NGObjectMappedProperty("headlinecolor", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphColorHeadline)]
        public string HeadlineColorVerbose { get; set; }

        /// <summary>
        /// Zugriff auf interne gekapselte Farbe HeadlineColorVerbose 
        /// und Umrechnung in normale Color-Farbe
        /// </summary>
        public Color HeadlineColor
        {
            get
            {
                // Converts the stored web colour back to a Color, falling back to RGB 200, 2, 118
                // when it cannot be converted.
                return NGColor.ConvertWebColorToRGB(HeadlineColorVerbose, Color.FromRgb(200, 2, 118));
            }

            set
            {
                HeadlineColorVerbose = NGColor.ConvertRGBToWebColor(value);
            }
        }

        /// <summary>
        /// die Ausrichtung der Headline als String: links, mitte, rechts
        /// </summary>
        [NGObjectMappedProperty("headlinealignment", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphColorHeadline)]
        public string HeadlineAlignment { get; set; }

        /// <summary>
        /// die Laufrichtung des Farbverlaufs
        /// </summary>
        [NGObjectMappedProperty("gradientdirection", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphColorHeadline)]
        public string GradientDirection { get; set; }

        /// <summary>
        /// gibt an, ob der Absatz automatisch über mehrere  
        /// Cover hinweg ausdehnt werden darf  
        /// </summary>
        [NGObjectMappedProperty("panorama", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphColorHeadline)]
        public bool Panorama { get; set; }

        /// <summary>
        /// NGObjectMapped Interface wird verlangt:
        /// Eine Methode zum Klonen der kompletten Klasse
        /// </summary>
        /// <returns></returns>
        public override NGObjectMapped Clone()
        {
            NGPluginParagraphColorHeadline paragraph = new NGPluginParagraphColorHeadline();

            // CloneTo copies the mapped property values onto the fresh instance, whose constructor
            // defaults they overwrite.
            CloneTo(paragraph);

            return paragraph;
        }

        /// <summary>
        /// NGObjectMapped Interface wird verlangt:
        /// Eine Methode zur Erzeugung einer Vorschau-Instanz.<br/>
        /// Dieses Objekt wird für Vorschauzwecke verwendet und ist
        /// im Normalfall nicht im Planer auswähl- oder bearbeitbar.
        /// Die Klasse muss wenigstens das FrameworkElement-Interface implementieren.
        /// </summary>
        /// <returns></returns>
        public override FrameworkElement CreatePreview()
        {
            return new Preview();
        }
    }
}
