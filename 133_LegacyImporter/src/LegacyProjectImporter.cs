/*
 * Imports a loaded legacy project into a session in one pass. The constructor builds one
 * sub-importer per object kind and hands each this instance, so they share the session, the match
 * tables, the settings objects and the event helpers. ImportProject loads the standard topic and
 * page settings and fills the site and shop settings in memory. It then runs downloads, pictures,
 * info pages, the homepage, topics, sidebars and paragraphs in that order, checking the
 * cancellation token between steps. Clients and the checkout pages follow only when IsShop holds,
 * and the collected settings are saved only at the very end.
 */
using ZalvaRo;
using NGPluginPageDefaultNS;
using System;
using NGPluginParagraphShopAccountNS;
using NGPluginParagraphShopCartNS;
using NGPluginParagraphShopConfirmNS;
using NGPluginParagraphShopCustomerNS;
using NGPluginParagraphShopNavigatorNS;
using NGPluginParagraphShopPaymentNS;
using NGPluginParagraphShopShippingNS;
using NGPluginParagraphShopShippingAddressNS;
using NGPluginParagraphTextNS;
using System.Xml.Linq;
using System.Net.Mail;
using System.IO;
using System.Reflection;

namespace LegacyImporter
{
    #region Documentation
    /// <summary>
    /// Klasse LegacyProjectImporter
    /// </summary>
    /// <remarks>
    /// Die Klasse LegacyProjectImporter ist in der Lage, ein
    /// geladenes LegacyProject in einer Instanz von NGSession
    /// zu verarbeiten und dabei zu importieren.
    /// </remarks>
    #endregion
    public class LegacyProjectImporter
    {
        /// <summary>
        /// Signatures of the three public events. Each event is raised only through its matching
        /// On… method, which skips the call when no handler is attached.
        /// </summary>
        public delegate void ObjectImportFailedDelegate(Exception exception);
        public delegate void MessageDelegate(string message);
        public delegate void ObsoletePluginDelegate(string objectUid, string pluginUid);
        /// <summary>
        /// Result of GetFieldRequired for a legacy system value: "1" maps to Yes, "-1" to Hide, and
        /// a missing key or any other value to No. Hide suppresses the matching customer field
        /// entirely, while Yes and No decide whether it is mandatory.
        /// </summary>
        public enum FieldRequired
        {
            No, Yes, Hide
        }

        #region Documentation
        /// <summary>
        /// Event LegacyProjectImporter.ObjectImportFailed
        /// </summary>
        /// <remarks>
        /// Das Event LegacyProjectImporter.ObjectImportFailed wird ausgelöst, wenn ein
        /// Objekt nicht geöffnet werden kann.
        /// </remarks>
        #endregion
        public event ObjectImportFailedDelegate ObjectImportFailed;

        #region Documentation
        /// <summary>
        /// Event LegacyProjectImporter.Message
        /// </summary>
        /// <remarks>
        /// Das Event LegacyProjectImporter.Message wird ausgelöst, wenn
        /// der Verarbeitung eine Mitteilung hinzugefügt werden soll.
        /// </remarks>
        #endregion
        public event MessageDelegate Message;

        /// <summary>
        /// Raised through OnObsoletePlugin with an object uid and a plugin uid.
        /// </summary>
        public event ObsoletePluginDelegate ObsoletePlugin;

        /// <summary>
        /// Set once in the constructor; every controller created in this class is built against
        /// this session.
        /// </summary>
        public NGSession Session { get; private set; }
        /// <summary>
        /// Null until ImportProject stores it. IsShop, ImportSystem, ImportShopSystem and
        /// GetFieldRequired all read it, so they must not run before an import has started.
        /// </summary>
        public LegacyProject Project { get; private set; }

        // Kern-Importer
        public LegacyTopicImporter TopicImporter { get; private set; }
        public LegacyPageImporter PageImporter { get; private set; }
        public LegacyParagraphStreamImporter ParagraphStreamImporter { get; private set; }
        public LegacyParagraphImporter ParagraphImporter { get; private set; }
        public LegacyPictureImporter PictureImporter { get; private set; }
        public LegacyDownloadImporter DownloadImporter { get; private set; }
        public LegacySidebarImporter SidebarImporter { get; private set; }
        public LegacyClientImporter ClientImporter { get; private set; }

        /// <summary>
        /// Maps legacy uids to the objects created for them, and GetLinkForUid reads it to build
        /// links. It is created empty once in the constructor, so a second ImportProject call on
        /// the same instance starts with the entries of the first.
        /// </summary>
        public LegacyObjectMatches Matches { get; private set; }
        /// <summary>
        /// A separate match table created empty in the constructor; GetLinkForUid looks only at
        /// Matches and never sees its entries.
        /// </summary>
        public LegacyObjectMatches ProductFolderMatches { get; private set; }

        public ImportedPages Pages { get; private set; }

        /// <summary>
        /// Holds a default token until ImportProject stores the caller's. A default
        /// CancellationToken never reports cancellation.
        /// </summary>
        public System.Threading.CancellationToken Token { get; private set; }

        /// <summary>
        /// SettingsSite, SettingsShop and SettingsShopMail start as fresh objects in the
        /// constructor, while the two standard settings objects are loaded from the session by
        /// LoadSettings. SaveSettings writes all five back together.
        /// </summary>
        public NGSettingsSite SettingsSite { get; private set; }
        public NGSettingsShop SettingsShop { get; private set; }
        public NGSettingsStandardPages SettingsStandardPages { get; private set; }
        public NGSettingsStandardTopics SettingsStandardTopics { get; private set; }
        public NGSettingsShopMail SettingsShopMail { get; private set; }

        #region Documentation
        /// <summary>
        /// Konstruktor LegacyProjectImporter()
        /// </summary>
        /// <remarks>
        /// Erstellt eine neue Instanz von LegacyProjectImporter.
        /// </remarks>
        #endregion
        public LegacyProjectImporter(NGSession session)
        {
            // Hooks the domain-wide resolve event before any sub-importer is created. Assemblies
            // that the runtime cannot find by its normal rules are then searched for in the
            // Plugins folder by AssemblyResolve.
            AppDomain.CurrentDomain.AssemblyResolve += AssemblyResolve;

            Session = session;

            // Each sub-importer receives this instance, which gives it access to the shared
            // session, match tables, settings objects and event helpers exposed here.
            TopicImporter = new LegacyTopicImporter(this);
            PageImporter = new LegacyPageImporter(this);
            ParagraphStreamImporter = new LegacyParagraphStreamImporter(this);
            ParagraphImporter = new LegacyParagraphImporter(this);
            PictureImporter = new LegacyPictureImporter(this);
            DownloadImporter = new LegacyDownloadImporter(this);
            SidebarImporter = new LegacySidebarImporter(this);
            ClientImporter = new LegacyClientImporter(this);

            Matches = new LegacyObjectMatches();
            ProductFolderMatches = new LegacyObjectMatches();

            Pages = new ImportedPages();

            SettingsSite = new NGSettingsSite();
            SettingsShop = new NGSettingsShop();
            SettingsShopMail = new NGSettingsShopMail();

            // Customer field ids default to the empty string. ImportShopSystem replaces one only
            // when it actually creates that field, so an empty value means the field does not
            // exist.
            CustomFieldNewsletter = "";
            CustomFieldPhone = "";
            CustomFieldFax = "";
            CustomFieldCellPhone = "";
            CustomField1 = "";
            CustomField2 = "";
            CustomField3 = "";
            CustomField4 = "";
            CustomField5 = "";
        }

        #region Documentation
        /// <summary>
        /// Methode LegacyProjectImporter.ImportProject()
        /// </summary>
        /// <remarks>
        /// Öffnet ein Projekt.
        /// </remarks>
        ///
        /// <param name="project">
        /// Projekt.
        /// </param>
        #endregion
        public void ImportProject(LegacyProject project)
        {
            // Delegates with a default token, so no cancellation check in the full import ever
            // fires.
            ImportProject(project, new System.Threading.CancellationToken());
        }

        #region Documentation
        /// <summary>
        /// Methode LegacyProjectImporter.ImportProject()
        /// </summary>
        /// <remarks>
        /// Öffnet ein Projekt. Diese Methode ermöglicht zusätzlich
        /// diese Prozess durch die Übergabe eines CancellationToken
        /// zu steuern.
        /// </remarks>
        ///
        /// <param name="project">
        /// Projekt.
        /// </param>
        ///
        /// <param name="token">
        /// Cancellationtoken.
        /// </param>
        #endregion
        public void ImportProject(LegacyProject project, System.Threading.CancellationToken token)
        {
            // Project and token are kept in properties because the private steps and IsShop read
            // them from here rather than from parameters.
            Project = project;
            Token = token;

            // Einstellungen laden
            LoadSettings();

            // System importieren

            ImportSystem();
            // Both system steps only change the in-memory settings objects; nothing they set
            // reaches the session until SaveSettings runs at the end.
            ImportShopSystem();

            // Downloads importieren

            DownloadImporter.CreateFolder();
            // No cancellation check sits between the settings steps and the download import, so
            // the first point where a cancel takes effect is after downloads finish.
            DownloadImporter.ImportDownloads();

            // A cancelled run returns here, or at any later check, without calling
            // SetNotifications or SaveSettings. The settings changes collected so far are
            // therefore not written.
            if (Token.IsCancellationRequested)
                return;

            // Bilder importieren

            PictureImporter.ImportPictures();

            if (Token.IsCancellationRequested)
                return;

            // Informationsseiten erstellen

            PageImporter.CreateInfoPages(project.Home);

            if (Token.IsCancellationRequested)
                return;

            // Web-Startseite anpassen

            PageImporter.UpdateHomepage("w0000000000000000000000000000013", project.Home);

            if (Token.IsCancellationRequested)
                return;

            // Themen importieren

            TopicImporter.ImportTopics("w0000000000000000000000000000013", project.Home);

            if (Token.IsCancellationRequested)
                return;

            // Sidebars start from the legacy home entry, like the info pages, the homepage update
            // and the topic import before them.
            SidebarImporter.ImportSidebars(project.Home);

            if (Token.IsCancellationRequested)
                return;

            // Paragraphen importieren

            ParagraphImporter.ImportParagraphs();

            if (Token.IsCancellationRequested)
                return;

            // Kunden importieren

            if (IsShop)
            {
                // Client import and the checkout pages run only when IsShop holds, the same test
                // ImportShopSystem used to put the site into shop mode.
                ClientImporter.ImportClients();

                if (Token.IsCancellationRequested)
                    return;

                // Shop-Infrastruktur erstellen

                CreateShopInfrastructure();

                if (Token.IsCancellationRequested)
                    return;
            }

            // Besonderheiten

            SetNotifications();

            // Abschluss

            SaveSettings();
        }

        /// <summary>
        /// Loads the stored standard topic and page settings so that CreateShopInfrastructure adds
        /// its keys to the existing maps and SaveSettings writes those maps back with the earlier
        /// entries intact.
        /// </summary>
        private void LoadSettings()
        {
            var standardTopicsController = new NGSettingsController<NGSettingsStandardTopics>(Session);
            standardTopicsController.Load();
            SettingsStandardTopics = standardTopicsController.Settings;

            var standardPagesController = new NGSettingsController<NGSettingsStandardPages>(Session);
            standardPagesController.Load();
            SettingsStandardPages = standardPagesController.Settings;
        }

        #region Shop System

        /// <summary>
        /// Builds the checkout structure: an Einkaufen topic with a cart page, and below it
        /// Warenkorb, Zur Kasse and Kundenkonto topics. Every page gets its paragraph streams, and
        /// its paragraphs go into the stream keyed "content". The uid of each new page is stored
        /// under a fixed key in SettingsStandardPages, which SaveSettings writes later.
        /// </summary>
        private void CreateShopInfrastructure()
        {
            OnMessage("Die Shop-Infrastruktur wird erstellt …");

            var standardTopicsController = new NGSettingsController<NGSettingsStandardTopics>(Session);
            var topicController = new NGObjectController<NGTopic>(Session);
            var nextGenWebPagesController = new NGObjectController<NGPluginPageDefault>(Session);
            standardTopicsController.Load();

            // Einkaufen
            NGTopic topicEinkaufen = TopicImporter.CreateTopic("Einkaufen", "einkaufen", "cart", null);
            // The Einkaufen topic itself, not a page, is registered as the shopcartindicator
            // target in the standard topics map.
            SettingsStandardTopics.TopicUIDs["shopcartindicator"] = topicEinkaufen.ObjectUID;
            NGPluginPageDefault pageEinkaufen = PageImporter.CreatePage(topicEinkaufen, "Einkaufen", "index", false);
            var pageEinkaufenStreams = ParagraphStreamImporter.CreateParagraphStreams(pageEinkaufen);
            // Einkaufen and Warenkorb both get a cart paragraph with the same caption, but only
            // the Warenkorb page is registered under shopcart.
            CreateParagraph<NGPluginParagraphShopCart>("Es befinden sich folgende Produkte in Ihrem Warenkorb:", pageEinkaufenStreams["content"]);

            // Warenkorb
            NGTopic topicWarenkorb = TopicImporter.CreateTopic("Warenkorb", "warenkorb", "basket", topicEinkaufen);
            NGPluginPageDefault pageWarenkorb = PageImporter.CreatePage(topicWarenkorb, "Warenkorb", "index", false);
            SettingsStandardPages.PageUIDs["shopcart"] = pageWarenkorb.ObjectUID;
            var pageWarenkorbStreams = ParagraphStreamImporter.CreateParagraphStreams(pageWarenkorb);
            CreateParagraph<NGPluginParagraphShopCart>("Es befinden sich folgende Produkte in Ihrem Warenkorb:", pageWarenkorbStreams["content"]);

            // Zur Kasse
            NGTopic topicKasse = TopicImporter.CreateTopic("Zur Kasse", "kasse", "creditcard", topicEinkaufen);

            // Kundendaten
            NGPluginPageDefault pageKunde = PageImporter.CreatePage(topicKasse, "Zur Kasse", "index", true);
            // Every checkout step page passes true as the last CreatePage argument, while the cart
            // and account pages pass false.
            SettingsStandardPages.PageUIDs["shopcustomer"] = pageKunde.ObjectUID;
            var pageKundeStreams = ParagraphStreamImporter.CreateParagraphStreams(pageKunde);
            // Each checkout step page gets a navigator paragraph named after its step, created
            // before the step's own shop paragraph.
            CreateShopNavigator("customer", pageKundeStreams["content"]);
            CreateParagraph<NGPluginParagraphShopCustomer>("Bitte verraten Sie uns, wer Sie sind:", pageKundeStreams["content"]);

            // Points the Zur Kasse topic's index at the customer page and saves the topic again,
            // with the same Save flags used for every save in this class.
            topicKasse.IndexUID = pageKunde.ObjectUID;
            topicController.Save(topicKasse, true, false, false, false, true);

            // Lieferadresse
            NGPluginPageDefault pageLieferadresse = PageImporter.CreatePage(topicKasse, "Lieferadresse", "lieferadresse", true);
            SettingsStandardPages.PageUIDs["shopshippingaddress"] = pageLieferadresse.ObjectUID;
            var pageLieferadresseStreams = ParagraphStreamImporter.CreateParagraphStreams(pageLieferadresse);
            CreateShopNavigator("shippingaddress", pageLieferadresseStreams["content"]);
            CreateParagraph<NGPluginParagraphShopShippingAddress>("Wohin dürfen wir liefern?", pageLieferadresseStreams["content"]);

            // Versandart
            NGPluginPageDefault pageVersandart = PageImporter.CreatePage(topicKasse, "Versandart", "versandart", true);
            SettingsStandardPages.PageUIDs["shopshipping"] = pageVersandart.ObjectUID;
            var pageVersandartStreams = ParagraphStreamImporter.CreateParagraphStreams(pageVersandart);
            CreateShopNavigator("shipping", pageVersandartStreams["content"]);
            CreateParagraph<NGPluginParagraphShopShipping>("Wie sollen wir die Waren versenden?", pageVersandartStreams["content"]);

            // Zahlart
            NGPluginPageDefault pageZahlart = PageImporter.CreatePage(topicKasse, "Zahlart", "zahlart", true);
            SettingsStandardPages.PageUIDs["shoppayment"] = pageZahlart.ObjectUID;
            var pageZahlartStreams = ParagraphStreamImporter.CreateParagraphStreams(pageZahlart);
            CreateShopNavigator("payment", pageZahlartStreams["content"]);
            CreateParagraph<NGPluginParagraphShopPayment>("Wie möchten Sie bezahlen?", pageZahlartStreams["content"]);

            // Bestätigen
            NGPluginPageDefault pageBestätigen = PageImporter.CreatePage(topicKasse, "Bestätigen", "bestaetigen", true);
            SettingsStandardPages.PageUIDs["shopconfirm"] = pageBestätigen.ObjectUID;
            var pageBestätigenStreams = ParagraphStreamImporter.CreateParagraphStreams(pageBestätigen);
            CreateShopNavigator("confirm", pageBestätigenStreams["content"]);
            CreateParagraph<NGPluginParagraphShopConfirm>("Alles in Ordnung?", pageBestätigenStreams["content"]);

            // Vielen Dank
            NGPluginPageDefault pageDanke = PageImporter.CreatePage(topicKasse, "Vielen Dank", "danke", true);
            SettingsStandardPages.PageUIDs["shopthanks"] = pageDanke.ObjectUID;
            var pageDankeStreams = ParagraphStreamImporter.CreateParagraphStreams(pageDanke);
            // The thank-you page gets a plain text paragraph with inline HTML instead of a shop
            // plugin paragraph.
            CreateTextParagraph("Vielen Dank für Ihren Einkauf", "<p>Wir haben Ihre Bestellung entgegengenommen und bearbeiten sie. Vielen Dank, dass Sie sich für uns entschieden haben. Wir freuen uns über Ihren Auftrag.</p>", pageDankeStreams["content"]);

            // Kundenkonto

            NGTopic topicKundenkonto = TopicImporter.CreateTopic("Kundenkonto", "konto", "account", topicEinkaufen);
            NGPluginPageDefault pageKundenkonto = PageImporter.CreatePage(topicKundenkonto, "Kundenkonto", "index", false);
            SettingsStandardPages.PageUIDs["shopaccount"] = pageKundenkonto.ObjectUID;
            var pageKundenkontoStreams = ParagraphStreamImporter.CreateParagraphStreams(pageKundenkonto);
            // The account paragraph is the only shop paragraph created with an empty caption.
            CreateParagraph<NGPluginParagraphShopAccount>("", pageKundenkontoStreams["content"]);
        }

        /// <summary>
        /// Creates and saves any paragraph type that needs only a caption. It builds a T through
        /// the new() constraint, parents it to the stream by the stream's ObjectUID, and saves it
        /// through a fresh controller for that type.
        /// </summary>
        public T CreateParagraph<T>(string caption, NGParagraphStream stream) where T : NGPluginParagraph, new()
        {
            var paragraphController = new NGObjectController<T>(Session);
            var paragraph = new T();
            paragraph.Caption = caption;
            paragraph.ParentUID = stream.ObjectUID;
            paragraphController.Save(paragraph, true, false, false, false, true);
            return paragraph;
        }

        /// <summary>
        /// Same pattern as CreateParagraph, but also sets the HTML body text, which the generic
        /// helper cannot do.
        /// </summary>
        public NGPluginParagraph CreateTextParagraph(string caption, string text, NGParagraphStream stream)
        {
            var paragraphController = new NGObjectController<NGPluginParagraphText>(Session);
            var paragraph = new NGPluginParagraphText()
            {
                ParentUID = stream.ObjectUID,
                Caption = caption,
                Text = text
            };
            paragraphController.Save(paragraph, true, false, false, false, true);
            return paragraph;
        }

        /// <summary>
        /// CurrentStep receives the step names that CreateShopInfrastructure passes: customer,
        /// shippingaddress, shipping, payment and confirm.
        /// </summary>
        public NGPluginParagraph CreateShopNavigator(string currentStep, NGParagraphStream stream)
        {
            var paragraphController = new NGObjectController<NGPluginParagraphShopNavigator>(Session);
            var paragraph = new NGPluginParagraphShopNavigator()
            {
                ParentUID = stream.ObjectUID,
                CurrentStep = currentStep
            };
            paragraphController.Save(paragraph, true, false, false, false, true);
            return paragraph;
        }

        #endregion

        /// <summary>
        /// Writes all five settings objects, including the two loaded in LoadSettings, each through
        /// its own controller. It is reached only when ImportProject runs to its end.
        /// </summary>
        private void SaveSettings()
        {
            new NGObjectController<NGSettingsSite>(Session).Save(SettingsSite, true, false, false, false, true);
            new NGObjectController<NGSettingsShop>(Session).Save(SettingsShop, true, false, false, false, true);
            new NGObjectController<NGSettingsShopMail>(Session).Save(SettingsShopMail, true, false, false, false, true);
            new NGObjectController<NGSettingsStandardTopics>(Session).Save(SettingsStandardTopics, true, false, false, false, true);
            new NGObjectController<NGSettingsStandardPages>(Session).Save(SettingsStandardPages, true, false, false, false, true);
        }

        #region Shop Helper

        /// <summary>
        /// Disables the wizard for every import. Only when IsShop holds does it switch the site to
        /// shop mode and fill the shop settings: a country list from an embedded resource, the shop
        /// mode, one shipping method, one payment method, the mail texts, and customer fields
        /// derived from legacy system keys.
        /// </summary>
        private void ImportShopSystem()
        {
            // This line sits outside the IsShop check, so it is set for non-shop imports too.
            SettingsShop.ShowWizard = false;

            if (IsShop)
            {
                SettingsSite.IsShop = true;

                SettingsShop.CustomerProfile.ShippingAddress = true;
                // The argument is a manifest resource name in this assembly, and LoadXml reads the
                // resource by that exact name.
                SettingsShop.Countries.ParseXml(LoadXml("LegacyImporter.Countries.Countries.xml"));

                // Only the exact string "1" under b2b selects B2B; a missing key or any other
                // value gives B2C.
                if (Project.System.ContainsKey("b2b") && Project.System["b2b"] == "1")
                    SettingsShop.ShopMode = NGSettingsShop.ShopModes.B2B;
                else
                    SettingsShop.ShopMode = NGSettingsShop.ShopModes.B2C;

                // Summaries are stored as serialized HTML paragraph strings. XElement escapes the
                // text, and DisableFormatting keeps the output free of added indentation.
                SettingsShop.ShippingsMethods.Add(new NGShippingMethod
                {
                    Caption = "Standardversand",
                    Summary = new XElement("p", "Lieferung von Produkten, die ab Lager verfügbar sind, innerhalb von 2-3 Werktagen.").ToString(SaveOptions.DisableFormatting),
                    VatRate = 19,
                    Price = 0
                });

                SettingsShop.PaymentMethods.Add(new NGPaymentMethod
                {
                    Caption = "Nachnahme",
                    Summary = new XElement("p", "Zahlen Sie sicher und bequem, wenn Sie Ihre Sendung vom Paketboten entgegennehmen.").ToString(SaveOptions.DisableFormatting),
                    VatRate = 19,
                    Price = 0,
                    PluginName = "NGPluginPaymentCOD"
                });

                // The sender address and name are copied unchanged from the legacy system values.
                SettingsShopMail.OrderSenderMail = Project.System.MyMailFrom;
                SettingsShopMail.OrderSenderName = Project.System.MyMailName;
                SettingsShopMail.OrderSubject = "Vielen Dank für Ihre Bestellung";
                SettingsShopMail.ForgotPasswordSubject = "Ihr Kennwort wiederherstellen";
                SettingsShopMail.ForgotPasswordStart = new XElement("p", "Sie erhalten diese E-Mail, weil in unserem Webshop eine Kennwort-Wiederherstellung ausgelöst worden ist. Um Ihr Kennwort wiederherzustellen, klicken Sie auf den unten angezeigten Link. Falls sich der Link nicht anklicken lässt, können Sie ihn auch in die Adresszeile Ihres Browsers kopieren.").ToString(SaveOptions.DisableFormatting);
                SettingsShopMail.ForgotPasswordEnd = new XElement("p", "Sollten Sie die Kennwort-Wiederherstellung nicht selbst ausgelöst haben, brauchen Sie gar nichts zu tun. Sie können in diesem Fall diese Mail ignorieren. Während jeder, der Ihre E-Mail-Adresse kennt, eine Wiederherstellung auslösen kann, benötigt man Zugriff auf Ihr E-Mail-Konto, um die Adresse tatsächlich zu ändern.").ToString(SaveOptions.DisableFormatting);
                // Bracketed tokens such as [o], [d] and [n] are kept literally in the subject and
                // body text.
                SettingsShopMail.CompleteOrderSubject = "Ihre Bestellung [o] vom [d] ist auf dem Weg zu Ihnen!";
                // Two serialized paragraphs are joined into one string, so the start text holds
                // the greeting followed by the message.
                SettingsShopMail.CompleteOrderStart = new XElement("p", "Guten Tag [n],").ToString(SaveOptions.DisableFormatting) + new XElement("p", "Ihre Bestellung [o] vom [d] wurde versendet und befindet sich auf dem Weg zu Ihnen.").ToString(SaveOptions.DisableFormatting);
                SettingsShopMail.CompleteOrderEnd = new XElement("p", "Wir danken Ihnen für Ihren Einkauf und wünschen Ihnen viel Vergnügen mit unseren Produkten.").ToString(SaveOptions.DisableFormatting);

                // Phone, fax and mobile fields share one pattern: Hide skips the field, otherwise
                // it is created and Yes makes it mandatory. For example, phonerequired = "1"
                // creates a mandatory Telefon field, and a missing key creates an optional one.
                var fieldRequired = GetFieldRequired("phonerequired");

                if (fieldRequired != FieldRequired.Hide)
                    CustomFieldPhone = CreateCustomField("Telefon", NGCustomField.FieldTypes.Text, fieldRequired == FieldRequired.Yes);

                fieldRequired = GetFieldRequired("faxrequired");

                if (fieldRequired != FieldRequired.Hide)
                    CustomFieldFax = CreateCustomField("Fax", NGCustomField.FieldTypes.Text, fieldRequired == FieldRequired.Yes);

                fieldRequired = GetFieldRequired("cellphonerequired");

                if (fieldRequired != FieldRequired.Hide)
                    CustomFieldCellPhone = CreateCustomField("Mobiltelefon", NGCustomField.FieldTypes.Text, fieldRequired == FieldRequired.Yes);

                // The newsletter checkbox is added only when the legacy newsletter value is
                // exactly "1", and it is never mandatory.
                if (Project.System.ContainsKey("newsletter") && Project.System["newsletter"] == "1")
                    CustomFieldNewsletter = CreateCustomField("Für Newsletter anmelden", NGCustomField.FieldTypes.CheckBox, false);

                // A custom field N from 1 to 5 needs both a requirement other than Hide and a
                // non-empty legacy caption under custom.N, and that caption becomes the field's
                // caption. For example, custom.2 = "Firma" with no customrequired.2 gives an
                // optional text field; without custom.2, nothing is created even if
                // customrequired.2 is "1".
                fieldRequired = GetFieldRequired("customrequired.1");

                var fieldLegacyCustom = Project.System.ContainsKey("custom.1") ? Project.System["custom.1"] : "";

                if (fieldRequired != FieldRequired.Hide && fieldLegacyCustom != "")
                    CustomField1 = CreateCustomField(fieldLegacyCustom, NGCustomField.FieldTypes.Text, fieldRequired == FieldRequired.Yes);

                fieldRequired = GetFieldRequired("customrequired.2");

                fieldLegacyCustom = Project.System.ContainsKey("custom.2") ? Project.System["custom.2"] : "";

                if (fieldRequired != FieldRequired.Hide && fieldLegacyCustom != "")
                    CustomField2 = CreateCustomField(fieldLegacyCustom, NGCustomField.FieldTypes.Text, fieldRequired == FieldRequired.Yes);

                fieldRequired = GetFieldRequired("customrequired.3");

                fieldLegacyCustom = Project.System.ContainsKey("custom.3") ? Project.System["custom.3"] : "";

                if (fieldRequired != FieldRequired.Hide && fieldLegacyCustom != "")
                    CustomField3 = CreateCustomField(fieldLegacyCustom, NGCustomField.FieldTypes.Text, fieldRequired == FieldRequired.Yes);

                fieldRequired = GetFieldRequired("customrequired.4");

                fieldLegacyCustom = Project.System.ContainsKey("custom.4") ? Project.System["custom.4"] : "";

                if (fieldRequired != FieldRequired.Hide && fieldLegacyCustom != "")
                    CustomField4 = CreateCustomField(fieldLegacyCustom, NGCustomField.FieldTypes.Text, fieldRequired == FieldRequired.Yes);

                fieldRequired = GetFieldRequired("customrequired.5");

                fieldLegacyCustom = Project.System.ContainsKey("custom.5") ? Project.System["custom.5"] : "";

                if (fieldRequired != FieldRequired.Hide && fieldLegacyCustom != "")
                    CustomField5 = CreateCustomField(fieldLegacyCustom, NGCustomField.FieldTypes.Text, fieldRequired == FieldRequired.Yes);
            }
        }

        /// <summary>
        /// Adds the field to the in-memory customer profile and returns its ObjectUID, which
        /// ImportShopSystem stores in the CustomField… properties. The field reaches storage only
        /// when SaveSettings saves SettingsShop.
        /// </summary>
        private string CreateCustomField(string caption, NGCustomField.FieldTypes fieldType, bool required)
        {
            var field = new NGCustomField()
            {
                Caption = caption,
                FieldType = fieldType,
                Mandatory = required
            };

            SettingsShop.CustomerProfile.CustomerFields.Add(field);

            return field.ObjectUID;
        }

        /// <summary>
        /// Compares exact strings, so values such as "true", "2" or " 1" all count as No.
        /// </summary>
        private FieldRequired GetFieldRequired(string id)
        {
            if (!Project.System.ContainsKey(id))
                return FieldRequired.No;

            if (Project.System[id] == "1")
                return FieldRequired.Yes;

            if (Project.System[id] == "-1")
                return FieldRequired.Hide;

            return FieldRequired.No;
        }

        /// <summary>
        /// GetManifestResourceStream returns null for an unknown resource name, and XElement.Load
        /// then throws. The using block disposes the stream once it has been parsed.
        /// </summary>
        private XElement LoadXml(string path)
        {
            using (Stream resource = this.GetType().Assembly.GetManifestResourceStream(path))
                return XElement.Load(resource);
        }

        #endregion

        #region Einstellungen

        /// <summary>
        /// Copies whichever of the three legacy meta values are present into the site meta tags,
        /// keyed author, description and keywords; absent keys add nothing.
        /// </summary>
        private void ImportSystem()
        {
            if (Project.System.ContainsKey("metaauthor"))
                SettingsSite.MetaTags["author"] = Project.System["metaauthor"];

            if (Project.System.ContainsKey("metadescription"))
                SettingsSite.MetaTags["description"] = Project.System["metadescription"];

            if (Project.System.ContainsKey("metakeywords"))
                SettingsSite.MetaTags["keywords"] = Project.System["metakeywords"];
        }

        /// <summary>
        /// Saves a new notifications object holding a single item, SelectLayoutAfterImport. It is
        /// saved directly here rather than through SaveSettings, just before that call.
        /// </summary>
        private void SetNotifications()
        {
            var settingsNotifications = new NGSettingsNotifications();
            settingsNotifications.Items.Add("SelectLayoutAfterImport");
            new NGObjectController<NGSettingsNotifications>(Session).Save(settingsNotifications, true, false, false, false, true);
        }

        #endregion

        #region Ereignisse

        /// <summary>
        /// Lets the sub-importers, which hold this instance, report a failed object without first
        /// checking whether anyone has subscribed.
        /// </summary>
        public void OnObjectImportFailed(Exception exception)
        {
            if (this.ObjectImportFailed != null)
                this.ObjectImportFailed(exception);
        }

        /// <summary>
        /// Used by the steps here, such as CreateShopInfrastructure, to announce progress text; it
        /// does nothing when no handler is attached.
        /// </summary>
        public void OnMessage(string message)
        {
            if (Message != null)
                Message(message);
        }

        public void OnObsoletePlugin(string objectUid, string pluginUid)
        {
            if (ObsoletePlugin != null)
                ObsoletePlugin(objectUid, pluginUid);
        }

        #endregion

        /// <summary>
        /// Returns a link string for an already imported legacy object, or an empty string if that
        /// object has not been imported. The link type starts as a paragraph link and is
        /// narrowed to page, topic, picture or download according to the imported type, with later
        /// checks taking precedence.
        /// </summary>
        public string GetLinkForUid(string uid)
        {
            // FindByLegacyUid returning null means this legacy uid was never recorded, and the
            // method falls through to the empty string.
            var match = Matches.FindByLegacyUid(uid);

            if (match != null)
            {
                var link = new NGLink();
                // The link carries the uid of the newly created object, not the legacy uid passed
                // in.
                link.ObjectUID = match.ImportedObject.ObjectUID;
                link.LinkType = NGLink.LinkTypes.Paragraph;

                if (match.ImportedObject is NGPluginPage)
                    link.LinkType = NGLink.LinkTypes.Page;

                if (match.ImportedObject is NGTopic)
                    link.LinkType = NGLink.LinkTypes.Topic;

                if (match.ImportedObject is NGPicture)
                    link.LinkType = NGLink.LinkTypes.Picture;

                if (match.ImportedObject is NGDownload)
                    link.LinkType = NGLink.LinkTypes.Download;

                return link.ToString();
            }

            return "";
        }

        /// <summary>
        /// True only when the legacy project and the session are both shops and every listed shop
        /// paragraph plugin, including the teaser, is loaded. A single missing plugin name makes
        /// the whole run a non-shop import. The value is evaluated afresh on each access.
        /// </summary>
        public bool IsShop
        {
            get
            {
                return Project.IsShop && Session.IsShop
                    && Session.ParagraphController.LoadedPlugins.ContainsKey("NGPluginParagraphShopAccount")
                    && Session.ParagraphController.LoadedPlugins.ContainsKey("NGPluginParagraphShopCart")
                    && Session.ParagraphController.LoadedPlugins.ContainsKey("NGPluginParagraphShopConfirm")
                    && Session.ParagraphController.LoadedPlugins.ContainsKey("NGPluginParagraphShopCustomer")
                    && Session.ParagraphController.LoadedPlugins.ContainsKey("NGPluginParagraphShopNavigator")
                    && Session.ParagraphController.LoadedPlugins.ContainsKey("NGPluginParagraphShopPayment")
                    && Session.ParagraphController.LoadedPlugins.ContainsKey("NGPluginParagraphShopShipping")
                    && Session.ParagraphController.LoadedPlugins.ContainsKey("NGPluginParagraphShopTeaser")
                    && Session.ParagraphController.LoadedPlugins.ContainsKey("NGPluginParagraphShopShippingAddress");
            }
        }

        /// <summary>
        /// Backing field for VariationCategory; it stays null until the first variation property is
        /// requested.
        /// </summary>
        private NGAdvancedPropertyDefinitionCategory variationCategory;

        /// <summary>
        /// Returns the id of the existing variation property whose caption matches exactly, with
        /// case counting. Otherwise it adds a new string property with an empty default and returns
        /// the new id. For example, two calls with "Farbe" add one property and return the same id
        /// both times.
        /// </summary>
        public string GetVariationPropertyId(string caption)
        {
            foreach (NGAdvancedPropertyDefinition definition in this.VariationCategory.Items)
                if (definition.Caption == caption)
                    return definition.Id;

            var property = new NGAdvancedPropertyDefinitionString()
            {
                Caption = caption,
                DefaultValue = "",
                Id = NG.CreateLocalUIDLong()
            };

            this.VariationCategory.Items.Add(property);

            return property.Id;
        }

        /// <summary>
        /// Creates the Varianten category on first access and adds it to
        /// SettingsShop.AdvancedProperties exactly once. The category therefore appears in the
        /// saved shop settings only if some variation property was requested.
        /// </summary>
        private NGAdvancedPropertyDefinitionCategory VariationCategory
        {
            get
            {
                if (variationCategory == null)
                {
                    variationCategory = new NGAdvancedPropertyDefinitionCategory()
                    {
                        Caption = "Varianten",
                        Id = NG.CreateLocalUIDShort()
                    };

                    SettingsShop.AdvancedProperties.Add(variationCategory);
                }

                return variationCategory;
            }
        }

        /// <summary>
        /// Ids of the customer fields created by ImportShopSystem, or empty strings for fields that
        /// were not created. Other classes in the assembly can read them.
        /// </summary>
        internal string CustomFieldNewsletter { get; private set; }
        internal string CustomFieldPhone { get; private set; }
        internal string CustomFieldFax { get; private set; }
        internal string CustomField1 { get; private set; }
        internal string CustomField2 { get; private set; }
        internal string CustomField3 { get; private set; }
        internal string CustomField4 { get; private set; }
        internal string CustomField5 { get; private set; }
        internal string CustomFieldCellPhone { get; private set; }

        /// <summary>
        /// Takes the part of the requested full name before the first comma, adds .dll, and
        /// searches the whole tree below the Plugins folder next to this assembly for that file
        /// name. For example, a request for "Foo.Bar, Culture=neutral" looks for Foo.Bar.dll.
        /// Returning null tells the runtime that this handler could not resolve the request.
        /// </summary>
        private Assembly AssemblyResolve(object sender, ResolveEventArgs args)
        {
            var pluginDir = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Plugins");
            var sessionAssemblyName = args.Name.Substring(0, args.Name.IndexOf(",")) + ".dll";

            // The type pattern binds the result array within the condition. When several files
            // match, the first path in the returned array is loaded.
            if (Directory.GetFiles(pluginDir, sessionAssemblyName, SearchOption.AllDirectories) is string[] paths && paths.Length > 0)
                return Assembly.LoadFrom(paths[0]);

            return null;
        }
    }
}
