/*
 * Modal dialog that edits the flex layout settings held by a settings controller. On first render
 * it selects the common-properties entry and queues an asynchronous load, and the success handler
 * fills the layout control. OK and Apply copy the current settings, write the layout into them and
 * queue a save; a failed save restores the copy, and OK closes the window only once the save
 * succeeds. LoadState shows an overlay and disables the accept buttons while loading or saving,
 * and closing is refused during a save. The list box and the layout control share one selection,
 * and the property grid shows only the properties that every selected element has.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalvaRo.UI;
using System.ComponentModel;
using ZalvaRo;

namespace NGPluginLayoutFlexNS
{
    /// <summary>
    /// Interaction logic for WindowConfigLayout.xaml
    /// </summary>
    public partial class WindowConfigLayout : Window
    {
        #region "Constructor"

        public WindowConfigLayout(ZalvaRo.NGSettingsController<NGPluginLayoutFlexSettings> settingsController, NGSession session)
        {
            // Session and controller are assigned before InitializeComponent, so both are already
            // set when the markup content is created.
            this.Session = session;
            this.SettingsController = settingsController;
            InitializeComponent();
        }

        #endregion
        #region "Dependency properties"

        // Using a DependencyProperty as the backing store for SettingsController.
        public static readonly DependencyProperty SettingsControllerProperty =
            DependencyProperty.Register("SettingsController", typeof(NGSettingsController<NGPluginLayoutFlexSettings>),
            typeof(WindowConfigLayout), new UIPropertyMetadata(null));
        // Using a DependencyProperty as the backing store for Session.
        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession),
            typeof(WindowConfigLayout), new UIPropertyMetadata(null));

        #endregion
        #region "Properties"

        /// <summary>
        /// Accept, Apply, IsDirty and WriteToControls all reach the settings through this property.
        /// </summary>
        public ZalvaRo.NGSettingsController<NGPluginLayoutFlexSettings> SettingsController
        {
            get { return (ZalvaRo.NGSettingsController<NGPluginLayoutFlexSettings>)GetValue(SettingsControllerProperty); }
            set { SetValue(SettingsControllerProperty, value); }
        }


        /// <summary>
        /// Only Normal, Loading and Saving change the overlay; any other state is passed to the
        /// chrome but leaves visibility and the accept buttons as they were.
        /// </summary>
        public NGObject.LoadStates LoadState
        {
            // There is no separate field: the chrome stores the state, so Window_Closing reads
            // back whatever was last assigned here.
            get { return loadStateChrome.LoadState; }
            set
            {
                loadStateChrome.LoadState = value;
                switch (value)
                {
                    case NGObject.LoadStates.Normal:
                        this.loadStateChrome.Visibility = Visibility.Collapsed;
                        this.stackPanelAccept.IsEnabled = true;
                        break;
                    case NGObject.LoadStates.Loading:
                    case NGObject.LoadStates.Saving:
                        this.loadStateChrome.Visibility = Visibility.Visible;
                        this.stackPanelAccept.IsEnabled = false;
                        break;
                }
            }
        }

        [Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        #endregion
        #region "Methods"

        /// <summary>
        /// Returns true only if the dialog ends with DialogResult true, after OK with no changes or
        /// after a successful save; answering No on close leaves DialogResult null, giving false.
        /// </summary>
        public static bool Show(NGSettingsController<NGPluginLayoutFlexSettings> settingsController, NGSession session)
        {
            WindowConfigLayout window = new WindowConfigLayout(settingsController, session);
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            return (window.ShowDialog() == true);
        }

        public static bool Show(NGSettingsController<NGPluginLayoutFlexSettings> settingsController, NGSession session, Window owner)
        {
            WindowConfigLayout window = new WindowConfigLayout(settingsController, session);
            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return (window.ShowDialog() == true);
        }

        /// <summary>
        /// Finds the window that hosts the control and delegates to the owner-window overload, so
        /// the dialog centres on that window.
        /// </summary>
        public static bool Show(NGSettingsController<NGPluginLayoutFlexSettings> settingsController, NGSession session, Control owner)
        {
            Window window = NGUI.GetParentWindow(owner);
            return WindowConfigLayout.Show(settingsController, session, window);
        }

        #endregion
        #region "Eventhandler"

        /// <summary>
        /// With no changes it sets DialogResult at once, which closes the dialog. Otherwise the
        /// controller's settings are edited in place before the save runs, so the old values are
        /// copied first and copied back if the save fails.
        /// </summary>
        private void Accept()
        {
            if (IsDirty())
            {
                // Saving disables the accept buttons and makes Window_Closing refuse to close
                // until a success or error callback sets the state back to Normal.
                this.LoadState = NGObject.LoadStates.Saving;
                NGPluginLayoutFlexSettings previousSettings = new NGPluginLayoutFlexSettings();
                this.SettingsController.Settings.ClonePropertiesTo(previousSettings);
                this.layout.SaveToSettings(this.SettingsController.Settings);
                this.SettingsController.QueueSave(
                    new NGQueuedTask.SuccessDelegate<NGObjectChange>(this.HandleSaveSuccess),
                    delegate (Exception x)
                    {
                        previousSettings.ClonePropertiesTo(this.SettingsController.Settings);
                        this.HandleException(x);
                    });
            }
            else
            {
                this.DialogResult = true;
            }
        }

        /// <summary>
        /// Same save sequence as Accept, but its success handler only clears the overlay and keeps
        /// the window open; with no changes nothing happens.
        /// </summary>
        private void Apply()
        {
            if (IsDirty())
            {

                this.LoadState = NGObject.LoadStates.Saving;
                NGPluginLayoutFlexSettings previousSettings = new NGPluginLayoutFlexSettings();
                this.SettingsController.Settings.ClonePropertiesTo(previousSettings);
                this.layout.SaveToSettings(this.SettingsController.Settings);
                this.SettingsController.QueueSave(
                    new NGQueuedTask.SuccessDelegate<NGObjectChange>(this.HandleApplySuccess),
                    delegate (Exception x)
                    {
                        previousSettings.ClonePropertiesTo(this.SettingsController.Settings);
                        this.HandleException(x);
                    });
            }
        }

        /// <summary>
        /// Used by the save error callbacks after the old settings are restored; resetting to
        /// Normal re-enables the buttons and lets the window close again.
        /// </summary>
        private void HandleException(Exception ex)
        {
            NGUI.HandleException(ex);
            this.LoadState = NGObject.LoadStates.Normal;
        }

        /// <summary>
        /// Builds a throwaway settings object from the layout's current state and compares it with
        /// the controller's settings, so edits since the last load or save are found without
        /// tracking individual changes.
        /// </summary>
        private bool IsDirty()
        {
            NGPluginLayoutFlexSettings s = new NGPluginLayoutFlexSettings();
            this.layout.SaveToSettings(s);
            return (!s.ComparePropertiesTo(this.SettingsController.Settings));
        }

        /// <summary>
        /// Called from Window_ContentRendered; the Loading overlay stays until HandleLoadSuccess or
        /// HandleError runs.
        /// </summary>
        private void WriteToControls()
        {
            this.LoadState = NGObject.LoadStates.Loading;
            this.SettingsController.QueueLoad(
                new NGQueuedTask.SuccessDelegate<NGPluginLayoutFlexSettings>(this.HandleLoadSuccess),
                new NGQueuedTask.ErrorDelegate(this.HandleError));
        }

        #endregion
        #region "Eventhandler"

        private void HandleError(Exception ex)
        {
            this.LoadState = NGObject.LoadStates.Normal;
            NGUI.HandleException(ex, this);
        }

        private void HandleLoadSuccess(NGPluginLayoutFlexSettings result)
        {
            this.LoadState = NGObject.LoadStates.Normal;
            this.layout.LoadFromSettings(result);
        }

        private void HandleSaveSuccess(NGObjectChange result)
        {
            // The state must leave Saving before DialogResult is set, because setting it closes
            // the window and Window_Closing would otherwise cancel that close.
            this.LoadState = NGObject.LoadStates.Normal;
            this.DialogResult = true; // close window if save was successful
        }

        private void HandleApplySuccess(NGObjectChange result)
        {
            this.LoadState = NGObject.LoadStates.Normal;
        }

        #endregion
        #region "Eventhandler"

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            HTMLHelp.DisplayTOC(NGPluginLayoutFlex.HelpFile);
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            this.Accept();
        }

        /// <summary>
        /// Marks each listed container: SelectedPrimary for SelectedItem, Selected for the other
        /// selected items and None for the rest, then rebuilds the caption and property grid from
        /// the primary item.
        /// </summary>
        private void listBoxElements_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // select first element in listview and the rest as multiselect
            foreach (object o in listBoxElements.Items)
            {
                IPropertyItemContainer s = o as IPropertyItemContainer;
                if (s != null)
                {
                    if (listBoxElements.SelectedItems.Contains(s))
                    {
                        if (listBoxElements.SelectedItem == s) s.IsSelected = Selectable.Types.SelectedPrimary;
                        else s.IsSelected = Selectable.Types.Selected;
                    }
                    else s.IsSelected = Selectable.Types.None;
                }
            }
            IPropertyItemContainer container = listBoxElements.SelectedItem as IPropertyItemContainer;

            if (container != null)
            {
                // breadcrumb
                switch (listBoxElements.SelectedItems.Count)
                {
                    case 0:
                        propertyGrid.Caption = "";
                        break;
                    case 1:
                        propertyGrid.Caption = container.Caption;
                        break;
                    case 2:
                        propertyGrid.Caption = string.Format((string)(this.FindResource("multiSelectTwo")), container.Caption);
                        break;
                    default:
                        // For example, with three items selected, the format receives the primary
                        // caption and 2, the count of the other selected items.
                        propertyGrid.Caption = string.Format((string)(this.FindResource("multiSelectMore")), container.Caption, listBoxElements.SelectedItems.Count - 1);
                        break;
                }
                // fill PropertyGrid with common properties

                this.Cursor = Cursors.AppStarting;
                // A property of the primary item is kept only if every selected item has one with
                // the same Id, and the primary's own instance is added. For example, with A, B and
                // C on the primary and A and C on another item, the grid shows A and C.
                this.propertyGrid.Clear();
                foreach (PropertyItem prop in container.PropertyItems)
                {
                    bool commonProperty = true;
                    foreach (object o in listBoxElements.SelectedItems)
                    {
                        IPropertyItemContainer s = o as IPropertyItemContainer;
                        bool found = false;
                        foreach (PropertyItem p in s.PropertyItems)
                        {
                            if (p.Id == prop.Id)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            commonProperty = false;
                            break;
                        }
                    }
                    if (commonProperty)
                    {
                        this.propertyGrid.AddPropertyItem(prop);
                    }
                }
                // Setting the cursor to null gives back the normal cursor after the AppStarting
                // busy cursor shown while filling.
                this.Cursor = null;
            }
        }

        /// <summary>
        /// Finds the LayoutElement that contains the clicked visual; if there is none and the click
        /// landed on a Grid itself, it uses the ContentContainer inside that Grid.
        /// </summary>
        private void layout_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // locate the object clicked
            IPropertyItemContainer se = NGUI.GetParent<LayoutElement>((DependencyObject)e.OriginalSource);
            if (se == null)
            {
                // check for content
                Grid contentContainer = e.OriginalSource as Grid;
                if (contentContainer != null)
                    se = NGUI.GetChild<ContentContainer>(contentContainer);
            }
            if (se != null)
            {
                // SE clicked
                if (Keyboard.Modifiers == ModifierKeys.Control || Keyboard.Modifiers == ModifierKeys.Shift)
                {
                    // add to selection
                    if (!(listBoxElements.SelectedItems.Contains(se))) listBoxElements.SelectedItems.Add(se);
                }
                else
                {
                    // select by listbox must not call clear selection
                    // this is done by the collapse method in the nodes
                    listBoxElements.SelectedItems.Clear();
                    listBoxElements.SelectedItem = se;
                    listBoxElements.ScrollIntoView(se);
                }
            }
            else
            {
                // default selection
                listBoxElements.SelectedItems.Clear();
                // A click outside any element falls back to the common-properties entry, so the
                // grid is never left empty.
                listBoxElements.SelectedItem = layout.CommonProperties;
            }
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // The entry is selected first so the grid shows the common properties while the
            // settings are still loading.
            listBoxElements.SelectedItem = layout.CommonProperties;
            WriteToControls();
        }

        private void buttonOpen_Click(object sender, RoutedEventArgs e)
        {
            // Open and Save are handed to the layout control; neither changes the controller's
            // settings or LoadState here.
            this.layout.Open();
        }


        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            this.layout.Save();
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // A pending save still sets DialogResult when it finishes, so the window cannot close
            // before then.
            if (this.LoadState == NGObject.LoadStates.Saving)
            {
                e.Cancel = true;
                return;
            }

            // DialogResult already has a value after OK, so the window closes without asking.
            if (!this.DialogResult.HasValue)
            {
                // ask what to do with individual changes
                if (IsDirty())
                {
                    switch (MessageBox.Show((string)this.FindResource("requestSave"), this.Title, MessageBoxButton.YesNoCancel, MessageBoxImage.Question))
                    {
                        case MessageBoxResult.No:
                            break;
                        case MessageBoxResult.Cancel:
                            e.Cancel = true;
                            break;
                        // Yes cancels this close and runs Accept; once the queued save succeeds,
                        // HandleSaveSuccess sets DialogResult, which closes the window. No lets
                        // the window close and drops the changes.
                        case MessageBoxResult.Yes:
                            e.Cancel = true;
                            this.Accept();
                            break;
                    }
                }
            }
        }

        private void layout_SelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
        {
            // Selection made in the layout is mirrored into the list box, which raises
            // SelectionChanged when the item is different and so refreshes the grid.
            listBoxElements.SelectedItem = e.SelectedContainer;
        }

        private void MenuItemSelectSiblings_Click(object sender, RoutedEventArgs e)
        {
            // Selects every layout item whose Indent equals that of the primary item, the primary
            // item included, and replaces any earlier selection.
            IPropertyItemContainer container = listBoxElements.SelectedItem as IPropertyItemContainer;
            if (container != null)
            {
                listBoxElements.SelectedItems.Clear();
                foreach (IPropertyItemContainer o in layout.Items)
                {
                    if (o.Indent == container.Indent) listBoxElements.SelectedItems.Add(o);
                }
            }
        }

        private void MenuItemSelectAll_Click(object sender, RoutedEventArgs e)
        {
            listBoxElements.SelectAll();
        }

        private void buttonApply_Click(object sender, RoutedEventArgs e)
        {
            this.Apply();
        }



        #endregion

    }
}
