/*
 * Holds the stored data of the login paragraph: flags for which login features are offered, mail
 * and alert sender and text, realm memberships with dates, and privacy consent settings. Each
 * property is mapped by its attribute to a named property in the paragraphlogin domain, and names,
 * subjects and texts are marked Localized. The constructor sets defaults, taking the initial mail,
 * alert and privacy texts from LanguageResources. Clone builds a fresh instance and lets CloneTo
 * copy this object's state into it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using ZalvaRo;

namespace NGPluginParagraphLoginNS
{
	/// <summary>
	/// Ein BOA Plugin, welches man als Inhalt einbinden kann
/// </summary>
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphLogin : NGPluginParagraph
    {
        /// <summary>
        /// Domain given to every mapped property of this class.
        /// </summary>
        public const string DomainParagraphLogin = "paragraphlogin";

        public NGPluginParagraphLogin()
            :base()
        {
            // Matches the Name reported by the factory.
            PluginName = "NGPluginParagraphLogin";

            // Defaults: password change and pending account creation on, forgotten password and
            // direct account creation off, password sent by mail.
            ForgotPassword = false;
            ChangePassword = true;
            CreateAccount = false;
            CreateAccountPending = true;
            SendPassword = true;

            // Sender fields start empty, while subject and text come from the language resources
            // so a new paragraph has ready-made wording.
            EmailSenderAddress = "";
            EmailSenderName = "";
            EmailSubject = (string)LanguageResources.Instance["EmailSubject"];
            EmailText = (string)LanguageResources.Instance["EmailText"];

            AlertSenderName = "";
            AlertSenderAddress = "";
            AlertRecipientAddress = "";
            AlertSubject = (string)LanguageResources.Instance["AlertSubject"];
            AlertText = (string)LanguageResources.Instance["AlertText"];

            // Starts empty rather than null, since the editor clears and refills this dictionary
            // in place.
            RealmMemberships = new Dictionary<string,DateTime>();

            PrivacyConsent = false;
            // Same default text the editor's default button restores.
            PrivacyText = (string)LanguageResources.Instance["defaultprivacytext"];
        }

        #region Properties

        [NGObjectMappedProperty("forgotpassword", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphLogin)]
        public bool ForgotPassword { get; set; }

        [NGObjectMappedProperty("changepassword", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphLogin)]
        public bool ChangePassword { get; set; }

        [NGObjectMappedProperty("createaccount", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphLogin)]
        public bool CreateAccount { get; set; }

        [NGObjectMappedProperty("createaccountpending", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphLogin)]
        public bool CreateAccountPending { get; set; }

        [NGObjectMappedProperty("sendpassword", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphLogin)]
        public bool SendPassword { get; set; }

        /// <summary>
        /// Mapped as a dictionary of date values keyed by string, filled from the editor's realm
        /// list.
        /// </summary>
        [NGObjectMappedProperty("realmmemberships", NGProperty.PropertyTypes.TypeDateTime, Domain = DomainParagraphLogin,
            Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.Dictionary)]
        public Dictionary<string, DateTime> RealmMemberships { get; set; }

        /// <summary>
        /// Names, subjects and texts are localized, while addresses are not.
        /// </summary>
        [NGObjectMappedProperty("emailsendername", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphLogin, Localized = true)]
        public string EmailSenderName { get; set; }

        [NGObjectMappedProperty("emailsenderaddress", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphLogin)]
        public string EmailSenderAddress { get; set; }

        [NGObjectMappedProperty("emailsubject", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphLogin, Localized = true)]
        public string EmailSubject { get; set; }
        
        /// <summary>
        /// TypeText rather than TypeString is used for the longer body texts.
        /// </summary>
        [NGObjectMappedProperty("emailtext", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphLogin, Localized = true)]
        public string EmailText { get; set; }


        [NGObjectMappedProperty("alertrecipientaddress", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphLogin)]
        public string AlertRecipientAddress { get; set; }

        [NGObjectMappedProperty("alertsenderaddress", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphLogin)]
        public string AlertSenderAddress { get; set; }

        [NGObjectMappedProperty("alertsendername", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphLogin, Localized = true)]
        public string AlertSenderName { get; set; }

        [NGObjectMappedProperty("alertsubject", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphLogin, Localized = true)]
        public string AlertSubject { get; set; }

        [NGObjectMappedProperty("alerttext", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphLogin, Localized = true)]
        public string AlertText { get; set; }


        [NGObjectMappedProperty("privacyconsent", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphLogin)]
        public bool PrivacyConsent { get; set; }

        [NGObjectMappedProperty("privacytext", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphLogin, Localized = true)]
        public string PrivacyText { get; set; }

        #endregion Properties
        
        #region NGPagesPluginInterface

        #region NGObjectMappedInterface

        #region Creation and cloning

        /// <summary>
        /// Erzeugt einen tiefen Klon des aktuellen Objektes
        /// </summary>
        /// <returns>Der Klon</returns>
        public override NGObjectMapped Clone()
        {
            // The new instance first receives the constructor defaults, which CloneTo then
            // overwrites with this object's values.
            NGPluginParagraphLogin clone = new NGPluginParagraphLogin();
            CloneTo(clone);
            return clone;
        }

        #endregion Creation and cloning

        #endregion NGObjectMappedInterface

        #region Preview
        /// <summary>
        /// Returns a new Preview control on each call.
        /// </summary>
        public override FrameworkElement CreatePreview()
        {
            return new Preview();
        }

        #endregion
        #endregion NGPagesPluginInterface

    }
}
