/*
 * A modal WPF dialog for editing a download's name, caption, summary, icon, HTML link preview,
 * grants and ownership. The constructor only stores the caller's object, and Window_Loaded copies
 * it into the controls. On OK, Accept validates the name, builds an edited clone from the controls
 * and checks which parts differ. If anything differs it queues a save with success and error
 * callbacks, and the original is only overwritten once the save succeeds. The static EditDownload
 * helpers show the dialog and return true only when a save went through.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;

namespace ZalvaRo.UI {
    /// <summary>
    /// WindowEditDownload.xaml 的交互逻辑
    /// </summary>
    public partial class WindowEditDownload : Window {



        /// <summary>
        /// Backing store for Session, with a default of null until the constructor assigns it.
        /// </summary>
        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(
                WindowEditDownload), new UIPropertyMetadata(null));

        #region 属性

        public NGSession Session {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// The caller's object; it is changed in place only in OnSaveSuccess.
        /// </summary>
        private NGDownload originalDownload;
        /// <summary>
        /// Rebuilt as a fresh clone on every ReadFromControls call, so it is null until Accept
        /// first runs.
        /// </summary>
        private NGDownload editedDownload;

        private NGObject.LoadStates loadState;
        /// <summary>
        /// Write-only. Saving shows the spinner and locks OK and Cancel; any other state, including
        /// Error, unlocks them, which is what lets the user retry after a failed save.
        /// </summary>
        private NGObject.LoadStates LoadState {
            set {
                // Remember the state.
                loadState = value;
                // Update GUI appropriately.
                switch (loadState) {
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

        #endregion

        #region コンストラクタ

        /// <summary>
        /// Session is assigned before InitializeComponent, but the controls are filled later in
        /// Window_Loaded rather than here.
        /// </summary>
        public WindowEditDownload(NGSession session, NGDownload download) {
            originalDownload = download;
            Session = session;
            InitializeComponent();
        }

        #endregion

        #region 方法

        /// <summary>
        /// Fills every control from originalDownload and enables editing only when the Modify grant
        /// is present. The grants tab is hidden when both limits are zero or less; for example
        /// maxusers 0 with unlimitedusers 0 collapses it, while maxusers 5 keeps it visible.
        /// </summary>
        private void WriteToControls() {
            // 设置grants编辑器的可见性。如果会话允许无限用户，则可以显示编辑器。如果不允许无限制用户，
            // 则只有在允许最大数量的用户时才能显示，而不是0。
            if (Session.GetAppPermission("maxusers") <= 0 &&
                Session.GetAppPermission("unlimitedusers") <= 0) {
                // Container does not allow users at all, so don't bother the user with the grants
                // editor.
                tabItemGrants.Visibility = Visibility.Collapsed;
            }

            // 将Download对象的授权写入grants控件。
            editorGrants.Grants = originalDownload.Grants;
            // Ownership goes to the grants editor together with the grants, so ReadFromControls
            // can read all three back from the same editor.
            editorGrants.Owner = originalDownload.Owner;
            editorGrants.OwnerGroup = originalDownload.OwnerGroup;
            // Allow grant editor only if editing has been explicitly
            // granted to user.
            tabItemGrants.IsEnabled = originalDownload.Permissions[NGObject.GrantAction.Modify];

            // Write common properties to GUI.
            textBoxName.Text = originalDownload.Name;
            textBoxCaption.Text = originalDownload.Caption;
            textBoxSummary.Text = originalDownload.Summary;
            htmlEditorLinkPreview.HTML = originalDownload.LinkPreview;
            // Enable/Disable GUI elements with respect to User's permissions.
            textBoxName.IsEnabled = originalDownload.Permissions[NGObject.GrantAction.Modify];
            // Without Modify these fields are read-only, but ReadFromControls still copies their
            // unchanged values, so they never count as dirty.
            textBoxCaption.IsEnabled = originalDownload.Permissions[NGObject.GrantAction.Modify];
            textBoxSummary.IsEnabled = originalDownload.Permissions[NGObject.GrantAction.Modify];
            htmlEditorLinkPreview.IsEnabled = originalDownload.Permissions[NGObject.GrantAction.Modify];

            // Select current icon in icon list.
            listBoxIcon.SelectedUID = originalDownload.Icon;

            // Size is display-only and is never read back.
            textBlockSize.Text = originalDownload.DisplayFileSize;

            // Write change date (if available).
            if (originalDownload.ChangeDate != DateTime.MinValue) {
                // DateTime.MinValue marks a missing date; in that case the text block keeps
                // whatever text the XAML gives it.
                textBlockChangeDate.Text = originalDownload.ChangeDate.ToLongDateString() + " "
                    + originalDownload.ChangeDate.ToLongTimeString();
            }
            // Write creation date (if available).
            if (originalDownload.CreationDate != DateTime.MinValue) {
                textBlockCreationDate.Text = originalDownload.CreationDate.ToLongDateString() + " "
                    + originalDownload.CreationDate.ToLongTimeString();
            }
        }

        /// <summary>
        /// Validation runs first, so an empty name never reaches the dirty checks. Those checks
        /// compare editedDownload, so it must be built before IsDirty is called.
        /// </summary>
        private void Accept() {
            if (Validate()) {
                ReadFromControls();
                if (IsDirty()) {
                    ReadFromControls();
                    LoadState = NGObject.LoadStates.Saving;
                    // The three flags tell the controller which parts changed. The OK and Cancel
                    // buttons stay locked until one of the callbacks resets LoadState.
                    Session.DownloadController.QueueSave(editedDownload, PropertiesDirty(),
                        GrantsDirty(), OwnerDirty(), OnSaveSuccess, OnSaveError);
                } else {
                    // Nothing changed, so the dialog closes with false and EditDownload reports no
                    // edit.
                    this.DialogResult = false;
                }
            }
        }

        #region 事件处理

        private void OnSaveError(Exception ex) {
            LoadState = NGObject.LoadStates.Error;
            // A duplicate-name rejection takes the user back to the common tab, shows a message
            // with the rejected name, and selects the name so it can be retyped.
            if (ex is NGRestDuplicateValueException) {
                tabItemCommon.IsSelected = true;
                MessageBox.Show(String.Format(
                    (string)this.FindResource("ErrorDuplicateName"), editedDownload.Name), Title,
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                textBoxName.Focus();
                textBoxName.SelectAll();
            } else {
                // Any other failure goes to the shared handler. The dialog stays open with its
                // buttons re-enabled.
                NGUI.HandleException(ex, this);
            }
        }

        private void OnSaveSuccess(NGObjectChange objectChange) {
            LoadState = NGObject.LoadStates.Normal;
            // Copy over configuration of download to original object.
            editedDownload.CloneTo(originalDownload);
            DialogResult = true;
        }

        #endregion

        private void ReadFromControls() {
            // Cloning carries over every field this dialog does not edit and leaves the original
            // untouched until the save succeeds.
            editedDownload = (NGDownload)originalDownload.Clone();
            // 常用的
            editedDownload.Name = textBoxName.Text;
            editedDownload.Caption = textBoxCaption.Text;
            editedDownload.Summary = textBoxSummary.Text;
            editedDownload.Icon = listBoxIcon.SelectedUID;
            editedDownload.LinkPreview = htmlEditorLinkPreview.HTML;

            // 授权
            if (originalDownload.Permissions[NGObject.GrantAction.Modify]) {
                // This runs only with Modify; without it the edited object keeps the cloned
                // grants, so GrantsDirty and OwnerDirty both stay false.
                editedDownload.Grants = editorGrants.Grants;
                editedDownload.Owner = editorGrants.Owner;
                editedDownload.OwnerGroup = editorGrants.OwnerGroup;
            }
        }

        private bool Validate() {
            // NGSafeFilename runs on the text box first, so the empty check tests the result of
            // that call rather than the raw input.
            TextBoxExtension.NGSafeFilename(textBoxName, true);
            if (textBoxName.Text == String.Empty) {
                tabItemCommon.IsSelected = true;
                MessageBox.Show((string)this.FindResource("ErrorNoName"), Title,
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                textBoxName.Focus();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Without the Modify grant this is always false, so grants are never sent for saving.
        /// </summary>
        private bool GrantsDirty() {
            return originalDownload.Permissions[NGObject.GrantAction.Modify] &&
                !originalDownload.CompareGrantsTo(editedDownload);
        }

        private bool OwnerDirty() {
            return originalDownload.Permissions[NGObject.GrantAction.Modify] &&
                !originalDownload.CompareOwnershipTo(editedDownload);
        }

        private bool PropertiesDirty() {
            return !originalDownload.ComparePropertiesTo(editedDownload);
        }

        /// <summary>
        /// This depends on editedDownload, which means ReadFromControls has to run before it.
        /// </summary>
        private bool IsDirty() {
            return GrantsDirty() || OwnerDirty() || PropertiesDirty();
        }

        /// <summary>
        /// The same filename handling as in Validate, applied as soon as the user leaves the field.
        /// </summary>
        private void textBoxName_LostFocus(object sender, RoutedEventArgs e) {
            TextBoxExtension.NGSafeFilename(textBoxName, true);
        }

        #endregion

        #region 静态方法
        /// <summary>
        /// ShowDialog returns a nullable bool, so a null result counts as false, the same as
        /// cancel.
        /// </summary>
        public static bool EditDownload(NGDownload download, NGSession session) {
            var window = new WindowEditDownload(session, download) {
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };
            if (window.ShowDialog() == true) {
                return true;
            } else {
                return false;
            }
        }

        public static bool EditDownload(NGDownload download, NGSession session, Window owner) {
            var window = new WindowEditDownload(session, download) {
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Owner = owner
            };
            if (window.ShowDialog() == true) {
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Finds the window that contains the control and centers the dialog over it.
        /// </summary>
        public static bool EditDownload(NGDownload download, NGSession session,
            Control ownerControl) {
            return EditDownload(download, session, NGUI.GetParentWindow(ownerControl));
        }
        #endregion

        #region 事件处理

        /// <summary>
        /// Opens the help for this window.
        /// </summary>
        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e) {
            NGUI.ShowHelpForWindow(this, false);
        }

        /// <summary>
        /// Selects all the text on focus, so typing replaces the whole name.
        /// </summary>
        private void textBoxName_GotFocus(object sender, RoutedEventArgs e) {
            ((TextBox)sender).SelectAll();
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e) {
            Accept();
        }

        /// <summary>
        /// The controls are filled here because they exist only after the XAML has loaded.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e) {
            WriteToControls();
            textBoxName.SelectAll();
        }

        /// <summary>
        /// The button stays disabled while the URL request is pending and is re-enabled in both
        /// callbacks. The request uses the stored object's UID, so unsaved edits have no effect on
        /// it.
        /// </summary>
        private void buttonCopyURL_Click(object sender, RoutedEventArgs e) {
            buttonCopyURL.IsEnabled = false;
            new NGGetURLController(Session).QueueGetURL(NGRestGetURL.RequestItem.ObjectTypes.Download,
                originalDownload.ObjectUID, s => {
                    Clipboard.SetText(s);
                    buttonCopyURL.IsEnabled = true;
                }, x => {
                    buttonCopyURL.IsEnabled = true;
                    NGUI.HandleException(x);
                });
        }

        /// <summary>
        /// An empty summary clears the preview. Otherwise the text is wrapped in one p element;
        /// XElement escapes markup, so "a&lt;b" becomes &lt;p&gt;a&amp;lt;b&lt;/p&gt;, and
        /// DisableFormatting keeps it on a single line.
        /// </summary>
        private void ButtonApplySummary_Click(object sender, RoutedEventArgs e) {
            if (textBoxSummary.Text == "") {
                htmlEditorLinkPreview.HTML = "";
            } else {
                htmlEditorLinkPreview.HTML = new XElement("p", textBoxSummary.Text)
                    .ToString(SaveOptions.DisableFormatting);
            }
        }
        #endregion
    }
}
