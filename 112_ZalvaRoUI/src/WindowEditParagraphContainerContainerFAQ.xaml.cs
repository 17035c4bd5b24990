/*
 * A modal WPF dialog that edits one FAQ container paragraph: its caption, heading level, caption
 * colour and alignment, hide flag, an optional visibility window, and its FAQ style settings. The
 * style settings are either the container's own local copy or a set shared through the session's
 * SettingsFAQController, chosen by the Local/Global radio buttons. Window_Loaded fixes the minimum
 * size and calls WriteToControls, which queues an asynchronous load of the shared settings and
 * fills the controls in its callback. OK runs Validate and then Accept, which writes back to the
 * container and queues a save of the shared settings only when they changed. The LoadState
 * property drives the chrome overlay and the button panel, and Window_Closing refuses to close
 * while a load or save is pending.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for WindowEditParagraphContainerContainerFAQ.xaml.
    /// </summary>
    public partial class WindowEditParagraphContainerContainerFAQ : Window
    {
        /// <summary>
        /// Backing dependency property for Session, with a null default until the constructor
        /// assigns it.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditParagraphContainerContainerFAQ), new UIPropertyMetadata(null));


        [Category("Common Properties")]
        public NGSession Session
        {
            get
            {
                return (NGSession)GetValue(SessionProperty);
            }
            set
            {
                SetValue(SessionProperty, value);
            }
        }


        /// <summary>
        /// The container being edited; Accept writes its values straight into this object rather
        /// than into a copy.
        /// </summary>
        private NGParagraphContainerContainerFAQ containerContainerFAQ;

        /// <summary>
        /// Shared settings handed over by the QueueLoad callback; null until that load succeeds.
        /// Accept compares against it and overwrites its values when the user changed them.
        /// </summary>
        private NGSettingsFAQ globalSettingsFAQ;


        /// <summary>
        /// InitializeComponent must run before comboBoxCaptionAlign is filled. Each item pairs a
        /// CaptionAligns value with a display string from the window's Resources; WriteToControls
        /// and Accept exchange SelectedValue as a CaptionAligns value.
        /// </summary>
        public WindowEditParagraphContainerContainerFAQ(NGSession session, NGParagraphContainerContainerFAQ containerContainerFAQ)
        {
            this.Session = session;
            this.containerContainerFAQ = containerContainerFAQ;
            this.InitializeComponent();

            this.comboBoxCaptionAlign.ItemsSource = new List<KeyValuePair<NGPluginParagraph.CaptionAligns, string>>
            {
                new KeyValuePair<NGPluginParagraph.CaptionAligns, string>(NGPluginParagraph.CaptionAligns.Default, (string)this.Resources["default"]),
                new KeyValuePair<NGPluginParagraph.CaptionAligns, string>(NGPluginParagraph.CaptionAligns.Left, (string)this.Resources["left"]),
                new KeyValuePair<NGPluginParagraph.CaptionAligns, string>(NGPluginParagraph.CaptionAligns.Center, (string)this.Resources["center"]),
                new KeyValuePair<NGPluginParagraph.CaptionAligns, string>(NGPluginParagraph.CaptionAligns.Right, (string)this.Resources["right"]),
                new KeyValuePair<NGPluginParagraph.CaptionAligns, string>(NGPluginParagraph.CaptionAligns.Justify, (string)this.Resources["justify"])
            };
        }


        /// <summary>
        /// Each Show overload returns true only when the dialog set DialogResult to true, meaning
        /// OK succeeded; closing or cancelling yields false.
        /// </summary>
        public static bool Show(NGSession session, NGParagraphContainerContainerFAQ containerContainerFAQ)
        {
            WindowEditParagraphContainerContainerFAQ window = new WindowEditParagraphContainerContainerFAQ(session, containerContainerFAQ);
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            return window.ShowDialog() == true;
        }

        public static bool Show(NGSession session, NGParagraphContainerContainerFAQ containerContainerFAQ, Window owner)
        {
            WindowEditParagraphContainerContainerFAQ window = new WindowEditParagraphContainerContainerFAQ(session, containerContainerFAQ);
            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return window.ShowDialog() == true;
        }

        /// <summary>
        /// Looks up the window that hosts the control and uses it as the owner, centring the dialog
        /// on it.
        /// </summary>
        public static bool Show(NGSession session, NGParagraphContainerContainerFAQ containerContainerFAQ, Control owner)
        {
            return Show(session, containerContainerFAQ, NGUI.GetParentWindow(owner));
        }


        /// <summary>
        /// With local settings the control values are copied into the container's own settings and
        /// the dialog closes at once. With global settings a save is queued only when the values
        /// differ, and the dialog closes only after that save succeeds.
        /// </summary>
        private void Accept()
        {
            // Reads into a fresh object so that globalSettingsFAQ stays untouched until the
            // comparison below has run.
            NGSettingsFAQ settingsFAQ = new NGSettingsFAQ();
            this.ReadSettingsFromControls(settingsFAQ);

            containerContainerFAQ.UseLocalSettings = this.radioButtonLocal.IsChecked == true;
            containerContainerFAQ.Caption = this.textBoxCaption.Text;
            containerContainerFAQ.Level = this.comboBoxLevel.SelectedLevel;
            containerContainerFAQ.CaptionColor = this.colorSelectorCaptionColor.SelectedColor;
            containerContainerFAQ.CaptionAlign = (NGPluginParagraph.CaptionAligns)this.comboBoxCaptionAlign.SelectedValue;
            containerContainerFAQ.Hide = (bool)this.checkBoxHide.IsChecked;
            // DateTime.MinValue stands for "no bound"; WriteToControls reads it back the same way
            // and leaves the matching checkbox unchecked.
            containerContainerFAQ.VisibleFrom = this.checkBoxVisibleFrom.IsChecked == true ? this.dateTimeVisibleFrom.Value : DateTime.MinValue;
            containerContainerFAQ.VisibleTo = this.checkBoxVisibleTo.IsChecked == true ? this.dateTimeVisibleTo.Value : DateTime.MinValue;

            if (containerContainerFAQ.UseLocalSettings)
            {
                settingsFAQ.CloneTo(containerContainerFAQ.Settings);
                this.DialogResult = true;
            }
            else
            {
                // If the user left the shared settings unchanged, nothing is saved and the dialog
                // closes immediately.
                if (!settingsFAQ.ComparePropertiesTo(this.globalSettingsFAQ))
                {
                    // A backup of the current shared values, so the failure callback can restore
                    // them.
                    NGSettingsFAQ previousSettings = new NGSettingsFAQ();
                    this.globalSettingsFAQ.CloneTo(previousSettings);
                    settingsFAQ.CloneTo(this.globalSettingsFAQ);
                    // Saving disables the buttons and blocks closing until one of the two
                    // callbacks runs.
                    this.LoadState = NGObject.LoadStates.Saving;
                    this.Session.SettingsFAQController.QueueSave((NGObjectChange r) =>
                    {
                        this.LoadState = NGObject.LoadStates.Normal;
                        this.DialogResult = true;
                    },
                    (Exception x) =>
                    {
                        // On a failed save the dialog stays open with the error shown, and
                        // globalSettingsFAQ gets its previous values back, so OK saves again.
                        previousSettings.CloneTo(this.globalSettingsFAQ);
                        this.LoadState = NGObject.LoadStates.Error;
                        this.loadStateChrome.LoadExpection = x;
                    });
                }
                else
                {
                    this.DialogResult = true;
                }
            }
        }

        /// <summary>
        /// Only the container fields are filled synchronously inside the callback; everything is
        /// deferred until the shared settings arrive. The Loading state keeps OK and Cancel
        /// disabled until then.
        /// </summary>
        private void WriteToControls()
        {
            this.LoadState = NGObject.LoadStates.Loading;

            this.Session.SettingsFAQController.QueueLoad((NGSettingsFAQ settingsFAQ) =>
            {
                this.textBoxCaption.Text = containerContainerFAQ.Caption;
                this.comboBoxLevel.SelectedLevel = containerContainerFAQ.Level;
                this.colorSelectorCaptionColor.SelectedColor = containerContainerFAQ.CaptionColor;
                this.comboBoxCaptionAlign.SelectedValue = containerContainerFAQ.CaptionAlign;
                this.checkBoxHide.IsChecked = containerContainerFAQ.Hide;

                // With no start date stored, the checkbox is cleared and the picker is preset to
                // today, so ticking it later starts from a sensible date.
                if (containerContainerFAQ.VisibleFrom == DateTime.MinValue)
                {
                    this.checkBoxVisibleFrom.IsChecked = false;
                    this.dateTimeVisibleFrom.Value = DateTime.Now.Date;
                }
                else
                {
                    this.checkBoxVisibleFrom.IsChecked = true;
                    this.dateTimeVisibleFrom.Value = containerContainerFAQ.VisibleFrom;
                }

                if (containerContainerFAQ.VisibleTo == DateTime.MinValue)
                {
                    this.checkBoxVisibleTo.IsChecked = false;
                    this.dateTimeVisibleTo.Value = DateTime.Now.Date;
                }
                else
                {
                    this.checkBoxVisibleTo.IsChecked = true;
                    this.dateTimeVisibleTo.Value = containerContainerFAQ.VisibleTo;
                }

                // Stored even when local settings are in use, so Accept can compare against it if
                // the user switches to Global.
                this.globalSettingsFAQ = settingsFAQ;
                // Shows the container's local settings or the shared ones, whichever the container
                // currently uses.
                this.WriteSettingsToControls(containerContainerFAQ.UseLocalSettings ? containerContainerFAQ.Settings : globalSettingsFAQ);

                if (containerContainerFAQ.UseLocalSettings)
                    this.radioButtonLocal.IsChecked = true;
                else
                    this.radioButtonGlobal.IsChecked = true;

                this.LoadState = NGObject.LoadStates.Normal;
                // Focus moves to the caption only after a successful load, because the controls
                // are filled only at that point.
                this.textBoxCaption.Focus();
            },
            (Exception x) =>
            {
                this.LoadState = NGObject.LoadStates.Error;
                this.loadStateChrome.LoadExpection = x;
                // The controls were never filled and there are no shared settings, so only
                // Cancel may close the dialog.
                this.buttonOK.IsEnabled = false;
            });
        }

        /// <summary>
        /// Copies only the style values into the controls; the radio buttons and container fields
        /// are left alone. It serves both the initial load and the Open button.
        /// </summary>
        private void WriteSettingsToControls(NGSettingsFAQ settings)
        {
            this.colorSelectorBorder.SelectedColor = settings.ColorBorder;
            this.colorSelectorBorderActive.SelectedColor = settings.ColorBorderActive;
            this.colorSelectorBorderHover.SelectedColor = settings.ColorBorderHover;
            this.colorSelectorText.SelectedColor = settings.ColorText;
            this.colorSelectorTextActive.SelectedColor = settings.ColorTextActive;
            this.colorSelectorTextHover.SelectedColor = settings.ColorTextHover;
            this.textBoxPaddingVertical.Value = settings.PaddingVertical;
            this.textBoxPaddingHorizontal.Value = settings.PaddingHorizontal;
            this.textBoxMarginBottom.Value = settings.MarginBottom;
        }

        /// <summary>
        /// Empty numeric boxes fall back to defaults: for example, a blank vertical padding becomes
        /// 10, while blank horizontal padding and bottom margin become 20.
        /// </summary>
        private void ReadSettingsFromControls(NGSettingsFAQ settings)
        {
            settings.ColorBorder = this.colorSelectorBorder.SelectedColor;
            settings.ColorBorderActive = this.colorSelectorBorderActive.SelectedColor;
            settings.ColorBorderHover = this.colorSelectorBorderHover.SelectedColor;
            settings.ColorText = this.colorSelectorText.SelectedColor;
            settings.ColorTextActive = this.colorSelectorTextActive.SelectedColor;
            settings.ColorTextHover = this.colorSelectorTextHover.SelectedColor;
            settings.PaddingVertical = this.textBoxPaddingVertical.Value == null ? 10 : (int)this.textBoxPaddingVertical.Value;
            settings.PaddingHorizontal = this.textBoxPaddingHorizontal.Value == null ? 20 : (int)this.textBoxPaddingHorizontal.Value;
            settings.MarginBottom = this.textBoxMarginBottom.Value == null ? 20 : (int)this.textBoxMarginBottom.Value;
        }


        /// <summary>
        /// The value lives on loadStateChrome. Loading and Saving disable the button panel. Normal
        /// hides the chrome. Error keeps the chrome visible, with its exception, but re-enables the
        /// buttons.
        /// </summary>
        public NGObject.LoadStates LoadState
        {
            get
            {
                return this.loadStateChrome.LoadState;
            }
            set
            {
                this.loadStateChrome.LoadState = value;

                if (value == NGObject.LoadStates.Loading || value == NGObject.LoadStates.Saving)
                    this.stackPanelButtons.IsEnabled = false;
                else
                    this.stackPanelButtons.IsEnabled = true;

                this.loadStateChrome.Visibility = value == NGObject.LoadStates.Normal ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
            }
        }


        /// <summary>
        /// Updates the preview live, using the same null defaults as ReadSettingsFromControls so
        /// that the preview matches what would be stored.
        /// </summary>
        private void textBoxPaddingVertical_ValueChanged(object sender, RoutedEventArgs e)
        {
            this.faqPreview.PaddingVertical = this.textBoxPaddingVertical.Value == null ? 10 : (int)this.textBoxPaddingVertical.Value;
        }

        /// <summary>
        /// Same as the vertical handler, with a fallback of 20 to match ReadSettingsFromControls.
        /// </summary>
        private void textBoxPaddingHorizontal_ValueChanged(object sender, RoutedEventArgs e)
        {
            this.faqPreview.PaddingHorizontal = this.textBoxPaddingHorizontal.Value == null ? 20 : (int)this.textBoxPaddingHorizontal.Value;
        }

        /// <summary>
        /// Opens the help for this window, passing false as the second argument.
        /// </summary>
        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(this, false);
        }

        /// <summary>
        /// Cancels closing while a load or save is pending, so the queued callback still has an
        /// open window to update.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.LoadState == NGObject.LoadStates.Loading || this.LoadState == NGObject.LoadStates.Saving)
                e.Cancel = true;
        }

        /// <summary>
        /// Accept runs only when Validate passes; a failed check leaves the dialog open and
        /// unchanged.
        /// </summary>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (this.Validate())
            {
                this.Accept();
            }
        }

        /// <summary>
        /// The check applies only when both bounds are ticked, and equal values are rejected too.
        /// For example, From and To both set to the same day shows the IllegalTimespan message and
        /// moves focus to the From picker.
        /// </summary>
        private bool Validate()
        {
            if (checkBoxVisibleFrom.IsChecked == true && checkBoxVisibleTo.IsChecked == true && dateTimeVisibleTo.Value <= dateTimeVisibleFrom.Value)
            {
                System.Windows.MessageBox.Show((string)this.FindResource("IllegalTimespan"), this.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                dateTimeVisibleFrom.Focus();
                return false;
            }
            return true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The size measured at first layout becomes the minimum, so the user cannot shrink the
            // window below its initial layout.
            this.MinHeight = this.ActualHeight;
            this.MinWidth = this.ActualWidth;
            this.WriteToControls();
        }

        /// <summary>
        /// Writes the style values currently shown in the controls, not the container's stored
        /// settings, to the chosen file in format "1.0". The container and the shared settings are
        /// not changed.
        /// </summary>
        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.DefaultExt = (string)this.FindResource("extensionFAQ");
            dialog.Filter = (string)this.FindResource("filterFAQ");
            dialog.InitialDirectory = NGUserPaths.Instance["ngfaq"];
            dialog.Title = (string)this.FindResource("saveFAQ");
            dialog.FileName = (string)this.FindResource("filenameFAQ");
            dialog.ValidateNames = true;

            if (dialog.ShowDialog(this) == true)
            {
                // The chosen folder is remembered under "ngfaq" before writing, so it is kept even
                // if the save then fails.
                NGUserPaths.Instance["ngfaq"] = System.IO.Path.GetDirectoryName(dialog.FileName);
                NGSettingsFAQ settingsFAQ = new NGSettingsFAQ();
                this.ReadSettingsFromControls(settingsFAQ);
                try
                {
                    // Any exception from the write is caught below and reported with a single
                    // generic message.
                    this.Session.SettingsFAQController.SaveToFile(dialog.FileName, settingsFAQ, "1.0");
                }
                catch
                {
                    System.Windows.MessageBox.Show((string)this.FindResource("errorSaveFAQ"), (string)this.FindResource("saveFAQ"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }
        }

        /// <summary>
        /// The loaded settings only replace what the controls show; nothing reaches the container
        /// or the shared settings until OK is pressed.
        /// </summary>
        private void buttonOpen_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.DefaultExt = (string)this.FindResource("extensionFAQ");
            dialog.Filter = (string)this.FindResource("filterFAQ");
            dialog.InitialDirectory = NGUserPaths.Instance["ngfaq"];
            dialog.Title = (string)this.FindResource("openFAQ");
            dialog.CheckFileExists = true;

            if (dialog.ShowDialog(this) == true)
            {  
                NGUserPaths.Instance["ngfaq"] = System.IO.Path.GetDirectoryName(dialog.FileName);
                NGSettingsFAQ settingsFAQ = new NGSettingsFAQ();
                try
                {
                    // If loading throws, the controls keep their previous values, because
                    // WriteSettingsToControls is never reached.
                    this.Session.SettingsFAQController.LoadFromFile(dialog.FileName, settingsFAQ, "1.0");
                    this.WriteSettingsToControls(settingsFAQ);
                }
                catch (NGIllegalFileFormatException)
                {
                    System.Windows.MessageBox.Show(string.Format((string)this.FindResource("errorOpenFAQIllegalFormat"), System.IO.Path.GetFileName(dialog.FileName)), (string)this.FindResource("openFAQ"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
                catch (Exception)
                {
                    System.Windows.MessageBox.Show(string.Format((string)this.FindResource("errorOpenFAQ"), System.IO.Path.GetFileName(dialog.FileName)), (string)this.FindResource("openFAQ"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }
        }
    }
}
