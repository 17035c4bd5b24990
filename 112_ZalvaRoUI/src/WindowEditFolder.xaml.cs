/*
 * A modal dialog that edits a folder's name, caption, template, mount topic, sitemap settings and
 * grants, and saves them through the session's folder controller. Window_Loaded fills the controls
 * from the original folder. OK validates the name, builds an edited clone from the controls and,
 * only if something differs, queues a save with one flag for each changed part. On success the
 * clone is copied back into the original folder and the dialog returns true. On failure the dialog
 * stays open, with a duplicate-name error sent back to the name field. When showTemplate is false,
 * the template and mount controls are removed and their fields set to null, and the sitemap tab is
 * collapsed; later code tests those nulls and that visibility.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for WindowEditFolder.xaml
    /// </summary>
    public partial class WindowEditFolder : Window
    {

        /// <summary>
        /// The caller's folder object; it is written to only after a successful save, through
        /// CloneTo in OnSaveSuccess.
        /// </summary>
        private NGFolder originalFolder;
        /// <summary>
        /// Rebuilt by every ReadFromControls call from a clone of originalFolder; the dirty checks
        /// compare it with the original, and it is the object handed to QueueSave.
        /// </summary>
        private NGFolder editedFolder;

        private bool showTemplate;

        public WindowEditFolder(NGSession session, NGFolder folder, bool showTemplate)
        {
            this.originalFolder = folder;
            this.showTemplate = showTemplate;

            this.Session = session;

            InitializeComponent();

            if (!showTemplate)
            {
                // Besides leaving the grid, each removed control's field is set to null, which
                // WriteToControls and ReadFromControls test so the folder's template and mount
                // topic values pass through unchanged from the clone.
                gridMain.Children.Remove(labelTemplate);
                labelTemplate = null;
                gridMain.Children.Remove(pageSelectorTemplate);
                pageSelectorTemplate = null;
                gridMain.Children.Remove(textBlockTemplate);
                textBlockTemplate = null;

                gridMain.Children.Remove(labelMountUID);
                labelMountUID = null;
                gridMain.Children.Remove(folderSelectorMountTopic);
                folderSelectorMountTopic = null;
                gridMain.Children.Remove(textBlockMountUID);
                textBlockMountUID = null;

                // The collapsed sitemap tab acts as the flag that both WriteToControls and
                // ReadFromControls check before reading or writing sitemap values.
                tabItemSitemap.Visibility = Visibility.Collapsed;
            }
        }

        //Session
        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register(nameof(Session), typeof(NGSession), typeof(WindowEditFolder), new UIPropertyMetadata(null));
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        private NGObject.LoadStates loadState;
        /// <summary>
        /// Write-only switch for the busy UI: Loading shows the spinner, disables OK and Cancel and
        /// sets the wait cursor, so the dialog cannot be closed mid-save; every other state
        /// (Normal, Error) undoes all of that.
        /// </summary>
        private NGObject.LoadStates LoadState
        {
            set
            {
                loadState = value;

                switch (loadState)
                {
                    case NGObject.LoadStates.Loading:
                        this.waitSpinnerSave.Visibility = Visibility.Visible;
                        this.buttonOK.IsEnabled = false;
                        this.buttonCancel.IsEnabled = false;
                        this.Cursor = Cursors.Wait;
                        break;

                    default:
                        this.waitSpinnerSave.Visibility = Visibility.Collapsed;
                        this.buttonOK.IsEnabled = true;
                        this.buttonCancel.IsEnabled = true;
                        this.Cursor = null;
                        break;
                }
            }
        }

        private void WriteToControls()
        {
            // The grants tab is hidden only when both app permission values are zero or less; for
            // example maxusers 0 with unlimitedusers 0 hides it, while maxusers 5 keeps it.
            if (Session.GetAppPermission("maxusers") <= 0 && Session.GetAppPermission("unlimitedusers") <= 0)
            {
                tabItemGrants.Visibility = Visibility.Collapsed;
            }

            editorGrants.Grants = originalFolder.Grants;
            editorGrants.Owner = originalFolder.Owner;
            editorGrants.OwnerGroup = originalFolder.OwnerGroup;
            // The grants editor is filled in every case, but only Admin permission enables the
            // tab; ReadFromControls and the grant and owner dirty checks apply the same Admin
            // rule.
            tabItemGrants.IsEnabled = originalFolder.Permissions[NGObject.GrantAction.Admin];

            textBoxName.Text = originalFolder.Name;
            // For these two fixed object UIDs the name box is always disabled, whatever the Modify
            // permission says.
            if (originalFolder.ObjectUID == "w0000000000000000000000000000004" || originalFolder.ObjectUID == "w0000000000000000000000000000005")
            {
                textBoxName.IsEnabled = false;
            }
            else
            {
                textBoxName.IsEnabled = originalFolder.Permissions[NGObject.GrantAction.Modify];
            }
            textBoxCaption.Text = originalFolder.Caption;
            textBoxCaption.IsEnabled = originalFolder.Permissions[NGObject.GrantAction.Modify];

            if (pageSelectorTemplate != null)
            {
                pageSelectorTemplate.SelectedUID = originalFolder.TemplateUID;
            }

            if (folderSelectorMountTopic != null)
            {
                folderSelectorMountTopic.SelectedUID = originalFolder.MountTopicUID;
            }

            if (tabItemSitemap.Visibility != Visibility.Collapsed)
            {
                editorSitemap.Include = originalFolder.SitemapInclude;
                editorSitemap.ChangeFreq = originalFolder.SitemapChangeFreq;
                editorSitemap.Priority = originalFolder.SitemapPriority;
            }

            // DateTime.MinValue counts as no date, so the text block keeps its XAML content
            // instead of showing that value.
            if (originalFolder.ChangeDate != DateTime.MinValue)
            {
                textBlockChangeDate.Text = originalFolder.ChangeDate.ToLongDateString() + " " + originalFolder.ChangeDate.ToLongTimeString();
            }
            if (originalFolder.CreationDate != DateTime.MinValue)
            {
                textBlockCreationDate.Text = originalFolder.CreationDate.ToLongDateString() + " " + originalFolder.CreationDate.ToLongTimeString();
            }
        }

        private void Accept()
        {
            if (Validate())
            {
                // The controls must be read before IsDirty, because every dirty check compares
                // originalFolder with editedFolder.
                ReadFromControls();

                if (IsDirty())
                {
                    ReadFromControls();

                    // From here until one of the two callbacks runs, OK and Cancel stay disabled
                    // and the dialog stays open.
                    LoadState = NGObject.LoadStates.Loading;
                    // The three flags tell the controller which parts changed; properties can be
                    // saved without grants or owner, and grants or owner only count when the user
                    // has Admin.
                    Session.FolderController.QueueSave(editedFolder, PropertiesDirty(), GrantsDirty(), OwnerDirty(),
                        (NGObjectChange objectChange) => { OnSaveSuccess(objectChange); },
                        (Exception ex) => { OnSaveError(ex); });
                }
                else
                {
                    // When nothing changed, no save is queued and DialogResult false closes the
                    // dialog, so EditFolder returns false just as on cancel.
                    this.DialogResult = false;
                }
            }
        }

        private void OnSaveError(Exception ex)
        {
            // The Error state re-enables OK and Cancel so the user can correct input and try
            // again.
            LoadState = NGObject.LoadStates.Error;

            // A value-exists REST error is treated as a duplicate name: the Common tab is brought
            // forward, the message is formatted with the rejected name, and the name text is
            // selected for editing.
            if (ex is NGRestException && ((NGRestException)ex).Code == NG.RestExceptionValueExists)
            {
                tabItemCommon.IsSelected = true;

                MessageBox.Show(string.Format((string)FindResource("ErrorDuplicateName"), editedFolder.Name), this.Title, MessageBoxButton.OK, MessageBoxImage.Warning);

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
            LoadState = NGObject.LoadStates.Normal;

            // Copying into originalFolder updates the object the caller passed in, so callers see
            // the saved values without reloading.
            editedFolder.CloneTo(originalFolder);

            this.DialogResult = true;
        }

        private void ReadFromControls()
        {
            // Starting from a clone keeps every field that has no control, or whose control was
            // removed, at its original value.
            editedFolder = (NGFolder)originalFolder.Clone();

            editedFolder.Name = textBoxName.Text;
            editedFolder.Caption = textBoxCaption.Text;

            if (pageSelectorTemplate != null)
            {
                editedFolder.TemplateUID = pageSelectorTemplate.SelectedUID;
            }

            if (folderSelectorMountTopic != null)
            {
                editedFolder.MountTopicUID = folderSelectorMountTopic.SelectedUID;
            }

            if (tabItemSitemap.Visibility != Visibility.Collapsed)
            {
                editedFolder.SitemapInclude = editorSitemap.Include;
                editedFolder.SitemapChangeFreq = editorSitemap.ChangeFreq;
                editedFolder.SitemapPriority = editorSitemap.Priority;
            }

            // Without Admin, grants and ownership stay as cloned, which makes GrantsDirty and
            // OwnerDirty return false.
            if (originalFolder.Permissions[NGObject.GrantAction.Admin])
            {
                editedFolder.Grants = editorGrants.Grants;
                editedFolder.Owner = editorGrants.Owner;
                editedFolder.OwnerGroup = editorGrants.OwnerGroup;
            }
        }

        private bool Validate()
        {
            // Sanitizing runs before the empty check, so the check applies to the sanitized name,
            // not to the raw text.
            textBoxName.NGSafeFilename(false);
            if (textBoxName.Text == string.Empty)
            {
                tabItemCommon.IsSelected = true;
                MessageBox.Show((string)FindResource("ErrorNoName"), this.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                textBoxName.Focus();
                return false;
            }
            return true;
        }

        private bool GrantsDirty()
        {
            // False whenever the user lacks Admin, even if the grants editor holds other values.
            return originalFolder.Permissions[NGObject.GrantAction.Admin] && !originalFolder.CompareGrantsTo(editedFolder);
        }

        private bool OwnerDirty()
        {
            return originalFolder.Permissions[NGObject.GrantAction.Admin] && !originalFolder.CompareOwnershipTo(editedFolder);
        }

        private bool PropertiesDirty()
        {
            return !originalFolder.ComparePropertiesTo(editedFolder);
        }

        private bool IsDirty()
        {
            return GrantsDirty() || OwnerDirty() || PropertiesDirty();
        }


        /// <summary>
        /// This forces sanitizing which actually is not necessary, but its just nicer to see while typing
        /// </summary>
        private void textBoxName_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            textBoxName.NGSafeFilename(false);
        }


        /// <summary>
        /// Returns true only after a successful save; cancel, close or no changes all give false.
        /// </summary>
        public static bool EditFolder(NGFolder folder, bool showTemplate, NGSession session)
        {
            WindowEditFolder window = new WindowEditFolder(session, folder, showTemplate)
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };

            return window.ShowDialog() == true;
        }

        public static bool EditFolder(NGFolder folder, bool showTemplate, NGSession session, Window owner)
        {
            WindowEditFolder window = new WindowEditFolder(session, folder, showTemplate)
            {
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Owner = owner
            };

            return window.ShowDialog() == true;
        }

        public static bool EditFolder(NGFolder folder, bool showTemplate, NGSession session, Control ownerControl)
        {
            // Resolves the window that contains the control and centres the dialog on it.
            return EditFolder(folder, showTemplate, session, NGUI.GetParentWindow(ownerControl));
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(this, false);
        }

        private void textBoxName_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }

        private void buttonOK_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Accept();
        }

        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            WriteToControls();
            textBoxName.SelectAll();

            // After the controls are filled, a load of the parent folder's children is queued; it
            // is skipped when GetFolder finds no folder for ParentUID.
            NGFolder parentFolder = Session.FolderController.GetFolder(this.originalFolder.ParentUID);
            if(parentFolder != null)
            {
                Session.FolderController.QueueLoadChildren(parentFolder, null, false);
            }
        }
    }
}
