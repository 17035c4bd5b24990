/*
 * Shows a modal dialog for editing one column-container paragraph: its caption, heading level,
 * caption colour and alignment, visibility window, and column layout settings that are either
 * local to the paragraph or shared globally through the session. When the window loads, it queues
 * a load of the global column settings, and the load callback fills the controls from the local or
 * the global settings. OK first validates the dates and then writes the controls back. Local
 * settings are copied into the paragraph at once, while changed global settings are queued for
 * saving and the dialog closes only when the save succeeds. The LoadState property locks the
 * buttons and blocks closing while a load or save is pending.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for WindowEditParagraphContainerContainerColumns.xaml
    /// </summary>
    public partial class WindowEditParagraphContainerContainerColumns : Window
    {
        #region public dependency properties

        /// <summary>
        /// Holds the session whose SettingsColumnsController loads and saves the shared column
        /// settings; the constructor sets it before InitializeComponent runs.
        /// </summary>
        public static readonly DependencyProperty SessionProperty =
          DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditParagraphContainerContainerColumns), new UIPropertyMetadata(null));

        [Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        #endregion

        #region fields

        /// <summary>
        /// The paragraph being edited; Accept writes directly into it, so the caller's object
        /// changes even before a global save finishes.
        /// </summary>
        NGParagraphContainerContainerColumn containerContainerColumns;
        /// <summary>
        /// Global column settings supplied by the load callback; null until that callback runs, and
        /// Accept both compares against it and overwrites it.
        /// </summary>
        NGSettingsColumns globalSettingsColumns;
        /// <summary>
        /// Working copy of the panoramic background, set from the displayed settings and replaced
        /// by the background sub-dialog.
        /// </summary>
        NGPanoramicBackground panoramicBackground;

        #endregion

        #region constructors

        public WindowEditParagraphContainerContainerColumns(NGSession session, NGParagraphContainerContainerColumn containerContainerColumns)
        {
            Session = session;
            this.containerContainerColumns = containerContainerColumns;
            InitializeComponent();

            // The combo pairs each alignment value with its display text from the window
            // resources, so SelectedValue yields a CaptionAligns value that Accept casts back.
            comboBoxCaptionAlign.ItemsSource = new List<KeyValuePair<NGPluginParagraph.CaptionAligns, string>>()
            {
                new KeyValuePair<NGPluginParagraph.CaptionAligns, string>(NGPluginParagraph.CaptionAligns.Default, (string)Resources["default"]),
                new KeyValuePair<NGPluginParagraph.CaptionAligns, string>(NGPluginParagraph.CaptionAligns.Left, (string)Resources["left"]),
                new KeyValuePair<NGPluginParagraph.CaptionAligns, string>(NGPluginParagraph.CaptionAligns.Center, (string)Resources["center"]),
                new KeyValuePair<NGPluginParagraph.CaptionAligns, string>(NGPluginParagraph.CaptionAligns.Right, (string)Resources["right"]),
                new KeyValuePair<NGPluginParagraph.CaptionAligns, string>(NGPluginParagraph.CaptionAligns.Justify, (string)Resources["justify"]),
            };
        }

        #endregion

        #region show

        /// <summary>
        /// Returns true only when the dialog ends with DialogResult true; a closed or cancelled
        /// window gives false or null, and both count as false.
        /// </summary>
        public static bool Show(NGSession session, NGParagraphContainerContainerColumn containerContainerColumns)
        {
            WindowEditParagraphContainerContainerColumns w = new WindowEditParagraphContainerContainerColumns(session, containerContainerColumns);
            w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            return w.ShowDialog() == true;
        }

        public static bool Show(NGSession session, NGParagraphContainerContainerColumn containerContainerColumns, Window owner)
        {
            WindowEditParagraphContainerContainerColumns w = new WindowEditParagraphContainerContainerColumns(session, containerContainerColumns);
            w.Owner = owner;
            w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return w.ShowDialog() == true;
        }

        /// <summary>
        /// Resolves the window that contains the control and defers to the owner-window overload,
        /// so the dialog is centred on that window.
        /// </summary>
        public static bool Show(NGSession session, NGParagraphContainerContainerColumn containerContainerColumns, Control owner)
        {
            return Show(session, containerContainerColumns, NGUI.GetParentWindow(owner));
        }

        #endregion

        #region accept

        /// <summary>
        /// Reads the layout controls into a fresh settings object first, so the same values can be
        /// either copied locally or compared with the global settings.
        /// </summary>
        private void Accept()
        {
            NGSettingsColumns settings = new NGSettingsColumns();
            ReadSettingsFromControls(settings);

            containerContainerColumns.UseLocalSettings = radioButtonLocal.IsChecked == true;
            containerContainerColumns.Caption = textBoxCaption.Text;
            containerContainerColumns.Level = comboBoxLevel.SelectedLevel;
            containerContainerColumns.CaptionColor = colorSelectorCaptionColor.SelectedColor;
            containerContainerColumns.CaptionAlign = (NGPluginParagraph.CaptionAligns)comboBoxCaptionAlign.SelectedValue;
            containerContainerColumns.Hide = checkBoxHide.IsChecked.Value;
            // DateTime.MinValue stands for "no limit"; WriteToControls reads the same sentinel
            // back as an unchecked box.
            containerContainerColumns.VisibleFrom = checkBoxVisibleFrom.IsChecked == true ? dateTimeVisibleFrom.Value : DateTime.MinValue;
            containerContainerColumns.VisibleTo = checkBoxVisibleTo.IsChecked == true ? dateTimeVisibleTo.Value : DateTime.MinValue;

            // Local settings are copied straight into the paragraph, and the dialog closes at once
            // without a server round trip.
            if (containerContainerColumns.UseLocalSettings)
            {
                settings.CloneTo(containerContainerColumns.Settings);
                DialogResult = true;
            }
            else if (!settings.ComparePropertiesTo(globalSettingsColumns))
            {
                // Takes a snapshot of the global settings before overwriting them, so the error
                // callback can restore them if the save fails.
                NGSettingsColumns previousSettings = new NGSettingsColumns();
                globalSettingsColumns.CloneTo(previousSettings);
                settings.CloneTo(globalSettingsColumns);
                // Setting Saving disables the buttons and cancels window closing until one of the
                // callbacks changes the state.
                LoadState = NGObject.LoadStates.Saving;

                // The dialog closes only in the success callback; on failure it stays open and the
                // chrome shows the exception, so the user can retry or cancel.
                Session.SettingsColumnsController.QueueSave(delegate (NGObjectChange result)
               {
                   LoadState = NGObject.LoadStates.Normal;
                   DialogResult = true;
               },
               delegate (Exception x)
               {
                   previousSettings.CloneTo(globalSettingsColumns);
                   LoadState = NGObject.LoadStates.Error;
                   loadStateChrome.LoadExpection = x;
               });
            }
            else
            {
                // The global option is chosen but nothing changed, so no save is queued.
                DialogResult = true;
            }
        }

        #endregion

        #region write to controls

        /// <summary>
        /// Everything except the sentinel handling runs inside the load callback, because
        /// globalSettingsColumns is only known there.
        /// </summary>
        private void WriteToControls()
        {
            LoadState = NGObject.LoadStates.Loading;
            Session.SettingsColumnsController.QueueLoad(delegate (NGSettingsColumns result)
            {
                globalSettingsColumns = result;

                // The layout controls show the paragraph's own settings when it uses local ones;
                // otherwise they show the global settings just loaded.
                WriteSettingsToControls(containerContainerColumns.UseLocalSettings ? containerContainerColumns.Settings : globalSettingsColumns);

                textBoxCaption.Text = containerContainerColumns.Caption;
                comboBoxLevel.SelectedLevel = containerContainerColumns.Level;
                colorSelectorCaptionColor.SelectedColor = containerContainerColumns.CaptionColor;
                comboBoxCaptionAlign.SelectedValue = containerContainerColumns.CaptionAlign;

                if (containerContainerColumns.UseLocalSettings)
                {
                    radioButtonLocal.IsChecked = true;
                }
                else
                {
                    radioButtonGlobal.IsChecked = true;
                }

                checkBoxHide.IsChecked = containerContainerColumns.Hide;

                // A MinValue date means no limit: the box is unchecked and the picker is preset to
                // today, so checking it later starts from a sensible date.
                if (containerContainerColumns.VisibleFrom == DateTime.MinValue)
                {
                    checkBoxVisibleFrom.IsChecked = false;
                    dateTimeVisibleFrom.Value = DateTime.Now.Date;
                }
                else
                {
                    checkBoxVisibleFrom.IsChecked = true;
                    dateTimeVisibleFrom.Value = containerContainerColumns.VisibleFrom;
                }
                if (containerContainerColumns.VisibleTo == DateTime.MinValue)
                {
                    checkBoxVisibleTo.IsChecked = false;
                    dateTimeVisibleTo.Value = DateTime.Now.Date;
                }
                else
                {
                    checkBoxVisibleTo.IsChecked = true;
                    dateTimeVisibleTo.Value = containerContainerColumns.VisibleTo;
                }

                LoadState = NGObject.LoadStates.Normal;
                textBoxCaption.Focus();
            },
            delegate (Exception x)
            {
                LoadState = NGObject.LoadStates.Error;
                loadStateChrome.LoadExpection = x;
            });
        }

        /// <summary>
        /// Fills only the column layout controls; caption and visibility fields are handled by the
        /// caller.
        /// </summary>
        private void WriteSettingsToControls(NGSettingsColumns settings)
        {
            comboBoxSeparatorWidth.SelectedValue = settings.WidthSeparator;
            colorSelectorSeparator.SelectedColor = settings.ColorSeparator;
            textBoxGutter.Value = settings.Gutter;
            textBoxMarginBottom.Value = settings.MarginBottom;
            // The background is rebuilt from its string form rather than assigned from the
            // settings object.
            panoramicBackground = NGPanoramicBackground.CreateFromString(settings.PanoramicBackground.ToString());
        }

        /// <summary>
        /// Counterpart of WriteSettingsToControls, which must stay in step with it field by field.
        /// </summary>
        private void ReadSettingsFromControls(NGSettingsColumns settings)
        {
            settings.WidthSeparator = comboBoxSeparatorWidth.SelectedValue;
            settings.ColorSeparator = colorSelectorSeparator.SelectedColor;
            // Empty numeric boxes fall back to defaults: a gutter of 40 and a bottom margin of 10.
            settings.Gutter = textBoxGutter.Value.HasValue ? textBoxGutter.Value.Value : 40;
            settings.MarginBottom = textBoxMarginBottom.Value.HasValue ? textBoxMarginBottom.Value.Value : 10;
            // Uses the same string round trip as WriteSettingsToControls to store the working
            // background.
            settings.PanoramicBackground = NGPanoramicBackground.CreateFromString(panoramicBackground.ToString());
        }

        #endregion

        #region load state

        /// <summary>
        /// Reads and writes the state through loadStateChrome, so the chrome and the window always
        /// agree.
        /// </summary>
        public NGObject.LoadStates LoadState
        {
            get
            {
                return loadStateChrome.LoadState;
            }
            set
            {
                loadStateChrome.LoadState = value;

                // Buttons are disabled only while work is pending; Error re-enables them so the
                // user can retry or cancel.
                if (value == NGObject.LoadStates.Loading || value == NGObject.LoadStates.Saving)
                {
                    stackPanelButtons.IsEnabled = false;
                }
                else
                {
                    stackPanelButtons.IsEnabled = true;
                }

                // The chrome covers the form in every state except Normal, including Error, so the
                // exception stays visible.
                loadStateChrome.Visibility = value == NGObject.LoadStates.Normal ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        #endregion

        #region commands

        private void CommandBindingHelp_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            // Opens help for this window; the false argument is passed as it stands.
            NGUI.ShowHelpForWindow(this, false);
        }

        #endregion

        #region form events

        /// <summary>
        /// Blocks closing while a load or save is pending, because its callbacks still write to
        /// this window's controls and DialogResult.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (LoadState == NGObject.LoadStates.Loading || LoadState == NGObject.LoadStates.Saving)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Accept runs only after validation passes; a failed check leaves the dialog open with
        /// focus on the start date.
        /// </summary>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Validate())
            {
                Accept();
            }
        }

        #endregion

        #region validate

        private bool Validate()
        {
            // When both limits are enabled, the end must be strictly later than the start, so
            // equal values are rejected as well.
            if (checkBoxVisibleFrom.IsChecked == true && checkBoxVisibleTo.IsChecked == true && dateTimeVisibleTo.Value <= dateTimeVisibleFrom.Value)
            {
                MessageBox.Show((string)FindResource("IllegalTimespan"), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                dateTimeVisibleFrom.Focus();
                return false;
            }

            return true;
        }

        #endregion

        #region window events

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The minimum size is frozen at the first laid-out size, so the user can enlarge the
            // window but not shrink it.
            MinHeight = ActualHeight;
            MinWidth = ActualWidth;

            // Loading starts here rather than in the constructor, so the controls and the chrome
            // exist when the state changes.
            WriteToControls();
        }

        #endregion

        #region panoramic background

        private void ButtonPanoramicBackground_Click(object sender, RoutedEventArgs e)
        {
            NGPanoramicBackground? panoramicBackground = WindowEditPanoramicBackground.Show(Session, this.panoramicBackground);
            // A null result means the sub-dialog was cancelled, so the current background is kept;
            // the new value is only stored in the settings when OK is accepted.
            if (panoramicBackground != null)
            {
                this.panoramicBackground = panoramicBackground.Value;
            }
        }

        #endregion
    }
}
