/*
 * Defines the chat paragraph model and its archive-time choices. Colours and the archive time are
 * kept as typed properties for the editor. Only the string wrappers with an NGObjectMappedProperty
 * attribute, plus the plain int, bool and text properties, are mapped under the "paragraphchat"
 * domain. Each wrapper converts in both directions and passes the constructor's default as the
 * fallback. Clone builds a fresh instance and lets the base class copy the state into it.
 */
using System.Windows;
using System.Windows.Media;
using ZalvaRo;

namespace NGPluginParagraphChatNS
{
    /// <summary>
    /// The editor combo box lists these members in declaration order. OneDay is the default for new
    /// paragraphs and the fallback for stored values.
    /// </summary>
    public enum ArchiveTimes
    {
        TenSeconds,
        TenMinutes,
        OneHour,
        OneDay,
        OneWeek,
        OneMonth,
        OneYear,
        Indefinitely
    }

    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphChat : NGPluginParagraph
    {
        /// <summary>
        /// This domain is shared by every mapped property below.
        /// </summary>
        public const string DomainParagraphChat = "paragraphchat";

        private static readonly Color DefaultBackgroundMy = Color.FromRgb(79, 129, 189);
        private static readonly Color DefaultBackgroundOthers = Color.FromRgb(155, 187, 89);

        public NGPluginParagraphChat() : base()
        {
            // Matches the factory's Name, which also uses nameof(NGPluginParagraphChat).
            PluginName = nameof(NGPluginParagraphChat);

            ForegroundMy = Colors.White;
            ForegroundOthers = Colors.White;
            BackgroundMy = DefaultBackgroundMy;
            BackgroundOthers = DefaultBackgroundOthers;
            Realms = "";
            ArchiveTime = ArchiveTimes.OneDay;
            ChatHeight = 300;
            Emojis = true;
            PostDate = false;
            PrivacyConsent = false;
            PrivacyText = (string)PluginResources.Instance["defaultprivacytext"];
        }

        /// <summary>
        /// Not mapped itself, so it is stored only through ArchiveTimeVerbose.
        /// </summary>
        public ArchiveTimes ArchiveTime { get; set; }

        [NGObjectMappedProperty("archivetime", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphChat)]
        public string ArchiveTimeVerbose
        {
            get { return NG.EnumToString(ArchiveTime); }
            // Passes OneDay as the fallback, the same value the constructor starts with.
            set { ArchiveTime = NG.StringToEnum(value, ArchiveTimes.OneDay); }
        }

        [NGObjectMappedProperty("chatheight", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphChat)]
        public int ChatHeight { get; set; }

        /// <summary>
        /// Like the other three Color properties, this has no mapping attribute and is stored as a
        /// web-colour string through its Verbose counterpart.
        /// </summary>
        public Color ForegroundMy { get; set; }

        [NGObjectMappedProperty("foregroundmy", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphChat)]
        public string ForegroundMyVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(ForegroundMy); }
            // White is passed as the fallback, matching the constructor's foreground default.
            set { ForegroundMy = NGColor.ConvertWebColorToRGB(value, Colors.White); }
        }

        public Color ForegroundOthers { get; set; }

        [NGObjectMappedProperty("foregroundothers", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphChat)]
        public string ForegroundOthersVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(ForegroundOthers); }
            set { ForegroundOthers = NGColor.ConvertWebColorToRGB(value, Colors.White); }
        }

        public Color BackgroundMy { get; set; }

        [NGObjectMappedProperty("backgroundmy", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphChat)]
        public string BackgroundMyVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(BackgroundMy); }
            // Passes the static default as the fallback, so the constructor and the loader agree
            // on one value.
            set { BackgroundMy = NGColor.ConvertWebColorToRGB(value, DefaultBackgroundMy); }
        }

        public Color BackgroundOthers { get; set; }

        [NGObjectMappedProperty("backgroundothers", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphChat)]
        public string BackgroundOthersVerbose
        {
            get { return NGColor.ConvertRGBToWebColor(BackgroundOthers); }
            set { BackgroundOthers = NGColor.ConvertWebColorToRGB(value, DefaultBackgroundOthers); }
        }

        [NGObjectMappedProperty("realms", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphChat)]
        public string Realms { get; set; }

        [NGObjectMappedProperty("emojis", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphChat)]
        public bool Emojis { get; set; }

        [NGObjectMappedProperty("postdate", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphChat)]
        public bool PostDate { get; set; }

        [NGObjectMappedProperty("privacyconsent", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphChat)]
        public bool PrivacyConsent { get; set; }

        /// <summary>
        /// The only property marked Localized, so it can carry different text per language.
        /// </summary>
        [NGObjectMappedProperty("privacytext", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphChat, Localized = true)]
        public string PrivacyText { get; set; }

        public override NGObjectMapped Clone()
        {
            // A new instance starts from the constructor defaults before CloneTo copies this
            // paragraph's state. The result therefore stays an NGPluginParagraphChat.
            NGPluginParagraphChat tClone = new NGPluginParagraphChat();
            CloneTo(tClone);
            return tClone;
        }

        public override FrameworkElement CreatePreview()
        {
            // Returns a new Preview each time it is called.
            return new Preview();
        }
    }
}
