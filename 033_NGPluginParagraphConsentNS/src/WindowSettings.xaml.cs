/*
 * A modal dialog that edits four colours of ConsentSettings through its own typed settings
 * controller. Loaded sets the Loading state and queues a load. Both the success and error handlers
 * return the state to Normal and copy the controller's settings into the colour pickers. OK copies
 * the pickers back, sets Saving and queues a save. A successful save closes the dialog with true,
 * and a failed one reports the error and closes it with false. While the state is anything but
 * Normal, the wait cursor shows and the main panel is disabled.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphConsentNS
{
    public partial class WindowSettings : Window
    {
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(ZalvaRo.NGSession), typeof(WindowSettings), new UIPropertyMetadata(null));

        NGSettingsController<ConsentSettings> settingsController;

        /// <summary>
        /// Normal means idle; any other state shows the wait cursor and disables the OK and
        /// Cancel row so a second load or save can't be queued.
        /// </summary>
        NGObject.LoadStates loadState = NGObject.LoadStates.Normal;
        /// <summary>
        /// The setter acts only on a change. For example, Loading to Normal clears Cursor back to
        /// inherited and re-enables stackPanelMain, while setting Normal twice does nothing.
        /// </summary>
        NGObject.LoadStates LoadState
        {
            get => loadState;
            set
            {
                if (loadState != value)
                {
                    loadState = value;

                    Cursor = (loadState == NGObject.LoadStates.Normal) ? null : Cursors.Wait;
                    stackPanelMain.IsEnabled = (loadState == NGObject.LoadStates.Normal);
                }
            }
        }

        [Category("Common Properties")]
        public ZalvaRo.NGSession Session
        {
            get => (ZalvaRo.NGSession)GetValue(SessionProperty);
            set => SetValue(SessionProperty, value);
        }

        public WindowSettings(ZalvaRo.NGSession session)
        {
            Session = session;

            // This controller is separate from the session's site settings controller and is typed
            // to this plugin's ConsentSettings.
            settingsController = new NGSettingsController<ConsentSettings>(session);

            InitializeComponent();
        }

        public static bool Show(ZalvaRo.NGSession session)
        {
            return new WindowSettings(session) { WindowStartupLocation = WindowStartupLocation.CenterScreen }.ShowDialog() == true;
        }

        public static bool Show(ZalvaRo.NGSession session, Window owner)
        {
            return new WindowSettings(session) { Owner = owner, WindowStartupLocation = WindowStartupLocation.CenterOwner }.ShowDialog() == true;
        }

        public static bool Show(ZalvaRo.NGSession session, Control owner)
        {
            return Show(session, NGUI.GetParentWindow(owner));
        }

        /// <summary>
        /// The controls are filled from settingsController.Settings, not from the argument.
        /// </summary>
        public void HandleLoadSuccess(ConsentSettings loadedSettings)
        {
            LoadState = NGObject.LoadStates.Normal;

            WriteToControls();
        }

        public void HandleLoadError(Exception ex)
        {
            LoadState = NGObject.LoadStates.Normal;

            NGUI.HandleException(ex);

            // Even after a failed load, the controls are filled from whatever Settings the
            // controller holds, so the dialog stays usable.
            WriteToControls();
        }

        void Accept()
        {
            if (Validate())
            {
                // Write the results back to the settings document

                ReadFromControls();

                // Save the document back

                LoadState = NGObject.LoadStates.Saving;

                // The Saving state set just above keeps the panel disabled until one of the save
                // handlers resets it.
                settingsController.QueueSave(HandleSaveSuccess, HandleSaveError);
            }
        }

        void HandleSaveSuccess(NGObjectChange change)
        {
            LoadState = NGObject.LoadStates.Normal;

            // Setting DialogResult closes the modal window, so Show returns true.
            DialogResult = true;
        }

        void HandleSaveError(Exception ex)
        {
            LoadState = NGObject.LoadStates.Normal;

            NGUI.HandleException(ex);

            // Unlike a failed save in the exceptions dialog, which leaves it open, a failed save
            // here closes the window with false.
            DialogResult = false;
        }

        /// <summary>
        /// ReadFromControls mirrors these four assignments in reverse, so a field added to one must
        /// be added to the other.
        /// </summary>
        void WriteToControls()
        {
            colorOn.SelectedColor = settingsController.Settings.ColorOn;
            colorOff.SelectedColor = settingsController.Settings.ColorOff;
            colorEssential.SelectedColor = settingsController.Settings.ColorEssential;
            colorKnob.SelectedColor = settingsController.Settings.ColorKnob;
        }

        void ReadFromControls()
        {
            settingsController.Settings.ColorOn = colorOn.SelectedColor;
            settingsController.Settings.ColorOff = colorOff.SelectedColor;
            settingsController.Settings.ColorEssential = colorEssential.SelectedColor;
            settingsController.Settings.ColorKnob = colorKnob.SelectedColor;
        }

        bool Validate()
        {
            return true;
        }

        void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            Accept();
        }

        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Loading is set before queueing, so the OK and Cancel row cannot be used until a load
            // handler runs.
            LoadState = NGObject.LoadStates.Loading;

            settingsController.QueueLoad(HandleLoadSuccess, HandleLoadError);
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Opens help for this window through the plugin factory's HelpFileHelper.
            NGUI.ShowHelpForWindow(NGPluginParagraphFactoryConsent.HelpFileHelper, this);
        }
    }
}
