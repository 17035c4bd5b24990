/*
 * Dialog that edits the plugin's layout settings through a settings controller: once the window is
 * rendered, it selects the common properties and queues an asynchronous load, and the loaded
 * result is pushed into the layout control. The element list box and the layout control share one
 * selection, and each selection change marks the selected elements and refills the property grid
 * with the properties that every selected element has. OK and Apply take a copy of the current
 * settings, write the layout into them and queue a save, and they copy the old values back if the
 * save fails. LoadState locks the accept panel while a load or save is pending, and closing is
 * blocked during a save or asks first when there are unsaved edits.
 */
using Microsoft.Win32;
using ZalvaRo.UI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NGPluginLayoutFlexRNS
{
    /// <summary>
    /// Interaktionslogik für WindowConfigLayout.xaml
    /// </summary>
    public partial class WindowConfigLayout : Window
    {

        /// <summary>
        /// Backing store for SettingsController, with a default of null until the constructor fills
        /// it.
        /// </summary>
        public static readonly DependencyProperty SettingsControllerProperty = DependencyProperty.Register(nameof(SettingsController), typeof(ZalvaRo.NGSettingsController<NGPluginLayoutFlexRSettings>), typeof(WindowConfigLayout), new UIPropertyMetadata(null));
        /// <summary>
        /// Backing store for Session, with a default of null until the constructor assigns it.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register(nameof(Session), typeof(ZalvaRo.NGSession), typeof(WindowConfigLayout), new UIPropertyMetadata(null));

        public WindowConfigLayout(ZalvaRo.NGSettingsController<NGPluginLayoutFlexRSettings> settingsController, ZalvaRo.NGSession session)
        {
            // Both properties are set before InitializeComponent, so they already hold values when
            // the elements declared in the XAML are created.
            Session = session;
            SettingsController = settingsController;

            InitializeComponent();
        }

        public ZalvaRo.NGSettingsController<NGPluginLayoutFlexRSettings> SettingsController { get => (ZalvaRo.NGSettingsController<NGPluginLayoutFlexRSettings>)GetValue(SettingsControllerProperty); set => SetValue(SettingsControllerProperty, value); }

        /// <summary>
        /// Mirrors the busy chrome's state and ties the UI to it. Normal hides the chrome and
        /// enables the accept panel, while Loading and Saving show the chrome and disable the
        /// panel. A value the switch does not list only updates the chrome, and visibility and
        /// enablement stay as they were.
        /// </summary>
        public ZalvaRo.NGObject.LoadStates LoadState
        {
            get
            {
                return loadStateChrome.LoadState;
            }
            set
            {
                loadStateChrome.LoadState = value;

                switch (value)
                {
                    case ZalvaRo.NGObject.LoadStates.Normal:
                        // Hidden rather than Collapsed, so the chrome keeps its place in the
                        // layout.
                        loadStateChrome.Visibility = Visibility.Hidden;
                        stackPanelAccept.IsEnabled = true;
                        break;

                    case ZalvaRo.NGObject.LoadStates.Loading:
                    case ZalvaRo.NGObject.LoadStates.Saving:
                        loadStateChrome.Visibility = Visibility.Visible;
                        stackPanelAccept.IsEnabled = false;
                        break;
                }
            }
        }

        [System.ComponentModel.Category("Common Properties")]
        public ZalvaRo.NGSession Session { get => (ZalvaRo.NGSession)GetValue(SessionProperty); set => SetValue(SessionProperty, value); }

        /// <summary>
        /// Shows the dialog modally, centred on screen. It returns true only when the window closes
        /// with DialogResult true, which happens after a successful save or after OK with nothing
        /// changed.
        /// </summary>
        public static bool Show(ZalvaRo.NGSettingsController<NGPluginLayoutFlexRSettings> settingsController, ZalvaRo.NGSession session)
        {
            WindowConfigLayout window = new WindowConfigLayout(settingsController, session);

            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            return window.ShowDialog() == true;
        }

        /// <summary>
        /// Same as the screen-centred overload, but the dialog is owned by the given window and
        /// centred on it.
        /// </summary>
        public static bool Show(ZalvaRo.NGSettingsController<NGPluginLayoutFlexRSettings> settingsController, ZalvaRo.NGSession session, Window owner)
        {
            WindowConfigLayout window = new WindowConfigLayout(settingsController, session);

            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            return window.ShowDialog() == true;
        }

        public static bool Show(ZalvaRo.NGSettingsController<NGPluginLayoutFlexRSettings> settingsController, ZalvaRo.NGSession session, Control owner)
        {
            // Resolves the window that hosts the control and delegates to the owner-window
            // overload.
            return Show(settingsController, session, NGUI.GetParentWindow(owner));
        }

        /// <summary>
        /// Saves only when the layout differs from the stored settings; otherwise it closes at once
        /// with a positive result. A copy of the settings is taken before the layout is written
        /// into the live object, and the failure callback copies it back, so a failed save leaves
        /// SettingsController.Settings as it was before the click. After a save the window closes
        /// only from HandleSaveSuccess, once the queued save has finished.
        /// </summary>
        private void Accept()
        {
            if (IsDirty() == true)
            {
                LoadState = ZalvaRo.NGObject.LoadStates.Saving;
                NGPluginLayoutFlexRSettings previousSettings = new NGPluginLayoutFlexRSettings();
                SettingsController.Settings.ClonePropertiesTo(previousSettings);
                layout.SaveToSettings(SettingsController.Settings);
                SettingsController.QueueSave(HandleSaveSuccess, ex =>
                {
                    previousSettings.ClonePropertiesTo(SettingsController.Settings);
                    HandleException(ex);
                });
            }
            else
            {
                this.DialogResult = true;
            }
        }

        /// <summary>
        /// Same copy, write and queue sequence as Accept, but on success it only returns LoadState
        /// to Normal and the window stays open. When nothing has changed, it does nothing.
        /// </summary>
        private void Apply()
        {
            if (IsDirty() == true)
            {
                LoadState = ZalvaRo.NGObject.LoadStates.Saving;
                NGPluginLayoutFlexRSettings previousSettings = new NGPluginLayoutFlexRSettings();
                SettingsController.Settings.ClonePropertiesTo(previousSettings);
                layout.SaveToSettings(SettingsController.Settings);
                SettingsController.QueueSave(HandleApplySuccess, ex =>
                {
                    previousSettings.ClonePropertiesTo(SettingsController.Settings);
                    HandleException(ex);
                });
            }
        }

        private void HandleApplySuccess(ZalvaRo.NGObjectChange result)
        {
            LoadState = ZalvaRo.NGObject.LoadStates.Normal;
        }

        /// <summary>
        /// Failure path of both saves: it reports the error without an owner window, then clears
        /// the busy state so the accept panel can be used again.
        /// </summary>
        private void HandleException(Exception ex)
        {
            NGUI.HandleException(ex);
            LoadState = ZalvaRo.NGObject.LoadStates.Normal;
        }

        /// <summary>
        /// Writes the layout into a fresh settings object and compares that with the stored
        /// settings, so true means the two differ. The stored settings are not touched.
        /// </summary>
        private bool IsDirty()
        {
            NGPluginLayoutFlexRSettings test = new NGPluginLayoutFlexRSettings();

            layout.SaveToSettings(test);

            return test.ComparePropertiesTo(SettingsController.Settings) == false;
        }

        /// <summary>
        /// Starts the asynchronous load; the busy state stays until HandleLoadSuccess or
        /// HandleError runs.
        /// </summary>
        private void WriteToControls()
        {
            LoadState = ZalvaRo.NGObject.LoadStates.Loading;

            SettingsController.QueueLoad(HandleLoadSuccess, HandleError);
        }

        private void HandleError(Exception ex)
        {
            LoadState = ZalvaRo.NGObject.LoadStates.Normal;

            // Unlike HandleException, this reports the error with this window as owner.
            NGUI.HandleException(ex, this);
        }

        private void HandleLoadSuccess(NGPluginLayoutFlexRSettings result)
        {
            LoadState = ZalvaRo.NGObject.LoadStates.Normal;

            // The layout is filled only after a successful load; on error it keeps what it showed
            // before.
            layout.LoadFromSettings(result);
        }

        private void HandleSaveSuccess(ZalvaRo.NGObjectChange result)
        {
            LoadState = ZalvaRo.NGObject.LoadStates.Normal;

            // Setting DialogResult on a window opened with ShowDialog closes it, and
            // Window_Closing then sees a value and does not ask again.
            this.DialogResult = true;
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            HTMLHelp.DisplayTOC(NGPluginLayoutFlexR.HelpFile);
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            Accept();
        }

        private void buttonApply_Click(object sender, RoutedEventArgs e)
        {
            Apply();
        }

        /// <summary>
        /// Keeps each element's own selection marker in step with the list box, then rebuilds the
        /// property grid for the current selection.
        /// </summary>
        private void listBoxElements_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Set all types of selectables

            foreach (object item in listBoxElements.Items)
            {
                // Items that are not property containers are skipped and keep their marker.
                IPropertyItemContainer container = item as IPropertyItemContainer;

                if (container != null)
                {
                    if (listBoxElements.SelectedItems.Contains(container) == true)
                    {
                        // The list box's SelectedItem is the primary item; every other selected
                        // item gets the secondary marker.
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

            // Refill Properties

            IPropertyItemContainer itemContainer = listBoxElements.SelectedItem as IPropertyItemContainer;

            // When the primary item is not a container, the caption and the grid keep their
            // previous content.
            if (itemContainer != null)
            {
                switch (listBoxElements.SelectedItems.Count)
                {
                    case 0:
                        propertyGrid.Caption = "";
                        break;

                    case 1:
                        propertyGrid.Caption = itemContainer.Caption;
                        break;

                    case 2:
                        propertyGrid.Caption = string.Format((string)FindResource("multiSelectTwo"), itemContainer.Caption);
                        break;

                    default:
                        // Example: with three items selected, the caption is built from the
                        // primary item's caption and the count 2, which is the number of other
                        // selected items.
                        propertyGrid.Caption = string.Format((string)FindResource("multiSelectMore"), itemContainer.Caption, listBoxElements.SelectedItems.Count - 1);
                        break;
                }

                // Busy cursor while the grid is cleared and refilled; it is reset to the default
                // below.
                Cursor = Cursors.AppStarting;

                propertyGrid.Clear();

                // A property of the primary item is added only if every selected item has a
                // property with the same Id, so a multi-selection shows the shared properties in
                // the primary item's order. Example: a primary item with Ids A, B and C and
                // another item with B, C and D gives B and C.
                foreach (PropertyItem aktPropertyItem in itemContainer.PropertyItems)
                {
                    bool hasAktProperty = true;

                    // check property existance

                    foreach (object item in listBoxElements.SelectedItems)
                    {
                        IPropertyItemContainer container = item as IPropertyItemContainer;

                        bool found = false;

                        foreach (PropertyItem checkPropertyItem in container.PropertyItems)
                        {
                            if (checkPropertyItem.Id == aktPropertyItem.Id)
                            {
                                found = true;
                                break;
                            }
                        }

                        if (found == false)
                        {
                            hasAktProperty = false;
                            break;
                        }
                    }

                    if (hasAktProperty == true)
                    {
                        propertyGrid.AddPropertyItem(aktPropertyItem);
                    }
                }

                Cursor = null;
            }
        }

        private void layout_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Finds the layout element that contains the clicked visual. A click directly on a
            // Grid falls back to the content container inside it.
            IPropertyItemContainer itemContainer = NGUI.GetParent<LayoutElement>(e.OriginalSource as DependencyObject);

            if (itemContainer == null)
            {
                Grid grid = e.OriginalSource as Grid;

                if (grid != null)
                {
                    itemContainer = NGUI.GetChild<ContentContainer>(grid);
                }
            }

            if (itemContainer != null)
            {
                // The modifiers are compared for equality, so only Ctrl alone or Shift alone
                // extends the selection, and Ctrl+Shift together replaces it. Extending never
                // removes an item that is already selected.
                if (Keyboard.Modifiers == ModifierKeys.Control || Keyboard.Modifiers == ModifierKeys.Shift)
                {
                    if (listBoxElements.SelectedItems.Contains(itemContainer) == false)
                    {
                        listBoxElements.SelectedItems.Add(itemContainer);
                    }
                }
                else
                {
                    listBoxElements.SelectedItems.Clear();
                    listBoxElements.SelectedItem = itemContainer;
                    listBoxElements.ScrollIntoView(itemContainer);
                }
            }
            else
            {
                // A click outside any element selects the common properties entry.
                listBoxElements.SelectedItems.Clear();
                listBoxElements.SelectedItem = layout.CommonProperties;
            }
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // Preselects the common properties so the property grid has content while the settings
            // are still loading.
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

        /// <summary>
        /// Runs for every close attempt, including the one caused by setting DialogResult after a
        /// save.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A pending save still sets DialogResult when it finishes, so the window cannot close
            // before then.
            if (LoadState == ZalvaRo.NGObject.LoadStates.Saving)
            {
                e.Cancel = true;
                return;
            }

            // if not yet accepted and dirty, ask to save

            if (this.DialogResult.HasValue == false && IsDirty() == true)
            {
                MessageBoxResult result = MessageBox.Show((string)FindResource("requestSave"), Title, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);

                // Yes keeps the window open and starts the save; the window closes from
                // HandleSaveSuccess if the save succeeds and stays open with the edits if it
                // fails. No falls through, so the window closes and the edits are dropped.
                switch (result)
                {
                    case MessageBoxResult.Cancel:
                        e.Cancel = true;
                        break;

                    case MessageBoxResult.Yes:
                        e.Cancel = true;
                        Accept();
                        break;
                }
            }
        }

        private void layout_SelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
        {
            // Mirrors the layout's selection into the list box, which raises SelectionChanged and
            // refills the property grid.
            listBoxElements.SelectedItem = e.SelectedContainer;
        }

        private void MenuItemSelectAll_Click(object sender, RoutedEventArgs e)
        {
            // Selecting everything also goes through SelectionChanged, so the grid shows the
            // properties that all elements share.
            listBoxElements.SelectAll();
        }

        private void ButtonFont_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;

            object tag = button.Tag;
        }

        private void ButtonSetGlobalFont_FontFamilyClicked(object sender, FontFamilyRoutedEventArgs e)
        {
            // The text is looked up in the window's own Resources rather than through FindResource
            // as the other messages are. The layout changes only after the user confirms with OK.
            if (MessageBox.Show(string.Format((string)Resources["confirmFont"], e.FontFamily.Source), Title, MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                layout.ApplyFontFamily(e.FontFamily.Source);
            }
        }
    }
}
