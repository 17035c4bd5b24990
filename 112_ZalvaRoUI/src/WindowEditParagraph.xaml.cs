/*
 * A WPF dialog that edits one paragraph's common settings, its grants and the property pages
 * supplied by its plugin factory. The static EditParagraph overloads build the window around the
 * caller's paragraph. On Loaded it creates one tab per factory page and queues an asynchronous
 * plugin load, whose success callback fills every control from the original paragraph. OK
 * validates the input, rebuilds an edited clone from the controls, compares it with the original
 * to get the dirty flags and queues a save. Save success passes the original to the clone's
 * CloneTo and closes with DialogResult true; the LoadState setter locks the buttons while work is
 * pending.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaktionslogik für WindowEditParagraph.xaml
    /// </summary>
    public partial class WindowEditParagraph : Window
    {
        /// <summary>
        /// Registered with a null default. The constructor sets it before InitializeComponent, and
        /// WriteToControls, Accept and LoadPlugin all dereference it.
        /// </summary>
        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditParagraph), new UIPropertyMetadata(null));
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// Holds one control per tab created by CreateProperyPageTabs, in factory order. It stays
        /// empty when the paragraph has no factory, and then the write, read and validate loops
        /// over it do nothing.
        /// </summary>
        List<NGPluginParagraphPropertyPageControl> propertyPageControls = new List<NGPluginParagraphPropertyPageControl>();
        /// <summary>
        /// The caller's paragraph. Controls are filled from it, every permission check reads it,
        /// and it is passed to CloneTo only after a successful save.
        /// </summary>
        NGPluginParagraph originalParagraph;
        /// <summary>
        /// Zero-based index of the plugin tab to preselect. The overloads without an index pass -1,
        /// which matches no tab, so the tab control's own default selection stays.
        /// </summary>
        int propertyPageIndex;


        /// <summary>
        /// Replaced by a fresh clone on every ReadFromControls call. The dirty checks and QueueSave
        /// work on this copy.
        /// </summary>
        NGPluginParagraph editedParagraph;
        /// <summary>
        /// Backing field for the write-only LoadState, read directly by Window_Closing.
        /// </summary>
        NGObject.LoadStates loadState;
        /// <summary>
        /// Loading and Saving disable both buttons and show the wait cursor. Error re-enables only
        /// Cancel, so the user can still dismiss the dialog. Every other value (Normal) hides the
        /// overlay and enables both buttons.
        /// </summary>
        NGObject.LoadStates LoadState
        {
            set
            {
                loadState = value;

                switch (loadState)
                {
                    case NGObject.LoadStates.Loading:
                    case NGObject.LoadStates.Saving:
                        loadStateChrome.Visibility = Visibility.Visible;
                        loadStateChrome.LoadState = loadState;
                        buttonOK.IsEnabled = false;
                        buttonCancel.IsEnabled = false;
                        Cursor = Cursors.Wait;
                        break;

                    case NGObject.LoadStates.Error:
                        loadStateChrome.Visibility = Visibility.Visible;
                        loadStateChrome.LoadState = loadState;
                        buttonOK.IsEnabled = false;
                        buttonCancel.IsEnabled = true;
                        Cursor = null;
                        break;

                    default:
                        loadStateChrome.Visibility = Visibility.Collapsed;
                        // The overlay is reset to Normal whatever value was assigned, because it
                        // is collapsed in this branch.
                        loadStateChrome.LoadState = NGObject.LoadStates.Normal;
                        buttonOK.IsEnabled = true;
                        buttonCancel.IsEnabled = true;
                        Cursor = null;
                        break;
                }


            }
        }

        /// <summary>
        /// Must run before the plugin load finishes so that WriteToPropertyPageControls finds the
        /// controls; Window_Loaded calls it first. With three pages and propertyPageIndex 1, the
        /// second tab is selected.
        /// </summary>
        private void CreateProperyPageTabs()
        {
            int index = 0;
            if (originalParagraph.Factory != null)
            {
                foreach (NGPluginParagraphPropertyPage propertyPage in originalParagraph.Factory.PropertyPages)
                {
                    TabItem tabItem = new TabItem();
                    tabItem.Header = propertyPage.Caption;
                    NGPluginParagraphPropertyPageControl propertyPageControl = propertyPage.CreateControl();
                    tabItem.Content = propertyPageControl;
                    tabControlParagraph.Items.Add(tabItem);
                    propertyPageControls.Add(propertyPageControl);

                    if (index == this.propertyPageIndex)
                        tabControlParagraph.SelectedItem = tabItem;

                    index++;
                }
            }
        }

        /// <summary>
        /// Arguments are stored before InitializeComponent. The Resources lookups come after it, so
        /// the resources declared in XAML exist by then; a missing key yields null text.
        /// </summary>
        public WindowEditParagraph(NGSession session, NGPluginParagraph paragraph, int propertyPageIndex)
            {
                originalParagraph = paragraph;
                this.propertyPageIndex = propertyPageIndex;

                Session = session;
            InitializeComponent();

            // WriteToControls assigns the enum to SelectedValue and ReadFromControls casts
            // SelectedValue back to the enum, so each combo box must use the pair's Key as its
            // value.
            comboBoxParagraphAlign.ItemsSource = new List<KeyValuePair<NGPluginParagraph.ParagraphAligns, string>>() {
                new KeyValuePair<NGPluginParagraph.ParagraphAligns, string> (NGPluginParagraph.ParagraphAligns.Left, (string)Resources["left"]),
                new KeyValuePair<NGPluginParagraph.ParagraphAligns, string>(NGPluginParagraph.ParagraphAligns.Center, (string)Resources["center"]),
                new KeyValuePair<NGPluginParagraph.ParagraphAligns, string>(NGPluginParagraph.ParagraphAligns.Right, (string)Resources["right"])
            };

            comboBoxCaptionAlign.ItemsSource = new List<KeyValuePair<NGPluginParagraph.CaptionAligns, string>>() {
                new KeyValuePair<NGPluginParagraph.CaptionAligns, string> (NGPluginParagraph.CaptionAligns.Default, (string)Resources["default"]),
                new KeyValuePair<NGPluginParagraph.CaptionAligns, string>(NGPluginParagraph.CaptionAligns.Left, (string)Resources["left"]),
                new KeyValuePair<NGPluginParagraph.CaptionAligns, string>(NGPluginParagraph.CaptionAligns.Center, (string)Resources["center"]),
                new KeyValuePair<NGPluginParagraph.CaptionAligns, string>(NGPluginParagraph.CaptionAligns.Right, (string)Resources["right"]),
                new KeyValuePair<NGPluginParagraph.CaptionAligns, string>(NGPluginParagraph.CaptionAligns.Justify, (string)Resources["justify"])
            };


            }

        /// <summary>
        /// Called only from the plugin-load success callback. The Grants tab is hidden when both
        /// "maxusers" and "unlimitedusers" permissions are zero or less, and it is disabled without
        /// Admin permission.
        /// </summary>
        private void WriteToControls()
        {
            if (Session.GetAppPermission("maxusers") <= 0 && Session.GetAppPermission("unlimitedusers") <= 0)
                tabItemGrants.Visibility = Visibility.Collapsed;

            editorGrants.Grants = originalParagraph.Grants;
            editorGrants.Owner = originalParagraph.Owner;
            editorGrants.OwnerGroup = originalParagraph.OwnerGroup;
            tabItemGrants.IsEnabled = originalParagraph.Permissions[NGObject.GrantAction.Admin];
            
            textBoxCaption.Text = originalParagraph.Caption;
            textBoxCaption.IsEnabled = originalParagraph.Permissions[NGObject.GrantAction.Modify];


            // DateTime.MinValue marks an unset date, so the label keeps its XAML text.
            if (originalParagraph.ChangeDate != DateTime.MinValue)
                textBlockChangeDate.Text = originalParagraph.ChangeDate.ToLongDateString() + " " + originalParagraph.ChangeDate.ToLongTimeString();

            if (originalParagraph.CreationDate != DateTime.MinValue)
                textBlockCreationDate.Text = originalParagraph.CreationDate.ToLongDateString() + " " + originalParagraph.CreationDate.ToLongTimeString();

            textBlockType.Text = originalParagraph.PluginCaption;

            textBoxKeywords.Text = originalParagraph.Keywords;

            // MinValue means no lower bound. The box is unchecked and the picker preset to today,
            // so checking it later starts from a sensible date.
            if (originalParagraph.VisibleFrom == DateTime.MinValue)
            {
                checkBoxVisibleFrom.IsChecked = false;
                dateTimeVisibleFrom.Value = DateTime.Now.Date;
            }
            else
            {
                checkBoxVisibleFrom.IsChecked = true;
                dateTimeVisibleFrom.Value = originalParagraph.VisibleFrom;
            }

            if (originalParagraph.VisibleTo == DateTime.MinValue)
            {
                checkBoxVisibleTo.IsChecked = false;
                dateTimeVisibleTo.Value = DateTime.Now.Date;
            }
            else
            {
                checkBoxVisibleTo.IsChecked = true;
                dateTimeVisibleTo.Value = originalParagraph.VisibleTo;
            }

            // Keeps each picker's enabled state in step with its checkbox, as the Click handlers
            // do afterwards.
            dateTimeVisibleFrom.IsEnabled = checkBoxVisibleFrom.IsChecked == true;
            dateTimeVisibleTo.IsEnabled = checkBoxVisibleTo.IsChecked == true;

            checkBoxHide.IsChecked = originalParagraph.Hide;
            checkBoxHideMobile.IsChecked = originalParagraph.HideMobile;
            checkBoxHideDesktop.IsChecked = originalParagraph.HideDesktop;

            checkBoxHideCaption.IsChecked = originalParagraph.HideCaption;

            checkBoxIsAnchor.IsChecked = originalParagraph.IsAnchor;
            textBoxAnchorText.Text = originalParagraph.AnchorText;

            levelSelector.SelectedLevel = originalParagraph.Level;
            textBoxBottom.Value = originalParagraph.MarginBottom;
            textBoxParagraphWidth.Value = originalParagraph.ParagraphWidth;
            // -1 means no maximum width and is shown as an empty box. ReadFromControls maps an
            // empty box back to -1.
            if (originalParagraph.ParagraphMaxWidth == -1)
                textBoxParagraphMaxWidth.Value = null;
            else
                textBoxParagraphMaxWidth.Value = originalParagraph.ParagraphMaxWidth;
            comboBoxParagraphAlign.SelectedValue = originalParagraph.ParagraphAlign;
            comboBoxCaptionAlign.SelectedValue = originalParagraph.ParagraphCaptionAlign;
            colorSelectorCaptionColor.SelectedColor = originalParagraph.ParagraphCaptionColor;


            // Plugin pages are filled last, from the same original paragraph.
            WriteToPropertyPageControls();
        }

        private void WriteToPropertyPageControls()
        {
            foreach (NGPluginParagraphPropertyPageControl propertyPageControl in this.propertyPageControls)
                propertyPageControl.WriteToControls(originalParagraph);
        }

        /// <summary>
        /// Nothing is sent when no flag is dirty; the dialog then closes with DialogResult false,
        /// and the caller sees the same result as a cancel. The save runs asynchronously, and the
        /// outcome arrives through the two callbacks.
        /// </summary>
        private void Accept()
        {
            if (Validate())
            {
                ReadFromControls();
                if (IsDirty())
                {
                    ReadFromControls();
                    // Disables both buttons and blocks closing until one of the callbacks runs.
                    this.LoadState = NGObject.LoadStates.Saving;
                    Session.ParagraphController.QueueSave(
                        editedParagraph,
                        PropertiesDirty(),
                        GrantsDirty(),
                        OwnerDirty(),
                        delegate (NGObjectChange objectChange) { OnSaveSuccess(objectChange); },
                        delegate (Exception ex) { OnSaveError(ex); });
                }
                else
                    this.DialogResult = false;
            }

        }

        /// <summary>
        /// The window stays open in Error state with only Cancel enabled, and the exception goes to
        /// NGUI.HandleException with this window.
        /// </summary>
        private void OnSaveError(Exception ex)
        {
            this.LoadState = NGObject.LoadStates.Error;
            NGUI.HandleException(ex, this);
        }

        private void OnSaveSuccess(NGObjectChange objectChange)
        {
            // Must leave Saving before DialogResult is set. Setting it closes the window, and
            // Window_Closing cancels the close while the state is Saving.
            this.LoadState = NGObject.LoadStates.Normal;

            editedParagraph.CloneTo(originalParagraph);
            this.DialogResult = true;
        }

        /// <summary>
        /// Each call starts from a new clone of the original, so values read earlier never carry
        /// over. Plugin pages write into the clone first, then the common fields are set.
        /// </summary>
        void ReadFromControls()
        {
            editedParagraph = (NGPluginParagraph) originalParagraph.Clone();

            editedParagraph.Caption = textBoxCaption.Text;

            ReadFromPropertyPageControls();

            // Without Admin, the clone keeps the original grants and owner, so GrantsDirty and
            // OwnerDirty stay false.
            if (originalParagraph.Permissions[NGObject.GrantAction.Admin])
            {
                editedParagraph.Grants = editorGrants.Grants;
                editedParagraph.Owner = editorGrants.Owner;
                editedParagraph.OwnerGroup = editorGrants.OwnerGroup;
            }

            editedParagraph.Keywords = textBoxKeywords.Text;
            editedParagraph.VisibleFrom = checkBoxVisibleFrom.IsChecked == true ? dateTimeVisibleFrom.Value : DateTime.MinValue;
            editedParagraph.VisibleTo = checkBoxVisibleTo.IsChecked == true ? dateTimeVisibleTo.Value : DateTime.MinValue;
            editedParagraph.Hide = checkBoxHide.IsChecked == true;
            editedParagraph.Level = levelSelector.SelectedLevel;
            editedParagraph.HideMobile = checkBoxHideMobile.IsChecked == true;
            editedParagraph.HideDesktop = checkBoxHideDesktop.IsChecked == true;

            editedParagraph.HideCaption = checkBoxHideCaption.IsChecked == true;

            editedParagraph.IsAnchor = checkBoxIsAnchor.IsChecked == true;
            editedParagraph.AnchorText = textBoxAnchorText.Text;

            // An empty width box becomes 100; an empty max-width box becomes -1 (no maximum).
            if (textBoxParagraphWidth.Value == null)
                editedParagraph.ParagraphWidth = 100;
            else
                editedParagraph.ParagraphWidth = textBoxParagraphWidth.Value.Value;

            if (textBoxParagraphMaxWidth.Value == null)
                editedParagraph.ParagraphMaxWidth = -1;
            else
                editedParagraph.ParagraphMaxWidth = textBoxParagraphMaxWidth.Value.Value;

            editedParagraph.ParagraphAlign = (NGPluginParagraph.ParagraphAligns)comboBoxParagraphAlign.SelectedValue;
            editedParagraph.ParagraphCaptionAlign = (NGPluginParagraph.CaptionAligns)comboBoxCaptionAlign.SelectedValue;
            editedParagraph.ParagraphCaptionColor = colorSelectorCaptionColor.SelectedColor;
            // Validate has already rejected an empty margin, so Value is non-null here.
            editedParagraph.MarginBottom = textBoxBottom.Value.Value;
        }

        void ReadFromPropertyPageControls()
        {
            foreach (NGPluginParagraphPropertyPageControl propertyPageControl in this.propertyPageControls)
                propertyPageControl.ReadFromControls(editedParagraph);
        }

        /// <summary>
        /// Checks run in order and stop at the first failure, which selects the relevant tab and
        /// focuses its field. For example, with both dates checked and To equal to From, the check
        /// fails because it uses &lt;=.
        /// </summary>
        bool Validate()
        {
            if (checkBoxVisibleFrom.IsChecked == true && checkBoxVisibleTo.IsChecked == true && dateTimeVisibleTo.Value <= dateTimeVisibleFrom.Value)
            {
                tabItemVisibility.IsSelected = true;
                MessageBox.Show((string)this.FindResource("IllegalTimespan"), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                dateTimeVisibleFrom.Focus();
                return false;
            }

            if (textBoxBottom.Value == null)
            {
                tabItemCommon.IsSelected = true;

                MessageBox.Show((string)this.FindResource("IllegalMargin"), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                textBoxBottom.Focus();
                textBoxBottom.FocusEx();
                return false;
            }

            if (!ValidatePropertyPages())
                return false;

            return true;
        }

        /// <summary>
        /// Each page is first validated with false; the first one that fails gets its tab selected
        /// and is validated again with true. Its Parent is the TabItem, because
        /// CreateProperyPageTabs set the control as the tab's content.
        /// </summary>
        bool ValidatePropertyPages()
        {
            foreach (NGPluginParagraphPropertyPageControl propertyPageControl in this.propertyPageControls)
                if (!propertyPageControl.Validate(false))
                {
                    tabControlParagraph.SelectedItem = propertyPageControl.Parent;
                    propertyPageControl.Validate(true);
                    return false;
                }

            return true;
        }

        bool GrantsDirty()
        {
            // Without Admin permission, grants never count as changed.
            return originalParagraph.Permissions[NGObject.GrantAction.Admin] && !originalParagraph.CompareGrantsTo(editedParagraph);
        }

        bool OwnerDirty()
        {
            // Same Admin gate as GrantsDirty, applied to owner and owner group.
            return originalParagraph.Permissions[NGObject.GrantAction.Admin] && !originalParagraph.CompareOwnershipTo(editedParagraph);
        }

        bool PropertiesDirty()
        {
            return !originalParagraph.ComparePropertiesTo(editedParagraph);
        }

        /// <summary>
        /// Accept uses this result to decide between queueing a save and closing without one.
        /// </summary>
        bool IsDirty()
        {
            return
                GrantsDirty() ||
                OwnerDirty() ||
                PropertiesDirty();
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Shows the help for this window.
            NGUI.ShowHelpForWindow(this, false);
        }

        /// <summary>
        /// Selects the whole text on focus, so typing replaces it.
        /// </summary>
        private void textBoxName_GotFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            Accept();
        }

        /// <summary>
        /// Tabs are created before the load is queued, so the success callback can fill them.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            CreateProperyPageTabs();
            LoadPlugin(false);
        }

        /// <summary>
        /// Retry passes force true; the first load from Window_Loaded passes false.
        /// </summary>
        void LoadPlugin(bool force)
        {
            this.LoadState = NGObject.LoadStates.Loading;
            Session.ParagraphController.QueueLoadPlugin(originalParagraph, force,
                delegate (NGPluginParagraph loadedParagraph) { OnLoadPluginSuccess(loadedParagraph); },
                delegate (Exception ex) { OnLoadPluginError(ex); });
        }

        /// <summary>
        /// Fills the controls from originalParagraph after leaving Loading state.
        /// </summary>
        void OnLoadPluginSuccess(NGPluginParagraph loadedParagraph)
        {
            this.LoadState = NGObject.LoadStates.Normal;
            WriteToControls();
        }

        /// <summary>
        /// The overlay shows the exception, and its retry event calls LoadPlugin(true).
        /// </summary>
        void OnLoadPluginError(Exception ex)
        {
            this.LoadState = NGObject.LoadStates.Error;
            loadStateChrome.LoadExpection = ex;
        }

        private void loadStateChrome_RetryClicked()
        {
            LoadPlugin(true);
        }

        /// <summary>
        /// Blocks every close, including Cancel and the title bar, while a queued load or save is
        /// pending. In Error or Normal state the window may close.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (loadState == NGObject.LoadStates.Loading ||
                loadState == NGObject.LoadStates.Saving)
                e.Cancel = true;
        }

        /// <summary>
        /// Enables the date picker only while its checkbox is checked.
        /// </summary>
        private void checkBoxVisibleFrom_Click(object sender, RoutedEventArgs e)
        {
            dateTimeVisibleFrom.IsEnabled = checkBoxVisibleFrom.IsChecked == true;
        }

        private void checkBoxVisibleTo_Click(object sender, RoutedEventArgs e)
        {
            dateTimeVisibleTo.IsEnabled = checkBoxVisibleTo.IsChecked == true;
        }

        /// <summary>
        /// Returns true only when a save succeeded. A cancel, an error followed by Cancel, or an
        /// edit with no changes all return false.
        /// </summary>
        public static bool EditParagraph(NGPluginParagraph paragraph, int propertyPageIndex, NGSession session)
        {
            WindowEditParagraph editParagraphWindow = new WindowEditParagraph(session, paragraph, propertyPageIndex);
            editParagraphWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            if (editParagraphWindow.ShowDialog() == true)
                return true;
            else
                return false;
        }

        public static bool EditParagraph(NGPluginParagraph paragraph, int propertyPageIndex, NGSession session, Window owner)
        {
            WindowEditParagraph editParagraphWindow = new WindowEditParagraph(session, paragraph, propertyPageIndex);
            editParagraphWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            editParagraphWindow.Owner = owner;

            if (editParagraphWindow.ShowDialog() == true)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Resolves the owner window from the control and centres the dialog on it.
        /// </summary>
        public static bool EditParagraph(NGPluginParagraph paragraph, int propertyPageIndex, NGSession session, Control ownerControl)
        {
            return EditParagraph(paragraph, propertyPageIndex, session, NGUI.GetParentWindow(ownerControl));
        }

        /// <summary>
        /// -1 preselects no plugin tab.
        /// </summary>
        public static bool EditParagraph(NGPluginParagraph paragraph, NGSession session)
        {
            return EditParagraph(paragraph, -1, session);
        }

        public static bool EditParagraph(NGPluginParagraph paragraph, NGSession session, Window owner)
        {
            return EditParagraph(paragraph, -1, session, owner);
        }

        public static bool EditParagraph(NGPluginParagraph paragraph, NGSession session, Control ownerControl)
        {
            return EditParagraph(paragraph, -1, session, ownerControl);
        }

        /// <summary>
        /// Hide on mobile and hide on desktop are mutually exclusive. The null check is needed
        /// because Checked can fire during InitializeComponent, before the other checkbox field is
        /// assigned.
        /// </summary>
        private void checkBoxHideMobile_Checked(object sender, RoutedEventArgs e)
        {
            if (checkBoxHideDesktop != null && checkBoxHideDesktop.IsChecked == true)
                checkBoxHideDesktop.IsChecked = false;
        }

        /// <summary>
        /// Mirror of checkBoxHideMobile_Checked, clearing the mobile box when the desktop box is
        /// checked.
        /// </summary>
        private void checkBoxHideDesktop_Checked(object sender, RoutedEventArgs e)
        {
            if (checkBoxHideMobile != null && checkBoxHideMobile.IsChecked == true)
                checkBoxHideMobile.IsChecked = false;
        }

        private void ButtonBottom_Click(object sender, RoutedEventArgs e)
        {
            // Preset buttons carry their margin in Tag, which must hold a boxed int or the cast
            // throws.
            textBoxBottom.Value = (int)((Button)sender).Tag;
        }
    }
}
