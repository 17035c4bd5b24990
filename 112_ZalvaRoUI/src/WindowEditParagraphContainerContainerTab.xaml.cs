/*
 * A modal dialog that edits one tab container's caption, level, colour, alignment, visibility
 * window and tab appearance settings. After the window loads, the shared tab settings are fetched
 * asynchronously from the session's SettingsTabsController, and only then are the controls filled
 * and the shared object kept for Accept. On OK the edited fields are written back into the
 * container object that was passed in. The appearance settings go into the container's own
 * Settings, or into the shared settings if they differ from them, in which case the shared
 * settings are saved asynchronously before the dialog closes. Tab appearance settings can also be
 * exported to a file or imported from one.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;

namespace ZalvaRo.UI;

public partial class WindowEditParagraphContainerContainerTab : Window
{
    /// <summary>
    /// Backs the Session property so it can take part in WPF binding. It stays null until the
    /// constructor assigns it.
    /// </summary>
    public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditParagraphContainerContainerTab), new UIPropertyMetadata(null));

    /// <summary>
    /// This is the caller's own object, and Accept writes the edited values straight into it.
    /// Fields written before a shared-settings save starts stay written even if that save fails.
    /// </summary>
    private NGParagraphContainerContainerTab containerContainerTab;

    /// <summary>
    /// The shared tab settings handed over by the load callback in WriteToControls, null until that
    /// callback runs. Accept compares against it, overwrites it and may roll it back, so Accept
    /// depends on a successful load; a failed load therefore disables OK.
    /// </summary>
    private NGSettingsTabs globalSettingsTabs;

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

    public WindowEditParagraphContainerContainerTab(NGSession session, NGParagraphContainerContainerTab containerContainerTab)
    {
        Session = session;
        this.containerContainerTab = containerContainerTab;
        InitializeComponent();
        // Accept casts SelectedValue back to CaptionAligns, so the combo's selected value has to
        // be each pair's Key. The labels are read from the window's resource dictionary after
        // InitializeComponent has loaded it.
        comboBoxCaptionAlign.ItemsSource = new List<KeyValuePair<NGPluginParagraph.CaptionAligns, string>>
            {
                new KeyValuePair<NGPluginParagraph.CaptionAligns, string>(NGPluginParagraph.CaptionAligns.Default, (string)Resources["default"]),
                new KeyValuePair<NGPluginParagraph.CaptionAligns, string>(NGPluginParagraph.CaptionAligns.Left, (string)Resources["left"]),
                new KeyValuePair<NGPluginParagraph.CaptionAligns, string>(NGPluginParagraph.CaptionAligns.Center, (string)Resources["center"]),
                new KeyValuePair<NGPluginParagraph.CaptionAligns, string>(NGPluginParagraph.CaptionAligns.Right, (string)Resources["right"]),
                new KeyValuePair<NGPluginParagraph.CaptionAligns, string>(NGPluginParagraph.CaptionAligns.Justify, (string)Resources["justify"])
            };
    }

    /// <summary>
    /// Returns true only when Accept has set DialogResult. That means the fields were written and,
    /// if the shared settings changed, their save succeeded. Closing or cancelling the dialog
    /// yields false.
    /// </summary>
    public static bool Show(NGSession session, NGParagraphContainerContainerTab containerContainerTab)
    {
        var window = new WindowEditParagraphContainerContainerTab(session, containerContainerTab);
        window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        return window.ShowDialog() == true;
    }

    public static bool Show(NGSession session, NGParagraphContainerContainerTab containerContainerTab, Window owner)
    {
        var window = new WindowEditParagraphContainerContainerTab(session, containerContainerTab);
        window.Owner = owner;
        window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        return window.ShowDialog() == true;
    }

    /// <summary>
    /// Centres the dialog on the window that contains the given control.
    /// </summary>
    public static bool Show(NGSession session, NGParagraphContainerContainerTab containerContainerTab, Control owner)
    {
        return Show(session, containerContainerTab, NGUI.GetParentWindow(owner));
    }

    /// <summary>
    /// Runs after Validate. It writes the container fields first, then decides where the appearance
    /// settings go.
    /// </summary>
    private void Accept()
    {
        NGSettingsTabs settings = new NGSettingsTabs();
        ReadSettingsFromControls(settings);
        containerContainerTab.UseLocalSettings = radioButtonLocal.IsChecked == true;
        containerContainerTab.Caption = textBoxCaption.Text;
        containerContainerTab.Level = comboBoxLevel.SelectedLevel;
        containerContainerTab.CaptionColor = colorSelectorCaptionColor.SelectedColor;
        containerContainerTab.CaptionAlign = (NGPluginParagraph.CaptionAligns)comboBoxCaptionAlign.SelectedValue;
        containerContainerTab.Hide = checkBoxHide.IsChecked.Value;
        // DateTime.MinValue marks an unset bound. With the From box unchecked, MinValue is stored
        // whatever the picker shows, and WriteToControls turns MinValue back into an unchecked
        // box.
        containerContainerTab.VisibleFrom = checkBoxVisibleFrom.IsChecked == true ? dateTimeVisibleFrom.Value : DateTime.MinValue;
        containerContainerTab.VisibleTo = checkBoxVisibleTo.IsChecked == true ? dateTimeVisibleTo.Value : DateTime.MinValue;
        if (containerContainerTab.UseLocalSettings)
        {
            // Local mode copies the settings into the container and leaves the shared object
            // unchanged and unsaved.
            settings.CloneTo(containerContainerTab.Settings);
            DialogResult = true;
            return;
        }
        // When the edited values equal the shared ones, nothing is saved and the dialog just
        // closes.
        if (settings.ComparePropertiesTo(globalSettingsTabs) == false)
        {
            // The shared object is overwritten before the asynchronous save finishes, so this
            // snapshot is what the failure callback restores.
            NGSettingsTabs previousSettings = new NGSettingsTabs();
            globalSettingsTabs.CloneTo(previousSettings);
            settings.CloneTo(globalSettingsTabs);
            // Saving disables the buttons and makes Window_Closing refuse to close until one of
            // the callbacks runs.
            LoadState = NGObject.LoadStates.Saving;
            Session.SettingsTabsController.QueueSave(
                delegate (NGObjectChange r)
                {
                    LoadState = NGObject.LoadStates.Normal;
                    DialogResult = true;
                },
                delegate (Exception x)
                {
                    // On failure the dialog stays open with the error shown in the chrome, the
                    // shared settings get their previous values back, and the buttons are enabled
                    // again so the user can retry or cancel.
                    previousSettings.CloneTo(globalSettingsTabs);
                    LoadState = NGObject.LoadStates.Error;
                    loadStateChrome.LoadExpection = x;
                });
        }
        else
        {
            DialogResult = true;
        }
    }

    /// <summary>
    /// Fills every control only in the load success callback, because the appearance panel may show
    /// the shared settings, which are not known before then. While in the Loading state the buttons
    /// stay disabled and the window cannot be closed.
    /// </summary>
    private void WriteToControls()
    {
        LoadState = NGObject.LoadStates.Loading;
        Session.SettingsTabsController.QueueLoad(
            delegate (NGSettingsTabs r)
            {
                textBoxCaption.Text = containerContainerTab.Caption;
                comboBoxLevel.SelectedLevel = containerContainerTab.Level;
                colorSelectorCaptionColor.SelectedColor = containerContainerTab.CaptionColor;
                comboBoxCaptionAlign.SelectedValue = containerContainerTab.CaptionAlign;
                checkBoxHide.IsChecked = containerContainerTab.Hide;
                // An unset bound leaves the box unchecked but presets the picker to today's date,
                // so ticking the box starts from today rather than from MinValue.
                if (containerContainerTab.VisibleFrom == DateTime.MinValue)
                {
                    checkBoxVisibleFrom.IsChecked = false;
                    dateTimeVisibleFrom.Value = DateTime.Now.Date;
                }
                else
                {
                    checkBoxVisibleFrom.IsChecked = true;
                    dateTimeVisibleFrom.Value = containerContainerTab.VisibleFrom;
                }
                if (containerContainerTab.VisibleTo == DateTime.MinValue)
                {
                    checkBoxVisibleTo.IsChecked = false;
                    dateTimeVisibleTo.Value = DateTime.Now.Date;
                }
                else
                {
                    checkBoxVisibleTo.IsChecked = true;
                    dateTimeVisibleTo.Value = containerContainerTab.VisibleTo;
                }
                globalSettingsTabs = r;
                // For example, with UseLocalSettings false the controls show the shared settings
                // r, and Accept later compares the edits against that same object.
                WriteSettingsToControls(containerContainerTab.UseLocalSettings ? containerContainerTab.Settings : globalSettingsTabs);
                if (containerContainerTab.UseLocalSettings)
                {
                    radioButtonLocal.IsChecked = true;
                }
                else
                {
                    radioButtonGlobal.IsChecked = true;
                }

                // Normal hides the chrome and re-enables the buttons.
                LoadState = NGObject.LoadStates.Normal;
                textBoxCaption.Focus();
            },
            delegate (Exception x)
            {
                LoadState = NGObject.LoadStates.Error;
                loadStateChrome.LoadExpection = x;
                // The controls were never filled and there are no shared settings, so only
                // Cancel may close the dialog.
                buttonOK.IsEnabled = false;
            });
    }

    /// <summary>
    /// Fills only the appearance controls. The file import reuses it and leaves the caption,
    /// visibility and local/shared choice alone.
    /// </summary>
    private void WriteSettingsToControls(NGSettingsTabs settings)
    {
        colorSelectorBorder.SelectedColor = settings.ColorBorder;
        colorSelectorBorderActive.SelectedColor = settings.ColorBorderActive;
        colorSelectorBorderHover.SelectedColor = settings.ColorBorderHover;
        colorSelectorText.SelectedColor = settings.ColorText;
        colorSelectorTextActive.SelectedColor = settings.ColorTextActive;
        colorSelectorTextHover.SelectedColor = settings.ColorTextHover;
        colorSelectorBackground.SelectedColor = settings.ColorBackground;
        colorSelectorBackgroundActive.SelectedColor = settings.ColorBackgroundActive;
        colorSelectorBackgroundHover.SelectedColor = settings.ColorBackgroundHover;
        comboBoxRoundedEdges.SelectedValue = settings.RoundedCorners;
        checkBoxTabBorder.IsChecked = settings.TabBorder;
        textBoxPaddingHorizontal.Value = settings.PaddingHorizontal;
        textBoxPaddingVertical.Value = settings.PaddingVertical;
        textBoxMarginBottom.Value = settings.MarginBottom;
    }

    /// <summary>
    /// The inverse of WriteSettingsToControls. Empty number fields fall back to fixed defaults: a
    /// cleared horizontal padding stores 10, a cleared vertical padding 4, and a cleared bottom
    /// margin 20.
    /// </summary>
    private void ReadSettingsFromControls(NGSettingsTabs settings)
    {
        settings.ColorBorder = colorSelectorBorder.SelectedColor;
        settings.ColorBorderActive = colorSelectorBorderActive.SelectedColor;
        settings.ColorBorderHover = colorSelectorBorderHover.SelectedColor;
        settings.ColorText = colorSelectorText.SelectedColor;
        settings.ColorTextActive = colorSelectorTextActive.SelectedColor;
        settings.ColorTextHover = colorSelectorTextHover.SelectedColor;
        settings.ColorBackground = colorSelectorBackground.SelectedColor;
        settings.ColorBackgroundActive = colorSelectorBackgroundActive.SelectedColor;
        settings.ColorBackgroundHover = colorSelectorBackgroundHover.SelectedColor;
        settings.RoundedCorners = comboBoxRoundedEdges.SelectedValue;
        settings.TabBorder = checkBoxTabBorder.IsChecked == true;
        settings.PaddingHorizontal = textBoxPaddingHorizontal.Value.HasValue ? textBoxPaddingHorizontal.Value.Value : 10;
        settings.PaddingVertical = textBoxPaddingVertical.Value.HasValue ? textBoxPaddingVertical.Value.Value : 4;
        settings.MarginBottom = textBoxMarginBottom.Value.HasValue ? textBoxMarginBottom.Value.Value : 20;
    }

    /// <summary>
    /// Mirrors the chrome's state. Loading and Saving disable the button panel, and every other
    /// state enables it. The chrome is hidden only in Normal.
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
            if (value == NGObject.LoadStates.Loading || value == NGObject.LoadStates.Saving)
            {
                stackPanelButtons.IsEnabled = false;
            }
            else
            {
                stackPanelButtons.IsEnabled = true;
            }
            loadStateChrome.Visibility = (value == NGObject.LoadStates.Normal) ? Visibility.Collapsed : Visibility.Visible;
        }
    }

    /// <summary>
    /// Keeps the preview in step with the field, using the same fallback of 4 as
    /// ReadSettingsFromControls when the field is empty.
    /// </summary>
    private void textBoxPaddingVertical_ValueChanged(object sender, RoutedEventArgs e)
    {
        tabPreview.PaddingVertical = textBoxPaddingVertical.Value.HasValue ? textBoxPaddingVertical.Value.Value : 4;
    }

    /// <summary>
    /// Uses the same fallback of 10 as ReadSettingsFromControls.
    /// </summary>
    private void textBoxPaddingHorizontal_ValueChanged(object sender, RoutedEventArgs e)
    {
        tabPreview.PaddingHorizontal = textBoxPaddingHorizontal.Value.HasValue ? textBoxPaddingHorizontal.Value.Value : 10;
    }

    private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        NGUI.ShowHelpForWindow(this, false);
    }

    private void Window_Closing(object? sender, CancelEventArgs e)
    {
        // Prevent closing & causing a firestorm of error messages, if the view is still loading our data, or waiting for update success.
        if (LoadState == NGObject.LoadStates.Loading || LoadState == NGObject.LoadStates.Saving)
        {
            e.Cancel = true;
        }
    }

    /// <summary>
    /// When a shared save is queued, Accept returns before the dialog closes, and the close then
    /// happens in the save callback.
    /// </summary>
    private void buttonOK_Click(object sender, RoutedEventArgs e)
    {
        if (Validate())
        {
            Accept();
        }
    }

    /// <summary>
    /// Rejects the visibility window only when both bounds are enabled and To is not later than
    /// From; equal values count as invalid. With either box unchecked, any picker values pass.
    /// </summary>
    private bool Validate()
    {
        if (checkBoxVisibleFrom.IsChecked == true && checkBoxVisibleTo.IsChecked == true && dateTimeVisibleTo.Value <= dateTimeVisibleFrom.Value)
        {
            MessageBox.Show((string)FindResource("IllegalTimespan"), Title, MessageBoxButton.OK, MessageBoxImage.Warning);
            dateTimeVisibleFrom.Focus();
            return false;
        }
        return true;
    }

    /// <summary>
    /// The first measured size becomes the minimum, so the window can grow but not shrink below its
    /// initial layout. Loading starts once the window is shown.
    /// </summary>
    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
        MinHeight = ActualHeight;
        MinWidth = ActualWidth;
        WriteToControls();
    }

    /// <summary>
    /// Exports the current appearance controls to a file in format "1.0", not the stored local or
    /// shared settings. The chosen folder is remembered under the ngtabs key even if writing then
    /// fails, and any exception gives one generic warning.
    /// </summary>
    private void buttonSave_Click(object sender, RoutedEventArgs e)
    {
        SaveFileDialog dialog = new SaveFileDialog();
        dialog.DefaultExt = (string)FindResource("extensionTabs");
        dialog.Filter = (string)FindResource("filterTabs");
        dialog.InitialDirectory = NGUserPaths.Instance["ngtabs"];
        dialog.Title = (string)FindResource("saveTabs");
        dialog.FileName = (string)FindResource("filenameTabs");
        dialog.ValidateNames = true;
        if (dialog.ShowDialog(this) == true)
        {
            NGUserPaths.Instance["ngtabs"] = Path.GetDirectoryName(dialog.FileName)!;
            NGSettingsTabs settingsTabs = new NGSettingsTabs();
            ReadSettingsFromControls(settingsTabs);
            try
            {
                Session.SettingsTabsController.SaveToFile(dialog.FileName, settingsTabs, "1.0");
            }
            catch
            {
                MessageBox.Show((string)FindResource("errorSaveTabs"), (string)FindResource("saveTabs"), MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }
    }

    /// <summary>
    /// Imports appearance settings into the controls only; nothing reaches the container or the
    /// shared settings until OK. The format exception is caught before the general one so it gets
    /// its own message, and both messages name the file.
    /// </summary>
    private void buttonOpen_Click(object sender, RoutedEventArgs e)
    {
        OpenFileDialog dialog = new OpenFileDialog();
        dialog.DefaultExt = (string)FindResource("extensionTabs");
        dialog.Filter = (string)FindResource("filterTabs");
        dialog.InitialDirectory = NGUserPaths.Instance["ngtabs"];
        dialog.Title = (string)FindResource("openTabs");
        dialog.CheckFileExists = true;
        if (dialog.ShowDialog(this) == true)
        {
            NGUserPaths.Instance["ngtabs"] = Path.GetDirectoryName(dialog.FileName)!;
            NGSettingsTabs settingsTabs = new NGSettingsTabs();
            try
            {
                Session.SettingsTabsController.LoadFromFile(dialog.FileName, settingsTabs, "1.0");
                WriteSettingsToControls(settingsTabs);
            }
            catch (NGIllegalFileFormatException)
            {
                MessageBox.Show(string.Format((string)FindResource("errorOpenTabsIllegalFormat"), Path.GetFileName(dialog.FileName)), (string)FindResource("openTabs"), MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            catch (Exception)
            {
                MessageBox.Show(string.Format((string)FindResource("errorOpenTabs"), Path.GetFileName(dialog.FileName)), (string)FindResource("openTabs"), MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }
    }
}
