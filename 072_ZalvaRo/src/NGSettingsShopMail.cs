/*
 * Gathers the settings of the shop's mails: senders, subjects, texts and attachments of the order,
 * forgotten password, signup and completed order mails, plus one shared look. Each stored property
 * carries an NGObjectMappedProperty attribute naming its key, its value type and the shop domain.
 * Texts and names that the recipient reads also carry Localized = true, while mail addresses,
 * flags and style values do not. The constructor sets every property to a starting value, and
 * Clone builds a fresh instance with those values before handing it to the inherited CloneTo.
 */
namespace ZalvaRo
{
	/// <summary>
	/// Texts, senders and look of the mails the shop sends (order, forgotten password, signup,
	/// completed order), stored in the "shop" domain. The style defaults match those of the mail
	/// settings window.
	/// </summary>
	[NGObjectMapped("NGSettingsShopMail")]
	public class NGSettingsShopMail : NGSetting
	{
		/// <summary>
		/// Every attribute in this class refers to this constant, so all of these settings share
		/// one domain; changing it changes the domain of every key below.
		/// </summary>
		public const string DomainShop = "shop";

		public NGSettingsShopMail()
			: base()
		{
			// Id of this setting object, set once in the constructor.
			this.Id = "shopmail";

			// Created once here; OrderAttachmentsVerbose reads and refills this same instance, so
			// it must exist before that property is used.
			this.OrderAttachments = new NGAttachments();
			this.OrderSenderMail = "";
			this.OrderSenderName = "";
			this.OrderCopy = "";
			this.OrderCopyUploads = false;
			this.OrderSubject = "";
			this.OrderFooter = "";

			this.ForgotPasswordMail = "";
			this.ForgotPasswordName = "";
			this.ForgotPasswordSubject = "";
			this.ForgotPasswordStart = "";
			this.ForgotPasswordEnd = "";

			// Both signup flags start as false, and every signup text starts empty.
			this.SignupConfirm = false;
			this.SignupMail = "";
			this.SignupName = "";
			this.SignupSubject = "";
			this.SignupStart = "";
			this.SignupEnd = "";
			this.SignupNotification = false;
			this.SignupNotificationMail = "";
			this.SignupNotificationName = "";
			this.SignupNotificationSubject = "";

			this.CompleteOrderMail = "";
			this.CompleteOrderName = "";
			this.CompleteOrderSubject = "";
			this.CompleteOrderCopy = "";
			this.CompleteOrderStart = "";
			this.CompleteOrderEnd = "";

			this.ShowProductPictures = false;
			// Web colour without '#'.
			this.Background = "faf8f6";
			// NGLine text form: width 1, colour ebebeb.
			this.Border = "1 ebebeb";
			// Default Width is 800, and default Padding is 8.
			this.Width = 800;
			this.Padding = 8;
			this.Logo = "";
			this.LogoHeight = 60;
			// Stored as plain text; "left" is the only value set in this class.
			this.LogoAlignment = "left";
			this.LogoBackground = "ffffff";
			this.Eyecatcher = "";
			this.ContentBackground = "ffffff";
			// NGFont text form: Verdana, size 15, not bold, italic or upper case, colour 464646,
			// letter spacing 0.
			this.ContentFont = "Verdana,15,false,false,false,464646,0";
			// NGFontStyle text form: no bold, italic or upper case, colour 4f81bd.
			this.ContentLink = "false,false,false,4f81bd";
			this.ContentLinkUnderline = false;
			// The hover style uses the same colour as the link, so by default the only difference
			// is the underline: off for links, on for hover.
			this.ContentHover = "false,false,false,4f81bd";
			this.ContentHoverUnderline = true;
			this.FooterBackground = "6e6e6e";
			// White Verdana 13 on the 6e6e6e footer background set just above.
			this.FooterFont = "Verdana,13,false,false,false,ffffff,0";
			this.Footer = "";
		}

		// Order mail
		[NGObjectMappedProperty("ordersendermail", NGProperty.PropertyTypes.TypeString, Domain = NGSettingsShopMail.DomainShop)]
		public string OrderSenderMail { get; set; }

		/// <summary>
		/// The sender name is localized, but the sender address above is not, so one address serves
		/// every language.
		/// </summary>
		[NGObjectMappedProperty("ordersendername", NGProperty.PropertyTypes.TypeString, Domain = NGSettingsShopMail.DomainShop, Localized = true)]
		public string OrderSenderName { get; set; }

		/// <summary>
		/// Plain string with no list type; it starts empty.
		/// </summary>
		[NGObjectMappedProperty("ordercopy", NGProperty.PropertyTypes.TypeString, Domain = NGSettingsShopMail.DomainShop)]
		public string OrderCopy { get; set; }

		[NGObjectMappedProperty("ordercopyuploads", NGProperty.PropertyTypes.TypeBool, Domain = NGSettingsShopMail.DomainShop)]
		public bool OrderCopyUploads { get; set; }

		[NGObjectMappedProperty("ordersubject", NGProperty.PropertyTypes.TypeString, Domain = NGSettingsShopMail.DomainShop, Localized = true)]
		public string OrderSubject { get; set; }

		/// <summary>
		/// Longer texts such as this footer and the start and end texts are typed TypeText, while
		/// names and subjects use TypeString.
		/// </summary>
		[NGObjectMappedProperty("orderfooter", NGProperty.PropertyTypes.TypeText, Domain = NGSettingsShopMail.DomainShop, Localized = true)]
		public string OrderFooter { get; set; }

		/// <summary>
		/// Files sent with every order mail. Never replaced; the Verbose setter refills it.
		/// </summary>
		public NGAttachments OrderAttachments { get; private set; }

		/// <summary>
		/// The attachment collection itself carries no attribute; this string property is the
		/// mapped form, serialised through NGAttachments.ToString and parsed back with ParseString.
		/// </summary>
		[NGObjectMappedProperty("orderattachments", NGProperty.PropertyTypes.TypeText, Domain = NGSettingsShopMail.DomainShop)]
		public string OrderAttachmentsVerbose
		{
			get { return this.OrderAttachments.ToString(); }
			// Parses into the existing collection instead of assigning a new one, so anything
			// holding OrderAttachments keeps seeing the current entries.
			set { this.OrderAttachments.ParseString(value); }
		}

		// Forgotten password mail
		[NGObjectMappedProperty("forgotpasswordmail", NGProperty.PropertyTypes.TypeString, Domain = NGSettingsShopMail.DomainShop)]
		public string ForgotPasswordMail { get; set; }

		/// <summary>
		/// The forgotten password mail has its own sender address and name, separate from the order
		/// sender.
		/// </summary>
		[NGObjectMappedProperty("forgotpasswordname", NGProperty.PropertyTypes.TypeString, Domain = NGSettingsShopMail.DomainShop, Localized = true)]
		public string ForgotPasswordName { get; set; }

		[NGObjectMappedProperty("forgotpasswordsubject", NGProperty.PropertyTypes.TypeString, Domain = NGSettingsShopMail.DomainShop, Localized = true)]
		public string ForgotPasswordSubject { get; set; }

		[NGObjectMappedProperty("forgotpasswordstart", NGProperty.PropertyTypes.TypeText, Domain = NGSettingsShopMail.DomainShop, Localized = true)]
		public string ForgotPasswordStart { get; set; }

		[NGObjectMappedProperty("forgotpasswordend", NGProperty.PropertyTypes.TypeText, Domain = NGSettingsShopMail.DomainShop, Localized = true)]
		public string ForgotPasswordEnd { get; set; }

		// Signup mails: the confirmation to the customer and the notification to the shop
		[NGObjectMappedProperty("signupconfirm", NGProperty.PropertyTypes.TypeBool, Domain = NGSettingsShopMail.DomainShop)]
		public bool SignupConfirm { get; set; }

		/// <summary>
		/// Sender of the confirmation to the customer; the notification to the shop below has its
		/// own address, name and subject but no start or end texts.
		/// </summary>
		[NGObjectMappedProperty("signupmail", NGProperty.PropertyTypes.TypeString, Domain = NGSettingsShopMail.DomainShop)]
		public string SignupMail { get; set; }

		[NGObjectMappedProperty("signupname", NGProperty.PropertyTypes.TypeString, Domain = NGSettingsShopMail.DomainShop, Localized = true)]
		public string SignupName { get; set; }

		[NGObjectMappedProperty("signupsubject", NGProperty.PropertyTypes.TypeString, Domain = NGSettingsShopMail.DomainShop, Localized = true)]
		public string SignupSubject { get; set; }

		[NGObjectMappedProperty("signupstart", NGProperty.PropertyTypes.TypeText, Domain = NGSettingsShopMail.DomainShop, Localized = true)]
		public string SignupStart { get; set; }

		[NGObjectMappedProperty("signupend", NGProperty.PropertyTypes.TypeText, Domain = NGSettingsShopMail.DomainShop, Localized = true)]
		public string SignupEnd { get; set; }

		/// <summary>
		/// Off by default, like SignupConfirm; each of the two signup mails has its own flag.
		/// </summary>
		[NGObjectMappedProperty("signupnotification", NGProperty.PropertyTypes.TypeBool, Domain = NGSettingsShopMail.DomainShop)]
		public bool SignupNotification { get; set; }

		[NGObjectMappedProperty("signupnotificationmail", NGProperty.PropertyTypes.TypeString, Domain = NGSettingsShopMail.DomainShop)]
		public string SignupNotificationMail { get; set; }

		[NGObjectMappedProperty("signupnotificationname", NGProperty.PropertyTypes.TypeString, Domain = NGSettingsShopMail.DomainShop, Localized = true)]
		public string SignupNotificationName { get; set; }

		[NGObjectMappedProperty("signupnotificationsubject", NGProperty.PropertyTypes.TypeString, Domain = NGSettingsShopMail.DomainShop, Localized = true)]
		public string SignupNotificationSubject { get; set; }

		// Mail sent when an order is completed
		[NGObjectMappedProperty("completeordermail", NGProperty.PropertyTypes.TypeString, Domain = NGSettingsShopMail.DomainShop)]
		public string CompleteOrderMail { get; set; }

		[NGObjectMappedProperty("completeordername", NGProperty.PropertyTypes.TypeString, Domain = NGSettingsShopMail.DomainShop, Localized = true)]
		public string CompleteOrderName { get; set; }

		[NGObjectMappedProperty("completeordersubject", NGProperty.PropertyTypes.TypeString, Domain = NGSettingsShopMail.DomainShop, Localized = true)]
		public string CompleteOrderSubject { get; set; }

		/// <summary>
		/// Unlike OrderCopyUploads for the order mail, the completed order mail has no matching
		/// flag.
		/// </summary>
		[NGObjectMappedProperty("completeordercopy", NGProperty.PropertyTypes.TypeString, Domain = NGSettingsShopMail.DomainShop)]
		public string CompleteOrderCopy { get; set; }

		[NGObjectMappedProperty("completeorderstart", NGProperty.PropertyTypes.TypeText, Domain = NGSettingsShopMail.DomainShop, Localized = true)]
		public string CompleteOrderStart { get; set; }

		[NGObjectMappedProperty("completeorderend", NGProperty.PropertyTypes.TypeText, Domain = NGSettingsShopMail.DomainShop, Localized = true)]
		public string CompleteOrderEnd { get; set; }

		// Look of all shop mails; colours are web colours without '#', fonts, font styles and the border are the string forms of NGFont, NGFontStyle and NGLine
		[NGObjectMappedProperty("showproductpictures", NGProperty.PropertyTypes.TypeBool, Domain = NGSettingsShopMail.DomainShop)]
		public bool ShowProductPictures { get; set; }

		/// <summary>
		/// The mail background colour; border, width and padding follow it.
		/// </summary>
		[NGObjectMappedProperty("background", NGProperty.PropertyTypes.TypeString, Domain = NGSettingsShopMail.DomainShop)]
		public string Background { get; set; }

		[NGObjectMappedProperty("border", NGProperty.PropertyTypes.TypeString, Domain = NGSettingsShopMail.DomainShop)]
		public string Border { get; set; }

		[NGObjectMappedProperty("width", NGProperty.PropertyTypes.TypeInt, Domain = NGSettingsShopMail.DomainShop)]
		public int Width { get; set; }

		[NGObjectMappedProperty("padding", NGProperty.PropertyTypes.TypeInt, Domain = NGSettingsShopMail.DomainShop)]
		public int Padding { get; set; }

		/// <summary>
		/// TypeUID: the value is an object id, empty by default.
		/// </summary>
		[NGObjectMappedProperty("logo", NGProperty.PropertyTypes.TypeUID, Domain = NGSettingsShopMail.DomainShop)]
		public string Logo { get; set; }

		[NGObjectMappedProperty("logoheight", NGProperty.PropertyTypes.TypeInt, Domain = NGSettingsShopMail.DomainShop)]
		public int LogoHeight { get; set; }

		[NGObjectMappedProperty("logoalignment", NGProperty.PropertyTypes.TypeString, Domain = NGSettingsShopMail.DomainShop)]
		public string LogoAlignment { get; set; }

		[NGObjectMappedProperty("logobackground", NGProperty.PropertyTypes.TypeString, Domain = NGSettingsShopMail.DomainShop)]
		public string LogoBackground { get; set; }

		/// <summary>
		/// Also an id typed TypeUID, empty by default like Logo.
		/// </summary>
		[NGObjectMappedProperty("eyecatcher", NGProperty.PropertyTypes.TypeUID, Domain = NGSettingsShopMail.DomainShop)]
		public string Eyecatcher { get; set; }

		[NGObjectMappedProperty("contentbackground", NGProperty.PropertyTypes.TypeString, Domain = NGSettingsShopMail.DomainShop)]
		public string ContentBackground { get; set; }

		[NGObjectMappedProperty("contentfont", NGProperty.PropertyTypes.TypeString, Domain = NGSettingsShopMail.DomainShop)]
		public string ContentFont { get; set; }

		[NGObjectMappedProperty("contentlink", NGProperty.PropertyTypes.TypeString, Domain = NGSettingsShopMail.DomainShop)]
		public string ContentLink { get; set; }

		/// <summary>
		/// The underline flags are separate bools because the NGFontStyle text form has no
		/// underline part.
		/// </summary>
		[NGObjectMappedProperty("contentlinkunderline", NGProperty.PropertyTypes.TypeBool, Domain = NGSettingsShopMail.DomainShop)]
		public bool ContentLinkUnderline { get; set; }

		[NGObjectMappedProperty("contenthover", NGProperty.PropertyTypes.TypeString, Domain = NGSettingsShopMail.DomainShop)]
		public string ContentHover { get; set; }

		[NGObjectMappedProperty("contenthoverunderline", NGProperty.PropertyTypes.TypeBool, Domain = NGSettingsShopMail.DomainShop)]
		public bool ContentHoverUnderline { get; set; }

		[NGObjectMappedProperty("footerbackground", NGProperty.PropertyTypes.TypeString, Domain = NGSettingsShopMail.DomainShop)]
		public string FooterBackground { get; set; }

		[NGObjectMappedProperty("footerfont", NGProperty.PropertyTypes.TypeString, Domain = NGSettingsShopMail.DomainShop)]
		public string FooterFont { get; set; }

		/// <summary>
		/// The footer text is localized, while its font and background are shared by all languages.
		/// </summary>
		[NGObjectMappedProperty("footer", NGProperty.PropertyTypes.TypeText, Domain = NGSettingsShopMail.DomainShop, Localized = true)]
		public string Footer { get; set; }

		/// <summary>
		/// The new instance starts from the constructor defaults, including its own attachment
		/// collection, and is then passed to the inherited CloneTo.
		/// </summary>
		public override NGObjectMapped Clone()
		{
			NGSettingsShopMail other = new NGSettingsShopMail();
			this.CloneTo(other);
			return other;
		}
	}
}
