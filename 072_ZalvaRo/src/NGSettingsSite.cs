using System.Collections.Generic;
using System.Windows.Media;
using System.Windows;

namespace ZalvaRo
{
    [NGObjectMappedAttribute("NGSettingsSite")]
    public class NGSettingsSite : NGSetting
    {
        /// <summary>
        /// Domain
        /// </summary>
        public const string DomainSite = "site";

        /// <summary>
        /// Standard-robots.txt
        /// </summary>
        public const string DefaultRobots = "# robots.txt for [u]\r\n\r\nUser-agent: *\r\n\r\nAllow: /\r\n[r]\r\n\r\nSitemap: [s]";

        public NGSettingsSite() : base()
        {
            // Collections are created here so mapped list and dictionary properties are never
            // null.
            this.MetaTags = new Dictionary<string, string>();
            this.HTMLCode = new Dictionary<string, string>();
            this.Id = DomainSite;
            this.Canonical = "";
            this.GoogleAnalytics = "";
            // The title starts as the [t] placeholder.
            this.Title = "[t]";
            this.MobileAgents = new List<string>();
            // Copies the entries into a new list, so editing MobileAgents leaves
            // DefaultMobileAgents unchanged.
            this.MobileAgents.AddRange(DefaultMobileAgents);
            this.LandingPages = new List<string>();
            this.Favicon = "";
            this.TouchIcon = "";
            this.TouchIconPrecomposed = false;
            this.LazyLoad = false;
            this.HDPictures = false;
            this.ProtectPictures = false;
            // JPEG quality starts at 75.
            this.JPEGQuality = 75;
            this.ShowCookieWarning = false;
            this.CookieWarning = "";
            // White, the same value the colour accessor uses as fallback.
            this.CookieWarningColor = Color.FromRgb(255, 255, 255);
            this.CookieWarningTop = false;
            this.CookieMessage = "";
            this.CookieExcpection = "";
            this.CookieMargin = 0;
            this.CookieRoundedCorners = 0;
            this.CookiePadding = 30;
            this.ShowMobile = false;
            this.IsShop = false;
            this.Compress = false;
            this.DeferJS = false;
            this.WebP = false;
            // A new site starts with the template robots text, placeholders still unresolved.
            this.Robots = DefaultRobots;
        }

        /// <summary>
        /// Zusätzliche HTML-Tags. key:tag,value:inhalt. Diese werden durch NG als Localized Content gepflegt!
        /// </summary>
        [NGObjectMappedProperty("metatags", NGProperty.PropertyTypes.TypeText, Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.Dictionary, Domain = "seo", Localized = true)]
        public Dictionary<string, string> MetaTags { get; set; }

        /// <summary>
        /// fügt Code im HTML-Header ein. Key: Name des Eintrags, Value: Code
        /// </summary>
        [NGObjectMappedProperty("htmlcode", NGProperty.PropertyTypes.TypeText, Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.Dictionary, Domain = "seo")]
        public Dictionary<string, string> HTMLCode { get; set; }

        /// <summary>
        /// Auflistung von für Mobilgeräte zuständigen User-Agents
        /// </summary>
        [NGObjectMappedProperty("mobileagents", NGProperty.PropertyTypes.TypeText, Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.List, Domain = DomainSite)]
        public List<string> MobileAgents { get; set; }

        /// <summary>
        /// Auflistung von Einsprungseiten, von denen aus LandingPage-Plugins ausserhalb von Tutorials starten
        /// </summary>
        [NGObjectMappedProperty("landingpages", NGProperty.PropertyTypes.TypeText, Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.List, Domain = DomainSite)]
        public List<string> LandingPages { get; set; }

        /// <summary>
        /// Diesen Eintrag anzeigen?
        /// </summary>
        [NGObjectMappedProperty("showmobile", NGProperty.PropertyTypes.TypeBool, Domain = DomainSite)]
        public bool ShowMobile { get; set; }

        /// <summary>
        /// Die Website soll shopfähig sein.
        /// </summary>
        [NGObjectMappedProperty("isshop", NGProperty.PropertyTypes.TypeBool, Domain = DomainSite)]
        public bool IsShop { get; set; }

        /// <summary>
        /// Die Website soll komprimiert werden (serverseitige teilweise Umstellung des Codes mit der Folge verbesserter Performance)
        /// </summary>
        [NGObjectMappedProperty("compress", NGProperty.PropertyTypes.TypeBool, Domain = DomainSite)]
        public bool Compress { get; set; }

        /// <summary>
        /// Der JavaScript-Code soll möglichst als defer eingebunden werden (bei Bedarf nachladen)
        /// </summary>
        [NGObjectMappedProperty("deferjs", NGProperty.PropertyTypes.TypeBool, Domain = DomainSite)]
        public bool DeferJS { get; set; }

        /// <summary>
        /// Unterstüzung von WebP: Wenn aktiv generiert der Server Pfade für WebP anstelle von JPEG
        /// Der Client lädt das WebP-Bild, wenn der Browser WebP unterstützt.
        /// Dateiname muss nach dem Muster Dateiname.ext.suffix.webp vorhanden sein (z.B. room.jpg.sd.webp)
        /// </summary>
        // webp-format, see https://developers.google.com/speed/webp/docs/using?csw=1
        [NGObjectMappedProperty("webp", NGProperty.PropertyTypes.TypeBool, Domain = DomainSite)]
        public bool WebP { get; set; }

        /// <summary>
        /// renderte robots.txt
        /// </summary>
        [NGObjectMappedProperty("robots", NGProperty.PropertyTypes.TypeText, Domain = DomainSite)]
        public string Robots { get; set; }

        /// <summary>
        /// Für die SEO auf der Website zu verwendende Adresse
        /// </summary>
        [NGObjectMappedProperty("canonical", NGProperty.PropertyTypes.TypeString, Domain = "seo")]
        public string Canonical { get; set; }

        /// <summary>
        /// Seitentitel
        /// </summary>
        [NGObjectMappedProperty("title", NGProperty.PropertyTypes.TypeText, Domain = DomainSite, Localized = true)]
        public string Title { get; set; }

        /// <summary>
        /// Das Bild für den Website-Favicon (bitmap)
        /// </summary>
        [NGObjectMappedProperty("favicon", NGProperty.PropertyTypes.TypeUID, Domain = DomainSite)]
        public string Favicon { get; set; }

        /// <summary>
        /// Das Bild für den Website-Favicon auf iPad (PNG)
        /// </summary>
        [NGObjectMappedProperty("touchicon", NGProperty.PropertyTypes.TypeUID, Domain = DomainSite)]
        public string TouchIcon { get; set; }

        /// <summary>
        /// Reflektion des Icon-Bildes auf dem iPad einschalten
        /// </summary>
        [NGObjectMappedProperty("touchiconprecomposed", NGProperty.PropertyTypes.TypeBool, Domain = DomainSite)]
        public bool TouchIconPrecomposed { get; set; }

        /// <summary>
        /// Google-Analytics-Code
        /// </summary>
        [NGObjectMappedProperty("googleanalytics", NGProperty.PropertyTypes.TypeString, Domain = DomainSite)]
        public string GoogleAnalytics { get; set; }

        /// <summary>
        /// Bilder werden erst geladen, wenn sie (ganz oder teilweise) im Browserfenster angezeigt werden sollen. Das verbessert die Ladezeit
        /// und den Datenverbrauch (in einem Fenster mit Scrollbar). Immer aktiv in Smartphones.
        /// </summary>
        [NGObjectMappedProperty("lazyload", NGProperty.PropertyTypes.TypeBool, Domain = DomainSite)]
        public bool LazyLoad { get; set; }

        /// <summary>
        /// Hochauflösende Graphiken auf diesen Bilderraum
        /// </summary>
        [NGObjectMappedProperty("hdpictures", NGProperty.PropertyTypes.TypeBool, Domain = DomainSite)]
        public bool HDPictures { get; set; }
       

        /// <summary>
        /// JPEG-Qualität für Bilder
        /// </summary>
        [NGObjectMappedProperty("jpegquality", NGProperty.PropertyTypes.TypeInt, Domain = DomainSite)]
        public int JPEGQuality { get; set; }

        /// <summary>
        /// Schutz der Pictures
        /// </summary>
        [NGObjectMappedProperty("protectpictures", NGProperty.PropertyTypes.TypeBool, Domain = DomainSite)]
        public bool ProtectPictures { get; set; }

        /// <summary>
        /// Cookie-Warnung bzw.Cookie-Solution einschalten
        /// </summary>
        [NGObjectMappedProperty("showcookiewarning", NGProperty.PropertyTypes.TypeBool, Domain = DomainSite)]
        public bool ShowCookieWarning { get; set; }

        /// <summary>
        /// Cookie-Warnung unten (false) oder oben (true)
        /// </summary>
        [NGObjectMappedProperty("cookiewarningtop", NGProperty.PropertyTypes.TypeBool, Domain = DomainSite)]
        public bool CookieWarningTop { get; set; }

        /// <summary>
        /// NGPluginParagraphUID des herauslaufenden Fensters mit Hinweisen zu den Cookies
        /// </summary>
        [NGObjectMappedProperty("cookiewarning", NGProperty.PropertyTypes.TypeText, Domain = DomainSite)]
        public string CookieWarning { get; set; }

        /// <summary>
        /// CookieMessage der Aufforderung zur Zustimmung
        /// </summary>
        [NGObjectMappedProperty("cookiemessage", NGProperty.PropertyTypes.TypeText, Domain = DomainSite)]
        public string CookieMessage { get; set; }

        /// <summary>
        /// Abstände der DIV-Elemente vom Bildschirmrand
        /// </summary>
        [NGObjectMappedProperty("cookiemargin", NGProperty.PropertyTypes.TypeInt, Domain = DomainSite)]
        public int CookieMargin { get; set; }

        /// <summary>
        /// Abstände der Texte von DIV-Elementrand
        /// </summary>
        [NGObjectMappedProperty("cookiepadding", NGProperty.PropertyTypes.TypeInt, Domain = DomainSite)]
        public int CookiePadding { get; set; }

        /// <summary>
        /// Ecken des DIV-Elements abrunden
        /// </summary>
        [NGObjectMappedProperty("cookieroundedcorners", NGProperty.PropertyTypes.TypeInt, Domain = DomainSite)]
        public int CookieRoundedCorners { get; set; }

        /// <summary>
        /// NGPluginParagraphUID des ausklappbaren Bereich mit den Details
        /// </summary>
        [NGObjectMappedProperty("cookieexception", NGProperty.PropertyTypes.TypeText, Domain = DomainSite)]
        public string CookieExcpection { get; set; }

        /// <summary>
        /// Hintergrundfarbe der Cookie-Warnung
        /// </summary>
        public Color CookieWarningColor { get; set; }

        /// <summary>
        /// Accessor für NG
        /// </summary>
        [NGObjectMappedProperty("cookiewarningcolor", NGProperty.PropertyTypes.TypeString, Domain = DomainSite)]
        public string CookieWarningColorVerbose
        {
            // CookieWarningColor itself is not mapped; it is stored through this string.
            get { return NGColor.ConvertRGBToWebColor(this.CookieWarningColor); }
            // Falls back to white when the string cannot be converted.
            set { this.CookieWarningColor = NGColor.ConvertWebColorToRGB(value, Colors.White); }
        }

        public override NGObjectMapped Clone()
        {
            // Creates a site instance so the copy keeps its type before the base copy runs.
            NGSettingsSite newSettings = new NGSettingsSite();
            this.CloneTo(newSettings);
            return newSettings;
        }

        /// <summary>
        /// Shared static list; the constructor copies it, but changing this list affects all later
        /// instances.
        /// </summary>
        public static List<string> DefaultMobileAgents = new List<string>() { "Mobile Safari", "iPhone", "iPod", "Windows Phone", "Bada" };
    }
}
