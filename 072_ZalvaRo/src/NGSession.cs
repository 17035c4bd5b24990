/*
 * Holds the state of one logged-in session against a server: the server URL, session and user
 * identifiers, expiry, local folders, customer data, a table of application permissions, three
 * work queues and a fixed set of controllers, each built with a reference back to this session.
 * The constructor stores the server URL and, only for a full session, creates the queues and
 * controllers; a light session leaves all of them null. SetSessionProperties later fills in the
 * identity data and, only when the queues exist, has the plugin controllers load plugins from the
 * plugin folder and registers language resource files. Shutdown is split into PrepareShutDown,
 * which raises the ShuttingDown flag, notifies listeners and stops the queues, and ShutDown, which
 * clears the session and user UIDs. QueueLoadParagraphAndAncestors chains three queued loads and
 * returns their items together with a folder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;


namespace ZalvaRo
{
    /// <summary>
    /// Session class
    /// <para>holds all session attributes and controllers</para>
    /// </summary>
    public class NGSession : INotifyPropertyChanged
    {
        /// <summary>
        /// These identity strings start empty and stay empty until SetSessionProperties runs, so a
        /// session that was never given properties reports "" for them rather than null.
        /// </summary>
        private string userUID = "";
        private string serverURL = "";
        private string sessionUID = "";
        private string mainGroupUID = "";
        /// <summary>
        /// Until SetSessionProperties assigns it, this holds default(DateTime), which is
        /// DateTime.MinValue.
        /// </summary>
        private DateTime expires;
        private string applicationFolder = "";
        private string projectCacheFolder = "";
        private string pluginFolder = "";
        /// <summary>
        /// Maps permission ids to levels (0 none, 1 read, 2 write). SetSessionProperties replaces
        /// this empty instance with the dictionary it is given, and the key "master" is read
        /// separately by GetAppPermissionMaster.
        /// </summary>
        private Dictionary<string, int> appPermissions = new Dictionary<string, int>();
        /// <summary>
        /// All three queues are created with the argument 1 in CreateControllers and stay null in a
        /// light session; primaryQueue being non-null is also what SetSessionProperties uses to
        /// tell a full session from a light one.
        /// </summary>
        private NGQueue primaryQueue;
        private NGQueue secondaryQueue;
        private NGQueue tertiaryQueue;

        /// <summary>
        /// Customer data starts empty and is set only by SetSessionProperties.
        /// </summary>
        private string customerName = "";
        private string customerEmail = "";
        private string customerId = "";

        /// <summary>
        /// Every controller field below stays null in a light session, since only CreateControllers
        /// assigns them.
        /// </summary>
        private NGTrashController trashController;
        private NGGroupController groupController;
        private NGUserController userController;
        private NGFolderController folderController;
        private NGFileController<NGDownload> downloadController;
        private NGProductController productController;
        private NGPictureController pictureController;
        private NGPluginPageController pageController;
        private NGPluginParagraphController paragraphController;
        private NGParagraphStreamController paragraphStreamController;

        /// <summary>
        /// One generic settings controller per settings type; each gets only this session as its
        /// argument.
        /// </summary>
        private NGSettingsController<NGSettingsPalette> settingsPaletteController;
        private NGSettingsController<NGSettingsTabs> settingsTabsController;
        private NGSettingsController<NGSettingsFAQ> settingsFAQController;
        private NGSettingsController<NGSettingsAccordion> settingsAccordionController;
        private NGSettingsController<NGSettingsColumns> settingsColumnsController;
        private NGSettingsController<NGSettingsBorder> settingsBorderController;
        private NGSettingsController<NGSettingsSite> settingsSiteController;
        private NGSettingsController<NGSettingsStandardPages> settingsStandardPagesController;
        private NGSettingsController<NGSettingsStandardTopics> settingsStandardTopicsController;
        private NGSettingsController<NGPluginTypographySettings> settingsTypographyController;
        private NGSettingsController<NGSettingsNotifications> settingsNotificationsController;
        private NGSettingsController<NGSettingsShop> settingsShopController;
        private NGSettingsController<NGSettingsShopMail> settingsShopMailController;
        private NGSettingsController<NGSettingsShopMailTemplates> settingsShopMailTemplatesController;

        private NGLanguageResourceController languageRessourceController;
        /// <summary>
        /// These three share one type and differ only in the relative styles path handed to them in
        /// CreateControllers.
        /// </summary>
        private NGStyleController styleControllerAccordion;
        private NGStyleController styleControllerFXBorder;
        private NGStyleController styleControllerIcon;
        private NGPluginNavigationController navigationController;
        private NGPluginEyecatcherController eyecatcherController;
        private NGPluginLayoutController layoutController;
        private NGPluginTeaserController teaserController;
        private NGPluginShopTeaserController shopTeaserController;
        private NGLayoutStyleController layoutStyleController;
        private NGPluginLayoutConfigController layoutConfigController;
        private NGPluginGenericSettingsController genericSettingsController;

        /// <summary>
        /// Both security principal controllers receive the same identifier string as their second
        /// argument.
        /// </summary>
        private NGSecurityPrincipalController<NGAccount> accountController;
        private NGSecurityPrincipalController<NGRealm> realmController;
        private NGPluginPaymentController paymentController;

        private NGSearchObjectsController searchObjectsController;
        private NGShopSearchProductsController searchProductsController;

        private NGOptimizer optimizer;

        /// <summary>
        /// Decides whether LoadSessionPlugins also registers the shop language file.
        /// </summary>
        private bool isShop;

        /// <summary>
        /// Set to true only in PrepareShutDown; nothing in this class sets it back to false.
        /// </summary>
        private bool shuttingDown;

        /// <summary>
        /// Returns if a certain appliction permission is available
        /// </summary>
        /// <param name="id">id of application permission</param>
        /// <returns>
        /// 0 -  not permitted 
        /// 1 - read permission
        /// 2 - write permission
        /// </returns>
        public int GetAppPermission(string id)
        {
            // A master entry wins over any specific entry and yields 1, not the stored level: with
            // {"master":1,"x":2}, asking for "x" returns 1.
            if (GetAppPermissionMaster())
                return 1;

            // An id with no entry counts as not permitted. Dictionary.ContainsKey throws
            // ArgumentNullException for a null id, and a null permissions dictionary passed to
            // SetSessionProperties would fail here as well.
            if (!appPermissions.ContainsKey(id))
                return 0;

            // Returns the stored level as is, with no clamping to the 0 to 2 range.
            return appPermissions[id];
        }

        /// <summary>
        /// Returns if the user is supervisor
        /// </summary>
        /// <returns>true if user is supervisor</returns>
        public bool GetAppPermissionMaster()
        {
            // A master entry only counts when its value is above zero, so {"master":0} is not
            // master and GetAppPermission then falls through to the specific id.
            return appPermissions.ContainsKey("master") && appPermissions["master"] > 0;
        }

        /// <summary>
        /// Signature shared by every handler subscribed to QueueSaveAllHandle: a success callback
        /// plus the queue error delegate.
        /// </summary>
        public delegate void QueueSaveDelegate(Action success, NGQueuedTask.ErrorDelegate error);
        /// <summary>
        /// Handle to react on a queue saving in every controller
        /// </summary>
        public event QueueSaveDelegate QueueSaveAllHandle;

        /// <summary>
        /// Queues a save of database in every controller
        /// </summary>
        /// <param name="success">success handle, called on success of queue execution</param>
        /// <param name="error">error handle, called on error of queue execution</param>
        public void QueueSaveAll(Action success, NGQueuedTask.ErrorDelegate error)
        {
            // When at least one handler is subscribed, all of them are invoked with the same
            // success and error callbacks, and reporting back is left to the handlers.
            if (QueueSaveAllHandle != null)
            {
                QueueSaveAllHandle(success, error);
                return;
            }
            // With no handler subscribed there is nothing to save, so success runs at once and
            // synchronously and error is never called; success must not be null here because it is
            // invoked directly.
            success();
        }

        /// <summary>
        /// UID of user
        /// </summary>
        public string UserUID { get { return userUID; } }
        /// <summary>
        /// UID of main group
        /// </summary>
        public string MainGroupUID { get { return mainGroupUID; } }

        /// <summary>
        /// Expire date time
        /// </summary>
        public DateTime Expires { get { return expires; } }

        /// <summary>
        /// REST URL
        /// </summary>
        public string RestURL { get { return NG.CombinePathsUnix(serverURL, "rest", "/"); } }
        /// <summary>
        /// Store URL
        /// </summary>
        public string StoreURL { get { return NG.CombinePathsUnix(serverURL, "store", "/"); } }
        /// <summary>
        /// Server URL
        /// </summary>
        public string ServerURL { get { return serverURL; } }

        /// <summary>
        /// UID of session
        /// </summary>
        public string SessionUID { get { return sessionUID; } }

        /// <summary>
        /// Returns true if the session is a session of shop
        /// </summary>
        public bool IsShop { get { return isShop; } }

        /// <summary>
        /// Property GroupController
        /// </summary>
        public NGGroupController GroupController { get { return groupController; } }
        /// <summary>
        /// Property UserController
        /// </summary>
        public NGUserController UserController { get { return userController; } }
        /// <summary>
        /// Property TrashController
        /// </summary>
        public NGTrashController TrashController { get { return trashController; } }
        /// <summary>
        /// Property FolderController
        /// </summary>
        public NGFolderController FolderController { get { return folderController; } }
        /// <summary>
        /// Property PageController
        /// </summary>
        public NGPluginPageController PageController { get { return pageController; } }
        /// <summary>
        /// Property ParagraphController
        /// </summary>
        public NGPluginParagraphController ParagraphController { get { return paragraphController; } }
        /// <summary>
        /// Property DownloadController
        /// </summary>
        public NGFileController<NGDownload> DownloadController { get { return downloadController; } }
        /// <summary>
        /// Property SearchObjectsController
        /// </summary>
        public NGSearchObjectsController SearchObjectsController { get { return searchObjectsController; } }
        /// <summary>
        /// Property SearchProductsController
        /// </summary>
        public NGShopSearchProductsController SearchProductsController { get { return searchProductsController; } }
        /// <summary>
        /// Property PictureController
        /// </summary>
        public NGPictureController PictureController { get { return pictureController; } }
        /// <summary>
        /// Property ProductController
        /// </summary>
        public NGProductController ProductController { get { return productController; } }
        /// <summary>
        /// Property ParagraphStreamController
        /// </summary>
        public NGParagraphStreamController ParagraphStreamController { get { return paragraphStreamController; } }
        /// <summary>
        /// Property SettingsPaletteController
        /// </summary>
        public NGSettingsController<NGSettingsPalette> SettingsPaletteController { get { return settingsPaletteController; } }
        /// <summary>
        /// Property SettingsTabsController
        /// </summary>
        public NGSettingsController<NGSettingsTabs> SettingsTabsController { get { return settingsTabsController; } }
        /// <summary>
        /// Property SettingsFAQController
        /// </summary>
        public NGSettingsController<NGSettingsFAQ> SettingsFAQController { get { return settingsFAQController; } }
        /// <summary>
        /// Property SettingsAccordionController
        /// </summary>
        public NGSettingsController<NGSettingsAccordion> SettingsAccordionController { get { return settingsAccordionController; } }
        /// <summary>
        /// Property SettingsColumnsController
        /// </summary>
        public NGSettingsController<NGSettingsColumns> SettingsColumnsController { get { return settingsColumnsController; } }
        /// <summary>
        /// Property SettingsBorderController
        /// </summary>
        public NGSettingsController<NGSettingsBorder> SettingsBorderController { get { return settingsBorderController; } }
        /// <summary>
        /// Property SettingsSiteController
        /// </summary>
        public NGSettingsController<NGSettingsSite> SettingsSiteController { get { return settingsSiteController; } }
        /// <summary>
        /// Property SettingsStandardPagesController
        /// </summary>
        public NGSettingsController<NGSettingsStandardPages> SettingsStandardPagesController { get { return settingsStandardPagesController; } }
        /// <summary>
        /// Property SettingsStandardTopicsController
        /// </summary>
        public NGSettingsController<NGSettingsStandardTopics> SettingsStandardTopicsController { get { return settingsStandardTopicsController; } }
        /// <summary>
        /// Property SettingsTypographyController
        /// </summary>
        public NGSettingsController<NGPluginTypographySettings> SettingsTypographyController { get { return settingsTypographyController; } }
        /// <summary>
        /// Property SettingsNotificationsController
        /// </summary>
        public NGSettingsController<NGSettingsNotifications> SettingsNotificationsController { get { return settingsNotificationsController; } }
        /// <summary>
        /// Property SettingsShopController
        /// </summary>
        public NGSettingsController<NGSettingsShop> SettingsShopController { get { return settingsShopController; } }
        /// <summary>
        /// Property SettingsShopMailController
        /// </summary>
        public NGSettingsController<NGSettingsShopMail> SettingsShopMailController { get { return settingsShopMailController; } }
        /// <summary>
        /// Property SettingsShopMailTemplatesController
        /// </summary>
        public NGSettingsController<NGSettingsShopMailTemplates> SettingsShopMailTemplatesController { get { return settingsShopMailTemplatesController; } }
        /// <summary>
        /// Property Optimizer
        /// </summary>
        public NGOptimizer Optimizer { get { return optimizer; } }
        /// <summary>
        /// Property LanguageRessourceController
        /// </summary>
        public NGLanguageResourceController LanguageRessourceController { get { return languageRessourceController; } }
        /// <summary>
        /// Property StyleControllerAccordion
        /// </summary>
        public NGStyleController StyleControllerAccordion { get { return styleControllerAccordion; } }
        /// <summary>
        /// Property StyleControllerFXBorder
        /// </summary>
        public NGStyleController StyleControllerFXBorder { get { return styleControllerFXBorder; } }
        /// <summary>
        /// Property StyleControllerIcon
        /// </summary>
        public NGStyleController StyleControllerIcon { get { return styleControllerIcon; } }
        /// <summary>
        /// Property NavigationController
        /// </summary>
        public NGPluginNavigationController NavigationController { get { return navigationController; } }
        /// <summary>
        /// Property EyecatcherController
        /// </summary>
        public NGPluginEyecatcherController EyecatcherController { get { return eyecatcherController; } }
        /// <summary>
        /// Property PaymentController
        /// </summary>
        public NGPluginPaymentController PaymentController { get { return paymentController; } }
        /// <summary>
        /// Property LayoutController
        /// </summary>
        public NGPluginLayoutController LayoutController { get { return layoutController; } }
        /// <summary>
        /// Property TeaserController
        /// </summary>
        public NGPluginTeaserController TeaserController { get { return teaserController; } }
        /// <summary>
        /// Property ShopTeaserController
        /// </summary>
        public NGPluginShopTeaserController ShopTeaserController { get { return shopTeaserController; } }
        /// <summary>
        /// Property LayoutStyleController
        /// </summary>
        public NGLayoutStyleController LayoutStyleController { get { return layoutStyleController; } }
        /// <summary>
        /// Property LayoutConfigController
        /// </summary>
        public NGPluginLayoutConfigController LayoutConfigController { get { return layoutConfigController; } }
        /// <summary>
        /// Property GenericSettingsController
        /// </summary>
        public NGPluginGenericSettingsController GenericSettingsController { get { return genericSettingsController; } }
        /// <summary>
        /// Property AccountController
        /// </summary>
        public NGSecurityPrincipalController<NGAccount> AccountController { get { return accountController; } }
        /// <summary>
        /// Property RealmController
        /// </summary>
        public NGSecurityPrincipalController<NGRealm> RealmController { get { return realmController; } }
        /// <summary>
        /// Property ProjectCacheFolder
        /// </summary>
        public string ProjectCacheFolder { get { return projectCacheFolder; } }
        /// <summary>
        /// Property ApplicationFolder
        /// </summary>
        public string ApplicationFolder { get { return applicationFolder; } }
        /// <summary>
        /// Property PluginFolder
        /// </summary>
        public string PluginFolder { get { return pluginFolder; } }

        /// <summary>
        /// Property ShuttingDown
        /// </summary>
        public bool ShuttingDown
        {
            // Reads the flag that PrepareShutDown raises before it stops the queues.
            get { return shuttingDown; }
        }

        /// <summary>
        /// Debug host IP address
        /// </summary>
        public string DebugHost { get; set; }
        /// <summary>
        /// Debug host port
        /// </summary>
        public string DebugPort { get; set; }
        /// <summary>
        /// Debug port state
        /// </summary>
        public bool DebugActive { get; set; }

        /// <summary>
        /// Primary queue
        /// </summary>
        public NGQueue PrimaryQueue { get { return primaryQueue; } }
        /// <summary>
        /// Secondary queue
        /// </summary>
        public NGQueue SecondaryQueue { get { return secondaryQueue; } }
        /// <summary>
        /// Tertiary queue
        /// </summary>
        public NGQueue TertiaryQueue { get { return tertiaryQueue; } }
        /// <summary>
        /// List of locked objects
        /// </summary>
        public List<NGObjectNamed> LockedObjects { get; private set; }

        /// <summary>
        /// These three customer values read "" until SetSessionProperties has run.
        /// </summary>
        public string CustomerName { get { return customerName; } }
        public string CustomerEmail { get { return customerEmail; } }
        public string CustomerId { get { return customerId; } }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serverURL">URL of server</param>
        /// <param name="fullSession">false to create a light session object. Then it will be not possible to use any controller.</param>
        protected internal NGSession(string serverURL, bool fullSession)
        {
            // The URL is stored first, so it is already set when CreateControllers hands this
            // session to each controller.
            this.serverURL = serverURL;

            // With fullSession false no queue or controller is created, every controller property
            // returns null, and SetSessionProperties later skips plugin loading.
            if (fullSession)
                CreateControllers();

            // Debug settings get defaults in both light and full sessions; debugging starts
            // switched off, and all three values stay publicly writable.
            DebugHost = "127.0.0.1";
            DebugPort = "10137";
            DebugActive = false;

            shuttingDown = false;

            // The locked-object list is created for every session, so IsLocked always has a list
            // to scan; its setter is private, so outside code can change the contents but cannot
            // replace the list.
            LockedObjects = new List<NGObjectNamed>();
        }

        /// <summary>
        /// Queues are created before any controller receives this session, so they already exist
        /// whenever a controller could reach them through the session properties.
        /// </summary>
        private void CreateControllers()
            {
                primaryQueue = new NGQueue(1);
                secondaryQueue = new NGQueue(1);
                tertiaryQueue = new NGQueue(1);

                // Every controller is constructed with this session as its first argument.
                trashController = new NGTrashController(this);
                groupController = new NGGroupController(this);
                userController = new NGUserController(this);
                folderController = new NGFolderController(this);
                downloadController = new NGFileController<NGDownload>(this);
                pictureController = new NGPictureController(this);
                pageController = new NGPluginPageController(this);
                paragraphController = new NGPluginParagraphController(this);
                paragraphStreamController = new NGParagraphStreamController(this);
                settingsPaletteController = new NGSettingsController<NGSettingsPalette>(this);
                settingsTabsController = new NGSettingsController<NGSettingsTabs>(this);
                settingsFAQController = new NGSettingsController<NGSettingsFAQ>(this);
                settingsAccordionController = new NGSettingsController<NGSettingsAccordion>(this);
                settingsColumnsController = new NGSettingsController<NGSettingsColumns>(this);
                settingsBorderController = new NGSettingsController<NGSettingsBorder>(this);
                settingsSiteController = new NGSettingsController<NGSettingsSite>(this);
                settingsStandardPagesController = new NGSettingsController<NGSettingsStandardPages>(this);
                settingsStandardTopicsController = new NGSettingsController<NGSettingsStandardTopics>(this);
                settingsTypographyController = new NGSettingsController<NGPluginTypographySettings>(this);
                settingsNotificationsController = new NGSettingsController<NGSettingsNotifications>(this);
                settingsShopController = new NGSettingsController<NGSettingsShop>(this);
                settingsShopMailController = new NGSettingsController<NGSettingsShopMail>(this);
                settingsShopMailTemplatesController = new NGSettingsController<NGSettingsShopMailTemplates>(this);
                languageRessourceController = new NGLanguageResourceController(this);
                // The three style controllers are told apart only by these relative paths under
                // the plugin classes tree.
                styleControllerAccordion = new NGStyleController(this, "classes/plugins/ngplugincontainer/ngplugincontaineraccordion/styles/");
                styleControllerFXBorder = new NGStyleController(this, "classes/plugins/ngpluginborder/ngpluginborderfx/styles/");
                styleControllerIcon = new NGStyleController(this, "classes/plugins/ngpluginicon/styles/");
                navigationController = new NGPluginNavigationController(this);
                eyecatcherController = new NGPluginEyecatcherController(this);
                paymentController = new NGPluginPaymentController(this);
                layoutController = new NGPluginLayoutController(this);
                teaserController = new NGPluginTeaserController(this);
                shopTeaserController = new NGPluginShopTeaserController(this);
                // The layout style controller also takes a relative styles path, in the same
                // manner as the three style controllers above.
                layoutStyleController = new NGLayoutStyleController(this, "classes/plugins/ngpluginlayout/styles/");
                layoutConfigController = new NGPluginLayoutConfigController(this);
                genericSettingsController = new NGPluginGenericSettingsController(this);
                // Account and realm controllers are built with the same identifier string; only
                // their generic type differs.
                accountController = new NGSecurityPrincipalController<NGAccount>(this, "w0000000000000000000000000000003");
                realmController = new NGSecurityPrincipalController<NGRealm>(this, "w0000000000000000000000000000003");
                productController = new NGProductController(this);

                // The two search controllers take only the session, like most of the controllers
                // above.
                searchObjectsController = new NGSearchObjectsController(this);
                searchProductsController = new NGShopSearchProductsController(this);

                // The optimizer is created last, after every controller and queue exists.
                optimizer = new NGOptimizer(this);
            }

        /// <summary>
        /// Expected to run after the constructor, once the login data is known; calling it again
        /// overwrites every value and, for a full session, repeats the plugin and language loading.
        /// </summary>
        protected internal void SetSessionProperties(
            string sessionUID, string userUID, string mainGroupUID, DateTime expires, 
            Dictionary<string, int> appPermissions, string applicationFolder, 
            string projectCacheFolder, string pluginFolder, 
            string customerName, string customerEmail, string customerId,
            bool isShop)
        {
            this.sessionUID = sessionUID;
            this.userUID = userUID;
            this.expires = expires;
            this.mainGroupUID = mainGroupUID;
            this.applicationFolder = applicationFolder;
            this.projectCacheFolder = projectCacheFolder;
            this.pluginFolder = pluginFolder;
            // The session keeps the dictionary it is given rather than its own copy, so later
            // changes the caller makes to it show up in GetAppPermission.
            this.appPermissions = appPermissions;
            this.customerEmail = customerEmail;
            this.customerName = customerName;
            this.customerId = customerId;
            // isShop is assigned before LoadSessionPlugins runs, because that method reads it to
            // decide about the shop language file.
            this.isShop = isShop;

            // A light session (LoginAsSystem) has no queues and no controllers; it must not reach
            // LoadSessionPlugins, whose controller types need WPF, which the backup may not have.
            if (primaryQueue != null)
                LoadSessionPlugins(pluginFolder);
        }

        /// <summary>
        /// Hands the same plugin folder to each plugin-bearing controller in a fixed order. Each
        /// call is guarded by a null check, so a controller that is missing is skipped instead of
        /// throwing.
        /// </summary>
        private void LoadSessionPlugins(string pluginFolder)
        {
            if (pageController != null)
            {
                pageController.LoadPlugins(pluginFolder);
            }
            if (paragraphController != null)
            {
                paragraphController.LoadPlugins(pluginFolder);
            }
            if (navigationController != null)
            {
                navigationController.LoadPlugins(pluginFolder);
            }
            if (eyecatcherController != null)
            {
                eyecatcherController.LoadPlugins(pluginFolder);
            }

            if (paymentController != null)
            {
                paymentController.LoadPlugins(pluginFolder);
            }

            if (layoutController != null)
            {
                layoutController.LoadPlugins(pluginFolder);
            }

            if (teaserController != null)
            {
                teaserController.LoadPlugins(pluginFolder);
            }

            if (layoutConfigController != null)
            {
                layoutConfigController.LoadPlugins(pluginFolder);
            }

            // The main language file is registered on every full session, after the layout config
            // plugins and before the shop teaser plugins.
            LoadMainLanguageResources();

            // The shop language file is added only for shop sessions and always after the main
            // file.
            if(isShop)
                LoadShopLanguageResources();

            // Shop teaser plugins load after the language resources and regardless of isShop.
            if (shopTeaserController != null)
            {
                shopTeaserController.LoadPlugins(pluginFolder);
            }
        }

        /// <summary>
        /// Registers a path relative to the server; resolving and loading it is left to the
        /// language resource controller.
        /// </summary>
        private void LoadMainLanguageResources()
        {
            if(languageRessourceController != null)
            {
                languageRessourceController.AddURL(@"xml/langmain.xml");
            }
        }

        /// <summary>
        /// Same as the main resources but with the shop plugin's language file; reached only when
        /// isShop is true.
        /// </summary>
        private void LoadShopLanguageResources()
        {
            if (languageRessourceController != null)
            {
                languageRessourceController.AddURL("classes/plugins/ngpluginshop/language/langshop.xml");
            }
        }

        /// <summary>
        /// Clears only the session and user UIDs; queues, controllers, permissions and the
        /// ShuttingDown flag remain as they were.
        /// </summary>
        internal void ShutDown()
        {
            sessionUID = "";
            userUID = "";
        }

        internal void PrepareShutDown()
        {
            // The flag is set before listeners are notified, so a handler reads true.
            shuttingDown = true;
            // Listeners are told about the shutdown before the queues are stopped, so they still
            // see running queues when the event fires.
            OnPropertyChanged("ShuttingDown");
            // Stopping the queues comes last, after the flag and the notification.
            StopQueues();
        }

        /// <summary>
        /// Public, so queues can be stopped without raising ShuttingDown; on a light session all
        /// three queues are null and nothing happens.
        /// </summary>
        public void StopQueues()
        {
            if (primaryQueue != null)
            {
                primaryQueue.ShutDown();
            }
            if (secondaryQueue != null)
            {
                secondaryQueue.ShutDown();
            }
            if (tertiaryQueue != null)
            {
                tertiaryQueue.ShutDown();
            }
        }

        /// <summary>
        /// Raised by this class only for "ShuttingDown", from PrepareShutDown.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given name when anyone is subscribed and does nothing
        /// otherwise.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Queues loading of paragraph, paragraph stream, page and folder
        /// </summary>
        /// <param name="uid">UID</param>
        /// <param name="success">success handle, called on success of queue execution</param>
        /// <param name="error">error handle, called on error of queue execution</param>
        public void QueueLoadParagraphAndAncestors(string uid, Action<QueueLoadParagraphAndAncestorsResult> success, NGQueuedTask.ErrorDelegate error)
        {
            // Queue loading of paragraph and all of its ancestors.
            this.paragraphController.QueueLoadAncestorsAndItem(uid,
                delegate (NGItemListController<NGPluginParagraph>.LoadAncestorsAndItemResult resultParagraph)
                {
                    // Now, we know which page UID and paragraph stream UID that the paragraph is associated
                    // with and what its ancestor folder or topic is. Let's load the ancestors and actual items
                    // of these now.
                    string pageUID = resultParagraph.GetLastPageUID();
                    // The page, paragraph stream and folder UIDs all come from the paragraph's
                    // ancestor result, so the paragraph load must finish before the other loads
                    // can be queued. Each following load starts inside the previous success
                    // callback, making the order paragraph, then paragraph stream, then page, and
                    // the same error delegate is handed to all three. This needs a full session,
                    // because paragraphController is null in a light one.
                    string paraStreamUID = resultParagraph.GetLastParagraphStreamUID();
                    // The folder UID is not queued for loading; it is only looked up at the end
                    // through FolderController.GetFolder.
                    string folderUID = resultParagraph.GetLastFolderOrTopicUID();

                    // Queue loading of paragraph stream and all of its ancestors.
                    this.paragraphStreamController.QueueLoadAncestorsAndItem(paraStreamUID,
                        delegate (NGItemListController<NGParagraphStream>.LoadAncestorsAndItemResult resultPargraphStream)
                        {
                            // Queue loading of page and all of its ancestors.
                            this.PageController.QueueLoadAncestorsAndItem(pageUID,
                                delegate (NGItemListController<NGPluginPage>.LoadAncestorsAndItemResult resultPage)
                                {
                                    // No more queue'ing. Finally we call the success callback with what we have been
                                    // loading.
                                    if (success != null)
                                    {
                                        // With a null success callback the chain still runs all
                                        // three loads, but the results are dropped; by this point
                                        // the UIDs captured from the first result have been used
                                        // in turn by each stage.
                                        success(new QueueLoadParagraphAndAncestorsResult(
                                            resultParagraph.Item,
                                            resultPargraphStream.Item,
                                            resultPage.Item,
                                            this.FolderController.GetFolder(folderUID)));
                                    }
                                },
                                error);
                        },
                        error);
                },
                error);
        }

        /// <summary>
        /// Linear scan over LockedObjects; an empty list returns false without touching the
        /// argument, while a non-empty list needs a non-null lockedObject.
        /// </summary>
        public bool IsLocked(NGObjectNamed lockedObject)
        {
            foreach(NGObjectNamed ngObject in this.LockedObjects)
            {
                // A match needs both the object UID and the revision UID, so the same object at
                // another revision does not count as locked.
                if (ngObject.ObjectUID == lockedObject.ObjectUID && ngObject.RevisionUID == lockedObject.RevisionUID)
                    return true;
            }
            // No entry matched on both UIDs, so the object is reported as not locked.
            return false;
        }

        /// <summary>
        /// Result class when paragraph, paragraph stream, page and folder are requested
        /// </summary>
        public class QueueLoadParagraphAndAncestorsResult
        {
            /// <summary>
            /// The four properties can be set only through the internal constructor, so outside
            /// code can read a result but cannot create or change one.
            /// </summary>
            public NGPluginParagraph Paragraph { get; private set; }
            public NGParagraphStream ParagraphStream { get; private set; }
            public NGPluginPage Page { get; private set; }
            public NGFolder Folder { get; private set; }
            /// <summary>
            /// Built only by QueueLoadParagraphAndAncestors, which passes the three loaded items
            /// and the folder found by UID.
            /// </summary>
            internal QueueLoadParagraphAndAncestorsResult(NGPluginParagraph paragraph,
                NGParagraphStream paragraphStream, NGPluginPage page, NGFolder folder)
            {
                // Each value is stored exactly as passed in; the constructor neither checks nor
                // replaces a null item.
                this.Paragraph = paragraph;
                this.ParagraphStream = paragraphStream;
                this.Page = page;
                this.Folder = folder;
            }
        }
    }
}
