/*
 * Defines the per-instance options of a guestbook paragraph, each mapped into the
 * "paragraphguestbook" domain. The options cover display switches, the page size, star rating
 * switches, a lock flag, mail notification fields and privacy consent text. The constructor sets
 * every option: all switches off, three posts per page, and a privacy text taken from the plugin
 * resources. Clone and CreatePreview return new objects on each call.
 */
using System.Windows;
using ZalvaRo;

namespace NGPluginParagraphGuestbookNS
{
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphGuestbook : NGPluginParagraph
    {
        /// <summary>
        /// Keeps these options apart from post properties that reuse the names "email", "location"
        /// and "stars" in the "gbpost" domain.
        /// </summary>
        public const string DomainParagraphGuestbook = "paragraphguestbook";

        public NGPluginParagraphGuestbook()
        {
            // Same string as the factory's Name.
            PluginName = "NGPluginParagraphGuestbook";
            IsGLobal = false;
            Email = false;
            Location = false;
            Moderate = false;
            // Default page size; this class sets no lower bound, so zero or negative values can be
            // assigned.
            PostPerPage = 3;
            Stars = false;
            StarsResult = false;
            StarsResultDetails = false;
            Locked = false;

            Mail = false;
            SendTo = "";
            From = "";
            FromName = "";
            Subject = "";

            PrivacyConsent = false;
            // The resource is cast to string, so a non-string resource stored under this key would
            // throw here.
            PrivacyText = (string)PluginResources.Instance["defaultprivacytext"];
        }

        [NGObjectMappedProperty("isglobal", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphGuestbook)]
        public bool IsGLobal { get; set; }

        [NGObjectMappedProperty("email", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphGuestbook)]
        public bool Email { get; set; }

        [NGObjectMappedProperty("location", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphGuestbook)]
        public bool Location { get; set; }

        [NGObjectMappedProperty("moderate", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphGuestbook)]
        public bool Moderate { get; set; }

        /// <summary>
        /// The stored name is "postsperpage" while the property is PostPerPage; the mapping uses
        /// the attribute string, not the C# name.
        /// </summary>
        [NGObjectMappedProperty("postsperpage", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphGuestbook)]
        public int PostPerPage { get; set; }

        [NGObjectMappedProperty("stars", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphGuestbook)]
        public bool Stars { get; set; }

        [NGObjectMappedProperty("starsresult", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphGuestbook)]
        public bool StarsResult { get; set; }

        [NGObjectMappedProperty("locked", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphGuestbook)]
        public bool Locked { get; set; }
 
        [NGObjectMappedProperty("starsresultdetails", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphGuestbook)]
        public bool StarsResultDetails { get; set; }

        [NGObjectMappedProperty("mail", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphGuestbook)]
        public bool Mail { get; set; }

        [NGObjectMappedProperty("sendto", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphGuestbook)]
        public string SendTo { get; set; }

        [NGObjectMappedProperty("from", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphGuestbook)]
        public string From { get; set; }

        [NGObjectMappedProperty("fromname", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphGuestbook)]
        public string FromName { get; set; }

        [NGObjectMappedProperty("subject", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphGuestbook)]
        public string Subject { get; set; }

        [NGObjectMappedProperty("privacyconsent", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphGuestbook)]
        public bool PrivacyConsent { get; set; }

        /// <summary>
        /// PrivacyText is the only option in this class marked Localized.
        /// </summary>
        [NGObjectMappedProperty("privacytext", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphGuestbook, Localized = true)]
        public string PrivacyText { get; set; }

        /// <summary>
        /// Builds a fresh paragraph whose constructor sets the defaults, then lets CloneTo copy
        /// this instance's state onto it.
        /// </summary>
        public override NGObjectMapped Clone()
        {
            NGPluginParagraphGuestbook paragraph = new NGPluginParagraphGuestbook();
            CloneTo(paragraph);

            return paragraph;
        }

        public override FrameworkElement CreatePreview()
        {
            // A new Preview element is returned each time, so callers never share one UI element.
            return new Preview();
        }
    }
   
}
