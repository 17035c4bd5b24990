/*
 * Provides a modal WPF dialog that edits one page's properties. Window_Loaded adds a tab for each
 * property page the page's plugin declares, then queues a plugin load; when it succeeds,
 * WriteToControls copies originalPage into the controls, enabling them according to the page's
 * Modify and Admin permissions. OK runs Validate, ReadFromControls builds editedPage as a fresh
 * clone holding the control values, and a save is queued only if the dirty checks find a change. A
 * successful save copies editedPage back onto originalPage and closes with DialogResult true. The
 * LoadState setter drives the status chrome, buttons and cursor, and Window_Closing reads the same
 * state to block closing while a load or save is pending.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for WindowEditPage.xaml
    /// </summary>
    public partial class WindowEditPage : Window
    {
        /// <summary>
        /// Backs the Session property; it defaults to null until the constructor assigns the
        /// session passed by the caller.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditPage), new UIPropertyMetadata(null));

        /// <summary>
        /// The caller's page: the source for every control, and the target that editedPage is
        /// copied onto only after a successful save.
        /// </summary>
        private NGPluginPage originalPage;
        /// <summary>
        /// Zero-based position of the plugin property page tab to select on open; the overloads
        /// without an index pass -1, which matches no tab.
        /// </summary>
        private int propertyPageIndex;

        /// <summary>Session object.</summary>
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// Rebuilt as a new clone of originalPage on every ReadFromControls call; this is the
        /// object handed to QueueSave.
        /// </summary>
        private NGPluginPage editedPage;
        /// <summary>
        /// One control per plugin property page, in tab order; filled once by CreateProperyPageTabs
        /// and walked for write, read and validation.
        /// </summary>
        private List<NGPluginPagePropertyPageControl> propertyPageControls = new List<NGPluginPagePropertyPageControl>();
        /// <summary>
        /// Last state set through LoadState; Window_Closing reads this field because the property
        /// has no getter.
        /// </summary>
        private NGObject.LoadStates loadState;

        /// <summary>Property indicating if loading in progress.</summary>
        private NGObject.LoadStates LoadState
        {
            // Write-only: each assignment updates the field and the status chrome, both buttons
            // and the window cursor together.
            set
            {
                loadState = value;

                // Every state other than Saving, Loading and Error is shown as Normal,
                // with the chrome collapsed and both buttons enabled.
                switch(loadState)
                {
                    case NGObject.LoadStates.Saving:
                        loadStateChrome.LoadState = NGObject.LoadStates.Saving;
                        loadStateChrome.Visibility = Visibility.Visible;
                        buttonOK.IsEnabled = false;
                        buttonCancel.IsEnabled = false;
                        // The wait cursor is set on the window; assigning null in the other
                        // branches drops it so the inherited cursor shows again.
                        Cursor = Cursors.Wait;
                        break;
                    case NGObject.LoadStates.Loading:
                        loadStateChrome.LoadState = NGObject.LoadStates.Loading;
                        loadStateChrome.Visibility = Visibility.Visible;
                        buttonOK.IsEnabled = false;
                        buttonCancel.IsEnabled = false;
                        Cursor = Cursors.Wait;
                        break;
                    // After a failed plugin load, Cancel stays enabled so the dialog can still be
                    // left, while OK stays disabled because the controls were never filled.
                    case NGObject.LoadStates.Error:
                        loadStateChrome.LoadState = NGObject.LoadStates.Error;
                        loadStateChrome.Visibility = Visibility.Visible;
                        buttonOK.IsEnabled = false;
                        buttonCancel.IsEnabled = true;
                        Cursor = null;
                        break;
                    default:
                        loadStateChrome.LoadState = NGObject.LoadStates.Normal;
                        loadStateChrome.Visibility = Visibility.Collapsed;
                        buttonOK.IsEnabled = true;
                        buttonCancel.IsEnabled = true;
                        Cursor = null;
                        break;
                }
            }
        }

        /// <summary>Constructor.</summary>
        public WindowEditPage(NGSession session, NGPluginPage page, int propertyPageIndex)
        {
            // Only references are kept here; the controls are filled later, after the plugin load
            // that Window_Loaded starts.
            this.originalPage = page;
            this.propertyPageIndex = propertyPageIndex;
            this.Session = session;
            InitializeComponent();
            // The four choices for a hidden page. Their Ids are the keys that WriteToControls,
            // ReadFromControls, Validate and ComboBoxOnHidden_SelectionChanged use through
            // SelectedValue, and each text and icon is looked up by its Id in the window's
            // resources.
            comboBoxOnHidden.ItemsSource = new List<OnHiddenAction>()
            { 
                new OnHiddenAction()
                { 
                    // 200 corresponds to an empty OnHidden string, 404 to "NotFound", 403 to
                    // "Forbidden" and 302 to the UID of a page chosen in pageSelectorOnHidden.
                    Id = 200,
                    Description = (string)Resources["Description200"],
                    Icon = (DrawingBrush)Resources["Icon200"] 
                }, 
                new OnHiddenAction()
                { 
                    Id = 404, 
                    Description = (string)Resources["Description404"], 
                    Icon = (DrawingBrush)Resources["Icon404"] 
                },
                new OnHiddenAction()
                { 
                    Id = 403, 
                    Description = (string)Resources["Description403"], 
                    Icon = (DrawingBrush)Resources["Icon403"] 
                }, 
                new OnHiddenAction() 
                { 
                    Id = 302, 
                    Description = (string)Resources["Description302"],
                    Icon = (DrawingBrush)Resources["Icon302"] 
                } 
            };
        }

        /// <summary>
        /// Item type for comboBoxOnHidden: Id is the value the code sets and reads, and Description
        /// and Icon are for display.
        /// </summary>
        public class OnHiddenAction
        {
            public DrawingBrush Icon { get; set; }
            public int Id { get; set; }
            public string Description { get; set; }
        }

        /// <summary>Write page properties to controls.</summary>
        private void WriteToControls()
        {
            // The Grants tab is collapsed when neither app permission is above zero; the grants
            // editor is still filled below.
            if (Session.GetAppPermission("maxusers") <= 0 && Session.GetAppPermission("unlimitedusers") <= 0)
            {
                tabItemGrants.Visibility = Visibility.Collapsed;
            }
            // The editor is loaded even without Admin permission, but the tab is disabled below,
            // and ReadFromControls reads grants back only with Admin.
            editorGrants.Grants = originalPage.Grants;
            editorGrants.Owner = originalPage.Owner;
            editorGrants.OwnerGroup = originalPage.OwnerGroup;
            tabItemGrants.IsEnabled = originalPage.Permissions[NGObject.GrantAction.Admin];

            textBoxName.Text = originalPage.Name;
            textBoxName.IsEnabled = originalPage.Permissions[NGObject.GrantAction.Modify];

            textBoxCaption.Text = originalPage.Caption;
            textBoxCaption.IsEnabled = originalPage.Permissions[NGObject.GrantAction.Modify];

            checkBoxHideCaption.IsChecked = originalPage.HideCaption;
            checkBoxHideCaption.IsEnabled = originalPage.Permissions[NGObject.GrantAction.Modify];

            htmlEditorSummary.HTML = originalPage.Summary;
            htmlEditorSummary.IsEnabled = originalPage.Permissions[NGObject.GrantAction.Modify];

            htmlEditorLinkPreview.HTML = originalPage.LinkPreview;
            htmlEditorLinkPreview.IsEnabled = originalPage.Permissions[NGObject.GrantAction.Modify];

            pictureSelector.PictureUID = originalPage.Picture;
            pictureSelector.IsEnabled = originalPage.Permissions[NGObject.GrantAction.Modify];

            // DateTime.MinValue means no limit. The box is left unticked and the picker is preset
            // to today's date, so ticking the box starts from today.
            if (originalPage.VisibleFrom == DateTime.MinValue)
            {
                checkBoxVisibleFrom.IsChecked = false;
                dateTimeVisibleFrom.Value = DateTime.Now.Date;
            }
            else
            {
                checkBoxVisibleFrom.IsChecked = true;
                dateTimeVisibleFrom.Value = originalPage.VisibleFrom;
            }
            if (originalPage.VisibleTo == DateTime.MinValue)
            {
                checkBoxVisibleTo.IsChecked = false;
                dateTimeVisibleTo.Value = DateTime.Now.Date;
            }
            else
            {
                checkBoxVisibleTo.IsChecked = true;
                dateTimeVisibleTo.Value = originalPage.VisibleTo;
            }
            // Without Modify permission, both limits are locked whatever their ticked state.
            if (!originalPage.Permissions[NGObject.GrantAction.Modify])
            {
                checkBoxVisibleFrom.IsEnabled = false;
                checkBoxVisibleTo.IsEnabled = false;
                dateTimeVisibleFrom.IsEnabled = false;
                dateTimeVisibleTo.IsEnabled = false;
            }

            // Maps the stored OnHidden string to a combo Id. The empty string gives 200,
            // "NotFound" gives 404, "Forbidden" gives 403, and any other string is taken as a page
            // UID. For example, OnHidden "abc" selects 302 and preselects page "abc". In the first
            // three cases, the page selector gets a fixed UID.
            if (originalPage.OnHidden == "")
            {
                comboBoxOnHidden.SelectedValue = 200;
                pageSelectorOnHidden.SelectedUID = "w0000000000000000000000000000014";
            }
            else if (originalPage.OnHidden == "NotFound")
            {
                comboBoxOnHidden.SelectedValue = 404;
                pageSelectorOnHidden.SelectedUID = "w0000000000000000000000000000014";
            }
            else if (originalPage.OnHidden == "Forbidden")
            {
                comboBoxOnHidden.SelectedValue = 403;
                pageSelectorOnHidden.SelectedUID = "w0000000000000000000000000000014";
            }
            else
            {
                comboBoxOnHidden.SelectedValue = 302;
                pageSelectorOnHidden.SelectedUID = pageSelectorOnHidden.SelectedUID = originalPage.OnHidden;
            }

            // A ticked box enables its picker only with Modify permission.
            dateTimeVisibleFrom.IsEnabled = (bool)checkBoxVisibleFrom.IsChecked && originalPage.Permissions[NGObject.GrantAction.Modify];
            dateTimeVisibleTo.IsEnabled = (bool)checkBoxVisibleTo.IsChecked && originalPage.Permissions[NGObject.GrantAction.Modify];

            checkBoxHide.IsChecked = originalPage.Hide;
            checkBoxHide.IsEnabled = originalPage.Permissions[NGObject.GrantAction.Modify];

            checkBoxFTS.IsChecked = originalPage.FTS;
            checkBoxFTS.IsEnabled = originalPage.Permissions[NGObject.GrantAction.Modify];

            // A DateTime.MinValue change or creation date leaves its text block as set in the
            // XAML.
            if (originalPage.ChangeDate != DateTime.MinValue)
            {
                textBlockChangeDate.Text = originalPage.ChangeDate.ToLongDateString() + " " + originalPage.ChangeDate.ToLongTimeString();
            }
            if (originalPage.CreationDate != DateTime.MinValue)
            {
                textBlockCreationDate.Text = originalPage.CreationDate.ToLongDateString() + " " + originalPage.CreationDate.ToLongTimeString();
            }
            // The sitemap settings are copied into one editor and read back from it in
            // ReadFromControls.
            editorSitemap.Include = originalPage.SitemapInclude;
            editorSitemap.ChangeFreq = originalPage.SitemapChangeFreq;
            editorSitemap.Priority = originalPage.SitemapPriority;

            textBoxForwardUrl.Text = originalPage.Forward;

            //Write title element
            textBoxTitle.Text = originalPage.Title;
            textBoxTitle.IsEnabled = originalPage.Permissions[NGObject.GrantAction.Modify];

            //Hide revision name field if page is not edited in a versioning application.
            if (originalPage.RevisionUID == "")
            {
                labelRevisionName.Visibility = Visibility.Collapsed;
                textBoxRevisionName.Visibility = Visibility.Collapsed;
            }
            else
            {
                labelRevisionName.Visibility = Visibility.Visible;
                textBoxRevisionName.Visibility = Visibility.Visible;
                textBoxRevisionName.Text = originalPage.RevisionName;
            }

            // The editors receive the page's dictionaries; ReadFromControls later writes them into
            // editedPage's own dictionaries on the clone.
            editorMetaTags.ReadFromDictionary(originalPage.MetaTags);
            editorHTMLCode.ReadFromDictionary(originalPage.HTMLCode);
            // SSl and Http select their own radio button; any other mode selects Keep.
            switch (originalPage.SSLMode)
            {
                case NGPluginPage.SSLModes.SSl:
                    radioButtonSSLSSL.IsChecked = true;
                    break;
                case NGPluginPage.SSLModes.Http:
                    radioButtonSSLHttp.IsChecked = true;
                    break;
                default:
                    radioButtonSSLKeep.IsChecked = true;
                    break;
            }

            //Write to property page controls
            WriteToPropertyPageControls();
        }

        /// <summary>Write attributes to property page controls.</summary>
        private void WriteToPropertyPageControls()
        {
            // Each plugin control is filled from originalPage in tab order. This needs
            // CreateProperyPageTabs to have run, which Window_Loaded does before it starts the
            // plugin load.
            foreach (NGPluginPagePropertyPageControl ctrl in propertyPageControls)
            {
                ctrl.WriteToControls(originalPage);
            }
        }

        /// <summary>Create tabs for property pages.</summary>
        private void CreateProperyPageTabs()
        {
            // Counts plugin tabs so that the one at propertyPageIndex is selected; with -1, no
            // plugin tab is selected and the XAML default stays.
            int index = 0;
            //Factory can be null if the plugin failed to load.
            if (originalPage.Factory != null)
            {
                // The new tabs follow the tabs declared in XAML. Each control is the content of
                // its TabItem, so ValidatePropertyPages can reach that tab through ctrl.Parent.
                foreach (NGPluginPagePropertyPage propertyPage in originalPage.Factory.PropertyPages)
                {
                    TabItem tabItem = new TabItem();
                    tabItem.Header = propertyPage.Caption;
                    NGPluginPagePropertyPageControl propertyPageControl = propertyPage.CreateControl();
                    tabItem.Content = propertyPageControl;
                    tabControlPage.Items.Add(tabItem);
                    propertyPageControls.Add(propertyPageControl);
                    if (index == propertyPageIndex)
                    {
                        tabControlPage.SelectedItem = tabItem;
                    }
                    ++index;
                }
            }
        }

        /// <summary>Accept dialog box.</summary>
        private void Accept()
        {
            //Validate before closing dialog.
            if (Validate())
            {
                //Read back data to editedPage.
                ReadFromControls();
                // Compares editedPage with originalPage on grants, ownership and properties; a
                // save is queued only if at least one differs.
                if (IsDirty())
                {
                    ReadFromControls();
                    // Saving disables OK and Cancel, and Window_Closing refuses to close,
                    // until OnSaveSuccess or OnSaveError changes the state.
                    LoadState = NGObject.LoadStates.Saving;

                    // The three flags tell the controller which parts changed. The callbacks run
                    // when the save finishes, and until then the Saving state keeps the window
                    // open.
                    Session.PageController.QueueSave(editedPage, PropertiesDirty(), GrantsDirty(), OwnerDirty(), OnSaveSuccess, OnSaveError);
                }
                else
                {
                    // Nothing changed, so the dialog closes as not saved and the page is left
                    // untouched.
                    DialogResult = false;
                }
            }
        }

        /// <summary>Called when an error occurs during save or create operation.</summary>
        void OnSaveError(Exception ex)
        {
            // Normal enables OK again, so the corrected page can be saved; the failure is shown
            // below.
            LoadState = NGObject.LoadStates.Normal;

            // A server "value exists" error is reported as a duplicate name: the Common tab is
            // shown, the message includes the attempted name, and the name text is selected for
            // retyping. Any other error goes to the shared handler with this window.
            if (ex is NGRestException && ((NGRestException)ex).Code == NG.RestExceptionValueExists)
            {
                tabItemCommon.IsSelected = true;
                MessageBox.Show(string.Format((string)FindResource("ErrorDuplicateName"), editedPage.Name), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                textBoxName.Focus();
                textBoxName.SelectAll();
            }
            else
            {
                NGUI.HandleException(ex, this);
            }
        }

        /// <summary>Called when an object has been successfully saved to server.</summary>
        private void OnSaveSuccess(NGObjectChange objectChange)
        {
            // Normal must be set before DialogResult, because setting DialogResult closes the
            // window and Window_Closing would cancel the close while the state is still Saving.
            LoadState = NGObject.LoadStates.Normal;
            // Copies the saved values onto the caller's page object, so the caller sees them once
            // EditPage returns true.
            editedPage.CloneTo(originalPage);
            DialogResult = true;
        }

        /// <summary>Read back values from controls.</summary>
        private void ReadFromControls()
        {
            // Starting from a fresh clone means values this dialog doesn't edit keep their
            // original values, and any previous editedPage is dropped.
            editedPage = (NGPluginPage)originalPage.Clone();
            editedPage.Name = textBoxName.Text;
            editedPage.Caption = textBoxCaption.Text;
            editedPage.Summary = htmlEditorSummary.HTML;
            editedPage.LinkPreview = htmlEditorLinkPreview.HTML;
            editedPage.Picture = pictureSelector.PictureUID;
            if (originalPage.RevisionUID != "")
            {
                editedPage.RevisionName = textBoxRevisionName.Text;
            }

            // Each plugin control writes its own values into the clone.
            ReadFromPropertyPageControls();

            editorMetaTags.WriteToDictionary(editedPage.MetaTags);
            editorHTMLCode.WriteToDictionary(editedPage.HTMLCode);

            // An unticked limit stores DateTime.MinValue, the same "no limit" value that
            // WriteToControls checks for.
            editedPage.VisibleFrom = (bool)checkBoxVisibleFrom.IsChecked ? dateTimeVisibleFrom.Value : DateTime.MinValue;
            editedPage.VisibleTo = (bool)checkBoxVisibleTo.IsChecked ? dateTimeVisibleTo.Value : DateTime.MinValue;
            editedPage.Hide = (bool)checkBoxHide.IsChecked;
            editedPage.HideCaption = (bool)checkBoxHideCaption.IsChecked;
            editedPage.FTS = (bool)checkBoxFTS.IsChecked;
            editedPage.SitemapInclude = editorSitemap.Include;
            editedPage.SitemapChangeFreq = editorSitemap.ChangeFreq;
            editedPage.SitemapPriority = editorSitemap.Priority;
            editedPage.Forward = textBoxForwardUrl.Text;
            editedPage.Title = textBoxTitle.Text;

            // Without Admin, the clone keeps the original grants and owner, so GrantsDirty and
            // OwnerDirty both stay false.
            if (originalPage.Permissions[NGObject.GrantAction.Admin])
            {
                editedPage.Grants = editorGrants.Grants;
                editedPage.Owner = editorGrants.Owner;
                editedPage.OwnerGroup = editorGrants.OwnerGroup;
            }

            // Mirrors the radio mapping in WriteToControls: SSL, then Http, with Keep as the
            // fallback.
            if ((bool)radioButtonSSLSSL.IsChecked)
            {
                editedPage.SSLMode = NGPluginPage.SSLModes.SSl;
            }
            else if ((bool)radioButtonSSLHttp.IsChecked)
            {
                editedPage.SSLMode = NGPluginPage.SSLModes.Http;
            }
            else
            {
                editedPage.SSLMode = NGPluginPage.SSLModes.Keep;
            }

            // Reverse of the mapping in WriteToControls; for 302, the chosen page UID itself
            // becomes the OnHidden value.
            switch ((int)comboBoxOnHidden.SelectedValue)
            {
                case 200:
                    editedPage.OnHidden = "";
                    break;

                case 404:
                    editedPage.OnHidden = "NotFound";
                    break;

                case 403:
                    editedPage.OnHidden = "Forbidden";
                    break;

                case 302:
                    editedPage.OnHidden = pageSelectorOnHidden.SelectedUID;
                    break;
            }
        }

        /// <summary>Read properties from property page controls.</summary>
        private void ReadFromPropertyPageControls()
        {
            foreach (NGPluginPagePropertyPageControl ctrl in propertyPageControls)
            {
                ctrl.ReadFromControls(editedPage);
            }
        }

        /// <summary>Validate the dialog box.</summary>
        private bool Validate()
        {
            //Clean up text box content.
            textBoxName.NGSafeFilename(true);

            // The normalised URL is written back into the box, so the value saved is the validated
            // one.
            textBoxForwardUrl.Text = NGUI.ValidateURL(textBoxForwardUrl.Text);

            //Validate data.
            if (textBoxName.Text == String.Empty)
            {
                tabItemCommon.IsSelected = true;
                MessageBox.Show((string)FindResource("ErrorNoName"), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                textBoxName.Focus();
                return false;
            }
            // Only checked when both limits are ticked, and the end must be strictly later than
            // the start. For example, equal start and end times fail and focus the start picker.
            if ((bool)checkBoxVisibleFrom.IsChecked && (bool)checkBoxVisibleTo.IsChecked)
            {
                if (dateTimeVisibleTo.Value <= dateTimeVisibleFrom.Value)
                {
                    tabItemVisibility.IsSelected = true;
                    MessageBox.Show((string)FindResource("IllegalTimespan"), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    dateTimeVisibleFrom.Focus();
                    return false;
                }
            }
            // Redirecting to a page (302) requires a chosen target page.
            if ((int)comboBoxOnHidden.SelectedValue == 302 && pageSelectorOnHidden.SelectedUID == "")
            {
                tabItemVisibility.IsSelected = true;
                MessageBox.Show((string)FindResource("ErrorNoLocation"), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            // A page can't redirect to itself. For example, choosing 302 with originalPage's own
            // UID is rejected.
            if ((int)comboBoxOnHidden.SelectedValue == 302 && pageSelectorOnHidden.SelectedUID == originalPage.ObjectUID)
            {
                tabItemVisibility.IsSelected = true;
                MessageBox.Show((string)FindResource("ErrorSamePage"), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }

            //Validate property page controls
            if (!ValidatePropertyPages())
            {
                return false;
            }

            return true;
        }

        /// <summary>Validates property page controls.</summary>
        private bool ValidatePropertyPages()
        {
            // Controls are checked in tab order and checking stops at the first failure. The
            // silent pass finds the failing control; its tab is then selected and validation runs
            // again with alerts, so the message appears over the tab that has the error.
            foreach (NGPluginPagePropertyPageControl ctrl in propertyPageControls)
            {
                //Validate but don't show alerts
                if (!ctrl.Validate(false))
                {
                    //Activate page with error
                    tabControlPage.SelectedItem = ctrl.Parent;
                    ctrl.Validate(true); //Validate and show alert
                    return false;
                }
            }
            return true;
        }

        /// <summary>Returns true if grants has been modified.</summary>
        private bool GrantsDirty()
        {
            // Without Admin permission this is always false, which matches ReadFromControls
            // leaving the grants unchanged.
            return originalPage.Permissions[NGObject.GrantAction.Admin] && !originalPage.CompareGrantsTo(editedPage);
        }

        private bool OwnerDirty()
        {
            // Same Admin gate as GrantsDirty, applied to owner and owner group.
            return originalPage.Permissions[NGObject.GrantAction.Admin] && !originalPage.CompareOwnershipTo(editedPage);
        }

        /// <summary>Returns true if any attribute or content data has been modified.</summary>
        private bool PropertiesDirty()
        {
            // True when the clone differs from the original in any compared attribute or content
            // value.
            return !originalPage.ComparePropertiesTo(editedPage);
        }

        /// <summary>Returns true if any data has been modified.</summary>
        private bool IsDirty()
        {
            // Short-circuits on the first change found; Accept calls the three checks again on
            // their own to build the save flags.
            return GrantsDirty() || OwnerDirty() || PropertiesDirty();
        }

        #region Load plugin

        /// <summary>Load plug-in.</summary>
        private void LoadPlugin(bool force)
        {
            // Loading disables both buttons and blocks closing until OnLoadPluginSuccess or
            // OnLoadPluginError runs.
            LoadState = NGObject.LoadStates.Loading;
            // force is false for the first load from Window_Loaded and true for a retry from the
            // status chrome. Exactly one of the callbacks ends the Loading state.
            Session.PageController.QueueLoadPlugin(originalPage, force, OnLoadPluginSuccess, OnLoadPluginError);
        }

        /// <summary>Called when plug-in has been loaded.</summary>
        private void OnLoadPluginSuccess(NGPluginPage loadedePage)
        {
            // Normal is set first so the buttons are enabled; the controls are then filled from
            // originalPage.
            LoadState = NGObject.LoadStates.Normal;
            WriteToControls();
        }

        /// <summary>Called when loading of plugin failed.</summary>
        private void OnLoadPluginError(Exception ex)
        {
            // Error keeps OK disabled and shows the exception in the chrome;
            // loadStateChrome_RetryClicked then reloads with force set to true.
            LoadState = NGObject.LoadStates.Error;
            loadStateChrome.LoadExpection = ex;
        }

        #endregion

        #region Static methods

        /// <summary>Open page properties dialog box.</summary>
        public static bool EditPage(NGPluginPage page, int propertyPageIndex, NGSession session)
        {
            // Centred on the screen with no owner. ShowDialog returns true only when OnSaveSuccess
            // set DialogResult; cancelling, closing, or OK with no changes all give false.
            WindowEditPage window = new WindowEditPage(session, page, propertyPageIndex);
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            if ((bool)window.ShowDialog() == true)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>Open page properties dialog box.</summary>
        public static bool EditPage(NGPluginPage page, int propertyPageIndex, NGSession session, System.Windows.Window owner)
        {
            // Same as the overload above, but owned by and centred on the given window.
            WindowEditPage window = new WindowEditPage(session, page, propertyPageIndex);
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            window.Owner = owner;
            if ((bool)window.ShowDialog() == true)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>Open page properties dialog box.</summary>
        public static bool EditPage(NGPluginPage page, int propertyPageIndex, NGSession session, System.Windows.Controls.Control ownerControl)
        {
            // Finds the window that contains the control and uses it as the owner.
            return EditPage(page, propertyPageIndex, session, NGUI.GetParentWindow(ownerControl));
        }

        /// <summary>Open page properties dialog box.</summary>
        public static bool EditPage(NGPluginPage page, NGSession session)
        {
            // -1 means no plugin property page tab is preselected.
            return EditPage(page, -1, session);
        }

        /// <summary>Open page properties dialog box.</summary>
        public static bool EditPage(NGPluginPage page, NGSession session, System.Windows.Window owner)
        {
            return EditPage(page, -1, session, owner);
        }

        /// <summary>Open page properties dialog box.</summary>
        public static bool EditPage(NGPluginPage page, NGSession session, System.Windows.Controls.Control ownerControl)
        {
            return EditPage(page, -1, session, ownerControl);
        }

        #endregion

        /// <summary>Copy URL.</summary>
        private void buttonCopyURL_Click(object sender, RoutedEventArgs e)
        {
            // The button stays disabled while the URL request is queued and is re-enabled in both
            // callbacks, so only one request runs per button at a time.
            buttonCopyURL.IsEnabled = false;
            NGGetURLController getURLController = new NGGetURLController(Session);
            getURLController.QueueGetURL(NGRestGetURL.RequestItem.ObjectTypes.Page, originalPage.ObjectUID,
                delegate (string s)
                {
                    // The page's URL returned by the server is put on the clipboard.
                    System.Windows.Clipboard.SetText(s);
                    buttonCopyURL.IsEnabled = true;
                },
                delegate (Exception ex)
                {
                    buttonCopyURL.IsEnabled = true;
                    NGUI.HandleException(ex);
                }
            );
        }

        /// <summary>Show help file.</summary>
        private void CommandBindingHelp_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(this, false);
        }

        /// <summary>Handle GotFocus event to select all characters in a text box.</summary>
        private void textBoxName_GotFocus(object sender, RoutedEventArgs e)
        {
            ((System.Windows.Controls.TextBox)sender).SelectAll();
        }

        /// <summary>Handle click event on OK button.</summary>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            Accept();
        }

        /// <summary>Handle Loaded event to create the property pages and load the plug-in.</summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //Create property pages.
            CreateProperyPageTabs();

            //Load the plugin for this page to get all the attributes of this page.
            LoadPlugin(false);
        }

        /// <summary>Handler for RetryClicked event for LoadStateChrome control.</summary>
        private void loadStateChrome_RetryClicked()
        {
            LoadPlugin(true);
        }

        /// <summary>Handler to decide if it's allowed to close window.</summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Blocks every way of closing while a load or save is pending, including Cancel, the
            // close box and setting DialogResult; the Normal and Error states allow closing.
            if (loadState == NGObject.LoadStates.Loading || loadState == NGObject.LoadStates.Saving)
            {
                e.Cancel = true;
            }
        }

        /// <summary>Handle click on checkbox for visible from.</summary>
        private void checkBoxVisibleFrom_Click(object sender, RoutedEventArgs e)
        {
            // No permission check is made here; WriteToControls already disables the checkbox
            // without Modify permission.
            dateTimeVisibleFrom.IsEnabled = (bool)checkBoxVisibleFrom.IsChecked;
        }

        /// <summary>Handle click on checkbox for visible to.</summary>
        private void checkBoxVisibleTo_Click(object sender, RoutedEventArgs e)
        {
            dateTimeVisibleTo.IsEnabled = (bool)checkBoxVisibleTo.IsChecked;
        }

        /// <summary>Clean up typed name before leaving text box.</summary>
        private void textBoxName_LostFocus(object sender, RoutedEventArgs e)
        {
            // Same name cleanup that Validate applies, run earlier so the user sees the result on
            // leaving the box.
            textBoxName.NGSafeFilename(true);
        }

        private void textBoxForwardUrl_LostFocus(object sender, RoutedEventArgs e)
        {
            // Normalises the URL as soon as the box loses focus, with the same call that Validate
            // uses.
            textBoxForwardUrl.Text = NGUI.ValidateURL(textBoxForwardUrl.Text);
        }

        private void buttonViewURL_Click(object sender, RoutedEventArgs e)
        {
            // Normalised first; if the result is empty, nothing is opened.
            textBoxForwardUrl.Text = NGUI.ValidateURL(textBoxForwardUrl.Text);
            if (textBoxForwardUrl.Text != "")
            {
                NGUI.OpenUrl(textBoxForwardUrl.Text);
            }
        }

        private void labelEmpty_UpdateLabel(object sender, RoutedEventArgs e)
        {
            // The placeholder label shows only while the title is empty and the title box doesn't
            // have focus.
            labelEmpty.Visibility = NGUI.BoolToVisibilty(textBoxTitle.Text == "" && !textBoxTitle.IsFocused);
        }

        /// <summary>Send URL.</summary>
        private void buttonSendURL_Click(object sender, RoutedEventArgs e)
        {
            buttonSendURL.IsEnabled = false;
            NGGetURLController getURLController = new NGGetURLController(Session);
            getURLController.QueueGetURL(NGRestGetURL.RequestItem.ObjectTypes.Page, originalPage.ObjectUID,
                delegate (string s)
                {
                    // The page's URL returned by the server is shown in a QR code window owned by
                    // this dialog.
                    WindowQRCode.Show(s, this);
                    buttonSendURL.IsEnabled = true;
                },
                delegate (Exception ex)
                {
                    buttonSendURL.IsEnabled = true;
                    NGUI.HandleException(ex);
                }
            );
        }

        private void ComboBoxOnHidden_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // The page selector uses Hidden rather than Collapsed, so it keeps its layout space
            // while any choice other than 302 is selected.
            pageSelectorOnHidden.Visibility = (int)comboBoxOnHidden.SelectedValue == 302 ? Visibility.Visible : Visibility.Hidden;
        }

        private void ButtonApplySummary_Click(object sender, RoutedEventArgs e)
        {
            // Replaces the link preview HTML with the current summary HTML; the change is only
            // saved if OK is pressed afterwards.
            htmlEditorLinkPreview.HTML = htmlEditorSummary.HTML;
        }
    }
}
