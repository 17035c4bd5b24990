/*
 * Modal dialog for editing a phone layout's settings. Once content is rendered it selects the
 * common properties and queues a load through the settings controller, and the result fills the
 * layout control. Selection in the element list sets each container's selection state. It also
 * rebuilds the property grid, which shows only the properties every selected container shares. OK
 * and Apply compare a fresh snapshot of the layout with the controller's settings and queue a save
 * only when they differ. LoadState disables the accept buttons while a load or save is pending,
 * and closing with unsaved changes prompts the user.
 */
using System;
using System.Windows;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Input;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginLayoutPhoneNS
{
    /// <summary>
    /// Interaction logic for WindowConfigLayout.xaml
    /// </summary>
    public partial class WindowConfigLayout : Window
    {
        #region Dependency Properties
        public static readonly DependencyProperty SettingsControllerProperty = DependencyProperty.Register("SettingsController", typeof(NGSettingsController<NGPluginLayoutPhoneSettings>), typeof(WindowConfigLayout), new UIPropertyMetadata(null));
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowConfigLayout), new UIPropertyMetadata(null));
        #endregion

        #region Constructors
        public WindowConfigLayout(NGSettingsController<NGPluginLayoutPhoneSettings> settingsController, NGSession session)
        {
            // Both are assigned before InitializeComponent, so they already hold values when the
            // XAML elements are created.
            Session = session;
            SettingsController = settingsController;

            InitializeComponent();
        }
        #endregion

        #region Private Properties
        /// <summary>
        /// The controller's Settings object is the baseline IsDirty compares against and the object
        /// Accept and Apply write into before queuing a save.
        /// </summary>
        public NGSettingsController<NGPluginLayoutPhoneSettings> SettingsController
        {
            get { return (NGSettingsController<NGPluginLayoutPhoneSettings>)GetValue(SettingsControllerProperty); }
            set { SetValue(SettingsControllerProperty, value); }
        }
        /// <summary>
        /// Only Loading, Saving and Normal change the chrome and buttons; any other state is passed
        /// to the chrome but leaves visibility and the accept panel as they were.
        /// </summary>
        public NGObject.LoadStates LoadState
        {
            get
            {
                // The state lives on the chrome control itself; the window keeps no separate field
                // for it.
                return this.loadStateChrome.LoadState;
            }
            set
            {
                this.loadStateChrome.LoadState = value;
                if (value == NGObject.LoadStates.Loading || value == NGObject.LoadStates.Saving)
                {
                    this.loadStateChrome.Visibility = System.Windows.Visibility.Visible;
                    stackPanelAccept.IsEnabled = false;
                }
                else if (value == NGObject.LoadStates.Normal)
                {
                    this.loadStateChrome.Visibility = System.Windows.Visibility.Collapsed;
                    stackPanelAccept.IsEnabled = true;
                }
            }
        }
        /// <summary>
        /// standard session
        /// </summary>
        [Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns true only when DialogResult ended as true, which happens after a successful save
        /// or an OK with no changes; a null or false result gives false.
        /// </summary>
        public static bool Show(NGSettingsController<NGPluginLayoutPhoneSettings> settingsController, NGSession session)
        {
            var result = new WindowConfigLayout(settingsController, session)
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            }.ShowDialog();
            return (result.HasValue && result.Value == true);
        }
        public static bool Show(NGSettingsController<NGPluginLayoutPhoneSettings> settingsController, NGSession session, System.Windows.Window owner)
        {
            var result = new WindowConfigLayout(settingsController, session)
            {
                Owner = owner,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            }.ShowDialog();
            return (result.HasValue && result.Value == true);
        }
        /// <summary>
        /// Resolves the control's parent window and delegates to the owner overload, so the dialog
        /// centers on that window.
        /// </summary>
        public static bool Show(NGSettingsController<NGPluginLayoutPhoneSettings> settingsController, NGSession session, System.Windows.Controls.Control owner)
        {
            return Show(settingsController, session, NGUI.GetParentWindow(owner));
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// When there are changes, the dialog closes only in HandleSaveSuccess; if the save fails,
        /// HandleException returns to Normal and the dialog stays open. With no changes it closes
        /// at once.
        /// </summary>
        private void Accept()
        {
            if (IsDirty())
            {
                LoadState = NGObject.LoadStates.Saving;

                layout.SaveToSettings(SettingsController.Settings);
                SettingsController.QueueSave(HandleSaveSuccess, HandleException);
            }
            else
            {
                DialogResult = true;
            }
        }
        /// <summary>
        /// Uses the same save path as Accept but never sets DialogResult, so the dialog stays open;
        /// with no changes it does nothing.
        /// </summary>
        private void Apply()
        {
            if (IsDirty())
            {
                LoadState = NGObject.LoadStates.Saving;

                layout.SaveToSettings(SettingsController.Settings);
                SettingsController.QueueSave(HandleApplySuccess, HandleException);
            }
        }
        private void HandleApplySuccess(NGObjectChange result)
        {
            LoadState = NGObject.LoadStates.Normal;
        }
        /// <summary>
        /// Resets to Normal so the accept buttons re-enable after a failed save.
        /// </summary>
        private void HandleException(Exception ex)
        {
            NGUI.HandleException(ex);
            LoadState = NGObject.LoadStates.Normal;
        }
        /// <summary>
        /// Has the layout write into a throwaway settings object and compares that with the
        /// controller's settings, so the live settings are untouched by the check.
        /// </summary>
        private bool IsDirty()
        {
            var check = new NGPluginLayoutPhoneSettings();
            layout.SaveToSettings(check);
            
            return !check.ComparePropertiesTo(SettingsController.Settings);
        }
        /// <summary>
        /// Starts in Loading so the accept panel stays disabled until the callback returns the
        /// state to Normal.
        /// </summary>
        private void WriteToControls()
        {
            LoadState = NGObject.LoadStates.Loading;

            SettingsController.QueueLoad(HandleLoadSuccess, HandleError);
        }
        /// <summary>
        /// Load failures also return to Normal, so the controls become usable even though nothing
        /// was loaded.
        /// </summary>
        private void HandleError(Exception ex)
        {
            LoadState = NGObject.LoadStates.Normal;
            NGUI.HandleException(ex, this);
        }
        private void HandleLoadSuccess(NGPluginLayoutPhoneSettings result)
        {
            // The state goes back to Normal before the layout is filled from the loaded settings.
            LoadState = NGObject.LoadStates.Normal;
            layout.LoadFromSettings(result);
        }
        private void HandleSaveSuccess(NGObjectChange result)
        {
            // Setting DialogResult closes the window, and ShowDialog then returns true to Show.
            LoadState = NGObject.LoadStates.Normal;
            DialogResult = true;
        }
        #endregion

        #region Event Handlers
        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            HTMLHelp.DisplayTOC(NGPluginLayoutPhone.HelpFile);
        }
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            Accept();
        }
        private void listBoxElements_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The primary item (SelectedItem) gets SelectedPrimary, other selected containers get
            // Selected, and unselected ones get None; entries that are not containers are skipped.
            foreach (var item in listBoxElements.Items)
            {
                var container = item as IPropertyItemContainer;
                if (container != null)
                {
                    if (listBoxElements.SelectedItems.Contains(container))
                    {
                        if (listBoxElements.SelectedItem == container)
                        {
                            container.IsSelected = Selectable.Types.SelectedPrimary;
                        }
                        else
                        {
                            container.IsSelected = Selectable.Types.Selected;
                        }
                    }
                    else
                    {
                        container.IsSelected = Selectable.Types.None;
                    }
                }
            }

            var selectedItem = listBoxElements.SelectedItem as IPropertyItemContainer;

            // If the primary selection is not a container, the caption and grid keep their
            // previous contents.
            if (selectedItem != null)
            {
                // With three items selected, for example, the caption uses multiSelectMore with
                // the primary's caption and 2 as the count of other items.
                int caption = listBoxElements.SelectedItems.Count;
                switch (caption)
                {
                    case 0:
                        propertyGrid.Caption = "";
                        break;

                    case 1:
                        propertyGrid.Caption = selectedItem.Caption;
                        break;

                    case 2:
                        propertyGrid.Caption = string.Format((string)FindResource("multiSelectTwo"), selectedItem.Caption);
                        break;

                    default:
                        propertyGrid.Caption = string.Format((string)FindResource("multiSelectMore"), selectedItem.Caption, listBoxElements.SelectedItems.Count - 1);
                        break;
                }

                // The AppStarting cursor shows while the grid is rebuilt; setting it to null at
                // the end restores the default.
                Cursor = Cursors.AppStarting;

                propertyGrid.Clear();

                // A property of the primary item is shown only if every selected container has an
                // item with the same Id. For example, primary A {1,2,3} with B {2,3,4} shows 2 and
                // 3, using A's instances.
                foreach (var item in selectedItem.PropertyItems)
                {
                    bool allSelectedContainContainsProperty = true;

                    // foreach element selected a property should only be shown if the id is the same...
                    foreach (var item2 in listBoxElements.SelectedItems)
                    {
                        var container = item2 as IPropertyItemContainer;

                        bool thisSelectedContainContainsProperty = false;
                        foreach (var item3 in container.PropertyItems)
                        {
                            if (item3.Id == item.Id)
                            {
                                thisSelectedContainContainsProperty = true;
                                break;
                            }
                        }

                        if (!thisSelectedContainContainsProperty)
                        {
                            allSelectedContainContainsProperty = false;
                            break;
                        }
                    }

                    if (allSelectedContainContainsProperty)
                    {
                        propertyGrid.AddPropertyItem(item);
                    }
                }

                Cursor = null;
            }
        }
        private void layout_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Looks for the LayoutElement that contains the clicked element; when there is none
            // and the click landed directly on a Grid, it takes a ContentContainer child of that
            // Grid instead.
            IPropertyItemContainer container = NGUI.GetParent<LayoutElement>((DependencyObject)e.OriginalSource);
            if (container == null)
            {
                var gridLike = e.OriginalSource as System.Windows.Controls.Grid;
                if (gridLike != null)
                {
                    container = NGUI.GetChild<ContentContainer>(gridLike);
                }
            }

            if (container != null)
            {
                
                // The modifiers must equal Control or Shift exactly, so holding both keys gives
                // neither value and the click replaces the selection.
                if (Keyboard.Modifiers == ModifierKeys.Control || Keyboard.Modifiers == ModifierKeys.Shift)
                {
                    // add this container to selection...
                    if (!listBoxElements.SelectedItems.Contains(container))
                    {
                        listBoxElements.SelectedItems.Add(container);
                    }
                }
                else
                {
                    listBoxElements.SelectedItems.Clear();
                    listBoxElements.SelectedItem = container;
                    // Scrolling brings the clicked container into view in the list.
                    listBoxElements.ScrollIntoView(container);
                }
            }
            else            
            {
                // A click outside any container selects the common properties.
                listBoxElements.SelectedItems.Clear();
                listBoxElements.SelectedItem = layout.CommonProperties;
            }
        }
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // The common properties are selected before the load starts, so the grid already shows
            // them while loading.
            listBoxElements.SelectedItem = layout.CommonProperties;
            WriteToControls();
        }
        private void buttonOpen_Click(object sender, RoutedEventArgs e)
        {
            layout.Open();
        }
        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            layout.Save();
        }
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The prompt appears only when no DialogResult has been set yet, as when the window's
            // close button is used, and the layout differs from the settings.
            if (!DialogResult.HasValue && IsDirty())
            {
                var result = MessageBox.Show((string)FindResource("requestSave"), Title, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                switch (result)
                {
                    // Cancel keeps the window open with the edits intact.
                    case MessageBoxResult.Cancel:
                        {
                            e.Cancel = true;
                        }
                        break;

                    case MessageBoxResult.Yes:
                        {
                            // This close is cancelled; Accept then saves, and HandleSaveSuccess
                            // closes the window by setting DialogResult. Answering No lets the
                            // close continue without saving.
                            e.Cancel = true;
                            Accept();
                        }
                        break;
                }
            }
        }
        private void layout_SelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
        {
            // Mirrors a selection made in the layout into the list, which raises the list's
            // SelectionChanged handler and rebuilds the grid.
            listBoxElements.SelectedItem = e.SelectedContainer;
        }
        private void MenuItemSelectAll_Click(object sender, RoutedEventArgs e)
        {
            // Selecting everything runs the SelectionChanged handler, so the grid shows only
            // properties shared by all containers.
            listBoxElements.SelectAll();
        }
        private void buttonApply_Click(object sender, RoutedEventArgs e)
        {
            // Apply saves without closing, so the user can keep editing after a successful save.
            Apply();
        }
        #endregion
    }
}
