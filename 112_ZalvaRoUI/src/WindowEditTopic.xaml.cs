using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace ZalvaRo.UI
{
    /// <summary>
    /// Dialog for editing parameters of a folder
    /// Interaction logic for WindowEditTopic.xaml
    /// </summary>
    public partial class WindowEditTopic : Window 
    {
        public static readonly DependencyProperty SessionProperty =
                DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditTopic), new UIPropertyMetadata(null));

        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        private NGTopic originalFolder;
        private NGTopic editedFolder;

        private NGObject.LoadStates loadState;
        private NGObject.LoadStates LoadState
        {
            set
            {
                // Every state other than Saving, including Error and Normal, restores the buttons
                // and cursor.
                loadState = value;
                switch (loadState)
                {
                    case NGObject.LoadStates.Saving:
                        waitSpinnerSave.Visibility = Visibility.Visible;
                        buttonOK.IsEnabled = false;
                        buttonCancel.IsEnabled = false;
                        this.Cursor = Cursors.Wait;
                        break;
                    default:
                        waitSpinnerSave.Visibility = Visibility.Hidden;
                        buttonOK.IsEnabled = true;
                        buttonCancel.IsEnabled = true;
                        this.Cursor = null;
                        break;
                }
            }
        }

        string tabName = "";

        public WindowEditTopic(NGSession session, string tabName, NGTopic folder)
            : base()
        {
            originalFolder = folder;
            Session = session;
            this.tabName = tabName;

            // The root element is supposed to bind itself against its own datacontext
            // Since we don't require binding, just feed it a dummy
            this.DataContext = this;

            // Build the component
            this.InitializeComponent();
        }

        public WindowEditTopic(NGSession session, NGTopic folder) : this(session, "", folder) { }

        private void WriteToControls()
        {
            // Hide GrantsControls if user has no permission to change grants
            if (Session.GetAppPermission("maxusers") <= 0
                && Session.GetAppPermission("unlimitedusers") <= 0)
            {
                // Grants editing needs either the "maxusers" or the "unlimitedusers" app
                // permission. A value of zero or less counts as not granted.
                tabItemGrants.Visibility = Visibility.Collapsed;
            }

            // Hide visuals for permissions for pages he has no rights for
            if (Session.GetAppPermission("access") <= 0)
            {
                tabItemAccess.Visibility = Visibility.Collapsed;
            }

            editorGrants.Grants = originalFolder.Grants;
            editorGrants.Owner = originalFolder.Owner;
            editorGrants.OwnerGroup = originalFolder.OwnerGroup;
            // Grants and realms are gated by Admin, while all other fields are gated by
            // Modify.
            tabItemGrants.IsEnabled = originalFolder.Permissions[NGObject.GrantAction.Admin];

            textBoxName.Text = originalFolder.Name;
            textBoxName.IsEnabled = originalFolder.Permissions[NGObject.GrantAction.Modify];

            textBoxCaption.Text = originalFolder.Caption;
            textBoxCaption.IsEnabled = originalFolder.Permissions[NGObject.GrantAction.Modify];

            
            htmlEditorSummary.HTML = originalFolder.Summary;
            htmlEditorSummary.IsEnabled = originalFolder.Permissions[NGObject.GrantAction.Modify];

            htmlEditorLinkPreview.HTML = originalFolder.LinkPreview;
            htmlEditorLinkPreview.IsEnabled = originalFolder.Permissions[NGObject.GrantAction.Modify];

            pageSelectorTemplate.SelectedUID = originalFolder.TemplateUID;
            pageSelectorTemplate.IsEnabled = originalFolder.Permissions[NGObject.GrantAction.Modify];

            templateInheritance.Value = originalFolder.TemplateOverwrite;
            templateInheritance.IsEnabled = originalFolder.Permissions[NGObject.GrantAction.Modify];

            pictureSelector.PictureUID = originalFolder.Picture;
            pictureSelector.IsEnabled = originalFolder.Permissions[NGObject.GrantAction.Modify];

            NGBouquet bouquet = new NGBouquet();
            bouquet.ItemSource = originalFolder.BouquetSource;
            bouquet.SortMode = originalFolder.BouquetSortMode;
            bouquet.ParentUID = originalFolder.BouquetParentUID;
            bouquet.ItemsXML = originalFolder.BouquetItems;
            editorBouquet.Bouquet = bouquet;
            editorBouquet.IsEnabled = originalFolder.Permissions[NGObject.GrantAction.Modify];

            // DateTime.MinValue means no bound. The picker still gets today's date, so checking
            // the box later starts from today.
            if (originalFolder.VisibleFrom == DateTime.MinValue)
            {
                checkBoxVisibleFrom.IsChecked = false;
                dateTimeVisibleFrom.Value = DateTime.Now.Date;
            }
            else
            {
                checkBoxVisibleFrom.IsChecked = true;
                dateTimeVisibleFrom.Value = originalFolder.VisibleFrom;
            }
            if (originalFolder.VisibleTo == DateTime.MinValue)
            {
                checkBoxVisibleTo.IsChecked = false;
                dateTimeVisibleTo.Value = DateTime.Now.Date;
            }
            else
            {
                checkBoxVisibleTo.IsChecked = true;
                dateTimeVisibleTo.Value = originalFolder.VisibleTo;
            }

            if (!originalFolder.Permissions[NGObject.GrantAction.Modify])
            {
                checkBoxVisibleFrom.IsEnabled = false;
                checkBoxVisibleTo.IsEnabled = false;
                dateTimeVisibleFrom.IsEnabled = false;
                dateTimeVisibleTo.IsEnabled = false;
            }

            dateTimeVisibleFrom.IsEnabled = checkBoxVisibleFrom.IsChecked == true && originalFolder.Permissions[NGObject.GrantAction.Modify];
            dateTimeVisibleTo.IsEnabled = checkBoxVisibleTo.IsChecked == true && originalFolder.Permissions[NGObject.GrantAction.Modify];

            // Check hide
            checkBoxHide.IsChecked = originalFolder.Hide;
            checkBoxHide.IsEnabled = originalFolder.Permissions[NGObject.GrantAction.Modify];

            // Check hideEyecatcher
            checkBoxHideEyecatcher.IsChecked = originalFolder.HideEyecatcher;
            checkBoxHideEyecatcher.IsEnabled = originalFolder.Permissions[NGObject.GrantAction.Modify];

            // Check realms
            listBoxRealms.RealmsData = originalFolder.Realms;
            listBoxRealms.IsEnabled = originalFolder.Permissions[NGObject.GrantAction.Admin];

            // DateTime.MinValue means the date is unknown, and the text block stays empty.
            if (originalFolder.ChangeDate != DateTime.MinValue)
            {
                textBlockChangeDate.Text = originalFolder.ChangeDate.ToLongDateString() + " " + originalFolder.ChangeDate.ToLongTimeString();
            }
            if (originalFolder.CreationDate != DateTime.MinValue)
            {
                textBlockCreationDate.Text = originalFolder.CreationDate.ToLongDateString() + " " + originalFolder.CreationDate.ToLongTimeString();
            }

            editorMetaTags.ReadFromDictionary(originalFolder.MetaTags);
            editorHTMLCode.ReadFromDictionary(originalFolder.HTMLCode);

            editorSitemap.Include = originalFolder.SitemapInclude;
            editorSitemap.ChangeFreq = originalFolder.SitemapChangeFreq;
            editorSitemap.Priority = originalFolder.SitemapPriority;

            // A missing key leaves that selector at its default value. ReadFromControls writes
            // back only non-empty UIDs.
            if (originalFolder.LinkedMedia.ContainsKey("mp3")) downloadMp3.ObjectUID = originalFolder.LinkedMedia["mp3"]; 
            if (originalFolder.LinkedMedia.ContainsKey("ogg")) downloadOgg.ObjectUID = originalFolder.LinkedMedia["ogg"]; 
            if (originalFolder.LinkedMedia.ContainsKey("h264")) downloadH264.ObjectUID = originalFolder.LinkedMedia["h264"]; 
            if (originalFolder.LinkedMedia.ContainsKey("ogv")) downloadOgv.ObjectUID = originalFolder.LinkedMedia["ogv"]; 
            if (originalFolder.LinkedMedia.ContainsKey("webm")) downloadWebM.ObjectUID = originalFolder.LinkedMedia["webm"]; 
            if (originalFolder.LinkedMedia.ContainsKey("poster")) posterVideo.PictureUID = originalFolder.LinkedMedia["poster"]; 

            // Any other icon value, including an empty one, is treated as a symbol UID for
            // listBoxIcon.
            if (originalFolder.Icon.StartsWith("picture://"))
            {
                tabControlIcon.SelectedItem = tabItemPicture;
                listBoxIcon.SelectedUID = "";
                pictureSelectorIcon.PictureUID = originalFolder.Icon.Substring(10);
            }
            else
            {
                tabControlIcon.SelectedItem = tabItemSymbol;
                pictureSelectorIcon.PictureUID = "";
                listBoxIcon.SelectedUID = originalFolder.Icon;
            }
        }

        private void Accept()
        {
            if (Validate())
            {
                ReadFromControls();

                if (IsDirty())
                {
                    // Rebuilds editedFolder from a fresh clone of originalFolder, so the object
                    // queued for saving holds exactly the current control values.
                    ReadFromControls();
                    // Saving disables OK and Cancel and shows the spinner until OnSaveSuccess or
                    // OnSaveError resets the state.
                    this.LoadState = NGObject.LoadStates.Saving;
                    // The three dirty flags tell the controller which parts to send. Grants and
                    // owner are sent only when the user holds Admin.
                    Session.FolderController.QueueSave(editedFolder, PropertiesDirty(), GrantsDirty(), OwnerDirty(), OnSaveSuccess, OnSaveError);
                }
                else
                {
                    // Nothing changed, so the dialog closes without a server call and EditFolder
                    // returns false, the same as a cancel.
                    this.DialogResult = false;
                }
            }
        }

        private void OnSaveError(Exception ex)
        {
            // Error falls into the default branch of LoadState, which turns OK and Cancel back on
            // so the user can fix the input and try again.
            this.LoadState = NGObject.LoadStates.Error;
            // Code 20001 is handled as a duplicate name: the user is sent back to the name field
            // with the ErrorDuplicateName message instead of the generic handler.
            if (ex is NGRestException && ((NGRestException)ex).Code == NG.RestExceptionValueExists)
            {
                tabItemCommon.IsSelected = true;
                MessageBox.Show(string.Format((string)this.FindResource("ErrorDuplicateName"), editedFolder.Name), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                textBoxName.Focus();
                textBoxName.SelectAll();
            }
            else
            {
                NGUI.HandleException(ex, this);
            }
        }

        private void OnSaveSuccess(NGObjectChange objectChange)
        {
            this.LoadState = NGObject.LoadStates.Normal;
            // Copies the saved values back into the caller's object, so the caller sees the
            // changes without reloading it.
            editedFolder.CloneTo(originalFolder);
            this.DialogResult = true;
        }

        private void ReadFromControls()
        {
            // The clone starts from originalFolder, so any field this dialog does not write keeps
            // its old value. This includes grants, owner and realms when the user lacks
            // Admin.
            editedFolder = (NGTopic)originalFolder.Clone();

            editedFolder.Name = textBoxName.Text;
            editedFolder.Caption = textBoxCaption.Text;
            editedFolder.Summary = htmlEditorSummary.HTML;
            editedFolder.LinkPreview = htmlEditorLinkPreview.HTML;
            editedFolder.Picture = pictureSelector.PictureUID;
            editedFolder.TemplateUID = pageSelectorTemplate.SelectedUID;
            editedFolder.TemplateOverwrite = templateInheritance.Value;

            // DateTime.MinValue stands for "no bound", matching how WriteToControls reads it.
            editedFolder.VisibleFrom = (checkBoxVisibleFrom.IsChecked == true) ? dateTimeVisibleFrom.Value : DateTime.MinValue;
            editedFolder.VisibleTo = (checkBoxVisibleTo.IsChecked == true) ? dateTimeVisibleTo.Value : DateTime.MinValue;

            editedFolder.Hide = checkBoxHide.IsChecked == true;
            editedFolder.HideEyecatcher = checkBoxHideEyecatcher.IsChecked == true;

            editedFolder.SitemapInclude = editorSitemap.Include;
            editedFolder.SitemapChangeFreq = editorSitemap.ChangeFreq;
            editedFolder.SitemapPriority = editorSitemap.Priority;

            editedFolder.BouquetSource = editorBouquet.Bouquet.ItemSource;
            editedFolder.BouquetSortMode = editorBouquet.Bouquet.SortMode;
            editedFolder.BouquetParentUID = editorBouquet.Bouquet.ParentUID;
            editedFolder.BouquetItems = editorBouquet.Bouquet.ItemsXML;

            // Only owners may change grants
            if (originalFolder.Permissions[NGObject.GrantAction.Admin])
            {
                editedFolder.Grants = editorGrants.Grants;
                editedFolder.Owner = editorGrants.Owner;
                editedFolder.OwnerGroup = editorGrants.OwnerGroup;
                editedFolder.Realms = listBoxRealms.RealmsData;
            }

            editorMetaTags.WriteToDictionary(editedFolder.MetaTags);
            editorHTMLCode.WriteToDictionary(editedFolder.HTMLCode);

            // Rebuilt from scratch so a medium cleared in the UI is removed. An empty UID means
            // "none" and adds no key.
            editedFolder.LinkedMedia.Clear();
            if (downloadMp3.ObjectUID != "") editedFolder.LinkedMedia["mp3"] = downloadMp3.ObjectUID;
            if (downloadOgg.ObjectUID != "") editedFolder.LinkedMedia["ogg"] = downloadOgg.ObjectUID;
            if (downloadH264.ObjectUID != "") editedFolder.LinkedMedia["h264"] = downloadH264.ObjectUID;
            if (downloadOgv.ObjectUID != "") editedFolder.LinkedMedia["ogv"] = downloadOgv.ObjectUID;
            if (downloadWebM.ObjectUID != "") editedFolder.LinkedMedia["webm"] = downloadWebM.ObjectUID;
            if (posterVideo.PictureUID != "") editedFolder.LinkedMedia["poster"] = posterVideo.PictureUID;

            // The selected inner tab decides which icon source is kept. The other selector's value
            // is dropped.
            if (tabItemSymbol.IsSelected)
            {
                editedFolder.Icon = listBoxIcon.SelectedUID;
            }
            else
            {
                editedFolder.Icon = (pictureSelectorIcon.PictureUID == "") ? "" : "picture://" + pictureSelectorIcon.PictureUID;
            }

        }

        private bool Validate()
        {
            // Trim spaces
            textBoxName.NGSafeFilename(false);

            if (textBoxName.Text == string.Empty)
            {
                tabItemCommon.IsSelected = true;
                MessageBox.Show((string)this.FindResource("ErrorNoName"), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                textBoxName.Focus();
                return false;
            }

            // Both bounds must be set for the check to apply. An end equal to the start is
            // rejected as well.
            if (checkBoxVisibleFrom.IsChecked == true && checkBoxVisibleTo.IsChecked == true && (dateTimeVisibleTo.Value <= dateTimeVisibleFrom.Value))
            {
                tabItemVisibility.IsSelected = true;
                MessageBox.Show((string)this.FindResource("IllegalTimespan"), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                dateTimeVisibleFrom.Focus();
                return false;
            }

            return true;
        }

        private bool GrantsDirty()
        {
            // A user without Admin can never produce a grants change, whatever the editor
            // holds.
            return originalFolder.Permissions[NGObject.GrantAction.Admin] && (!originalFolder.CompareGrantsTo(editedFolder));
        }

        private bool OwnerDirty()
        {
            return originalFolder.Permissions[NGObject.GrantAction.Admin] && (!originalFolder.CompareOwnershipTo(editedFolder));
        }

        private bool PropertiesDirty()
        {
            return !originalFolder.ComparePropertiesTo(editedFolder);
        }

        private bool IsDirty()
        {
            // The dialog is dirty if any one of the three parts differs from originalFolder.
            return GrantsDirty() || OwnerDirty() || PropertiesDirty();
        }


        /// <summary>
        /// Static convenience method to edit a folder
        /// </summary>
        /// <param name="folder">Folder to edit</param>
        /// <param name="session">Session, which has access permissions to the folder</param>
        /// <returns>true, if the user accepted the dialog with OK, false otherwise</returns>
        public static bool EditFolder(NGTopic folder, NGSession session)
        {
            WindowEditTopic wnd = new WindowEditTopic(session, folder);
            wnd.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            // ShowDialog returns bool?, and null is treated as false.
            if (wnd.ShowDialog() == true) return true;
            return false;
        }

        /// <summary>
        /// Static convenience method to edit a folder
        /// </summary>
        /// <param name="folder">Folder to edit</param>
        /// <param name="session">Session, which has access permissions to the folder</param>
        /// <param name="owner">parent window</param>
        /// <returns>true, if the user accepted the dialog with OK, false otherwise</returns>
        public static bool EditFolder(NGTopic folder, NGSession session, Window owner)
        {
            WindowEditTopic wnd = new WindowEditTopic(session, folder);
            wnd.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            wnd.Owner = owner;

            if (wnd.ShowDialog() == true) return true;
            return false;
        }

        /// <summary>
        /// Static convenience method to edit a folder
        /// </summary>
        /// <param name="folder">Folder to edit</param>
        /// <param name="session">Session, which has access permissions to the folder</param>
        /// <param name="ownerControl">Any control of the parent window</param>
        /// <returns>true, if the user accepted the dialog with OK, false otherwise</returns>
        public static bool EditFolder(NGTopic folder, NGSession session, System.Windows.Controls.Control ownerControl)
        {
            // The dialog is owned by the window that contains ownerControl.
            return EditFolder(folder, session, NGUI.GetParentWindow(ownerControl));
        }


        /// <summary>
        /// Static convenience method to edit a folder
        /// </summary>
        /// <param name="folder">Folder to edit</param>
        /// <param name="session">Session, which has access permissions to the folder</param>
        /// <param name="tabName">Name of the tab to show first</param>
        /// <returns>true, if the user accepted the dialog with OK, false otherwise</returns>
        public static bool EditFolder(NGTopic folder, NGSession session, string tabName)
        {
            WindowEditTopic wnd = new WindowEditTopic(session, tabName, folder);
            wnd.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            if (wnd.ShowDialog() == true) return true;
            return false;
        }

        /// <summary>
        /// Static convenience method to edit a folder
        /// </summary>
        /// <param name="folder">Folder to edit</param>
        /// <param name="session">Session, which has access permissions to the folder</param>
        /// <param name="owner">parent window</param>
        /// <param name="tabName">Name of the tab to show first</param>
        /// <returns>true, if the user accepted the dialog with OK, false otherwise</returns>
        public static bool EditFolder(NGTopic folder, NGSession session, Window owner, string tabName)
        {
            WindowEditTopic wnd = new WindowEditTopic(session, tabName, folder);
            wnd.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            wnd.Owner = owner;

            if (wnd.ShowDialog() == true) return true;
            return false;
        }

        /// <summary>
        /// Static convenience method to edit a folder
        /// </summary>
        /// <param name="folder">Folder to edit</param>
        /// <param name="session">Session, which has access permissions to the folder</param>
        /// <param name="ownerControl">Any control of the parent window</param>
        /// <param name="tabName">Name of the tab to show first</param>
        /// <returns>true, if the user accepted the dialog with OK, false otherwise</returns>
        public static bool EditFolder(NGTopic folder, NGSession session, System.Windows.Controls.Control ownerControl, string tabName)
        {
            return EditFolder(folder, session, NGUI.GetParentWindow(ownerControl), tabName);
        }

        private void checkBoxVisibleFrom_Click(object sender, RoutedEventArgs e)
        {
            dateTimeVisibleFrom.IsEnabled = checkBoxVisibleFrom.IsChecked == true;
        }

        private void checkBoxVisibleTo_Click(object sender, RoutedEventArgs e)
        {
            dateTimeVisibleTo.IsEnabled = checkBoxVisibleTo.IsChecked == true;
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(this, false);
        }

        private void textBoxName_GotFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            Accept();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Controls are filled in Loaded, after InitializeComponent has created all named
            // elements.
            WriteToControls();
            textBoxCaption.SelectAll();

            NGFolder parent = Session.FolderController.GetFolder(originalFolder.ParentUID);
            if (parent != null)
            {
                // Queues a reload of the parent's children. Passing null means no callback is
                // waited for.
                Session.FolderController.QueueLoadChildren(parent, null, false);
            }

            // tabName is compared with each TabItem's x:Name, for example "tabItemSEO". If nothing
            // matches, the default tab stays selected.
            if (tabName != "")
            {
                foreach(TabItem t in tabControlFolder.Items)
                {
                    if (t.Name == tabName) tabControlFolder.SelectedItem = t;
                }
            }

        }

        private void textBoxName_LostFocus(object sender, RoutedEventArgs e)
        {
            // The name is cleaned on every focus loss, not only when the dialog is accepted.
            textBoxName.NGSafeFilename(false);
        }

        private void buttonCopyURL_Click(object sender, RoutedEventArgs e)
        {
            // The button stays disabled while the URL request is pending, so repeated clicks do
            // not queue duplicate requests. Both callbacks turn it back on.
            buttonCopyURL.IsEnabled = false;
            NGGetURLController urlController = new NGGetURLController(Session);
            urlController.QueueGetURL(NGRestGetURL.RequestItem.ObjectTypes.Topic, originalFolder.ObjectUID
                , (s) =>
                {
                    Clipboard.SetText(s);
                    buttonCopyURL.IsEnabled = true;
                }
                , (x) =>
                {
                    buttonCopyURL.IsEnabled = true;
                    NGUI.HandleException(x);
                }
            );
        }

        private void buttonSendURL_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern as buttonCopyURL, but the address is shown as a QR code instead of
            // being copied.
            buttonSendURL.IsEnabled = false;
            NGGetURLController urlController = new NGGetURLController(Session);
            urlController.QueueGetURL(NGRestGetURL.RequestItem.ObjectTypes.Topic, originalFolder.ObjectUID
                , (s) =>
                {
                    WindowQRCode.Show(s, this);
                    buttonSendURL.IsEnabled = true;
                }
                , (x) =>
                {
                    buttonSendURL.IsEnabled = true;
                    NGUI.HandleException(x);
                }
            );
        }

        private void ButtonApplySummary_Click(object sender, RoutedEventArgs e)
        {
            // This replaces any existing link preview with the summary HTML; it does not merge
            // them.
            htmlEditorLinkPreview.HTML = htmlEditorSummary.HTML;
        }
    }
}
