/*
 * Edits an NGSettingsBorder in a modal dialog that offers three options: no border, a standard
 * border, or an FX style. A standard border's values are kept either on the item (local) or in the
 * session-wide settings (global). On load, the passed settings are copied into settingsLocal, and
 * the global standard settings are loaded asynchronously into settingsGlobal. The tab and the
 * local/global mode are then picked from BorderStyle. A single border editor serves both modes:
 * changing StandardIsLocal saves the editor into the buffer of the old mode and loads the buffer
 * of the new mode. While loading or saving, the accept panel is disabled and closing is blocked.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
  /// <summary>
  /// WindowBorder.xaml 的交互逻辑
  /// </summary>
  public partial class WindowBorder : Window
  {
    public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session",
      typeof(NGSession), typeof(WindowBorder), new UIPropertyMetadata(null));

    [Category("Common Properties")]
    public NGSession Session
    {
      get { return (NGSession)GetValue(SessionProperty); }
      set { SetValue(SessionProperty, value); }
    }

    /// <summary>
    /// The default is null, meaning no mode is chosen yet. The callback runs only when the value
    /// actually changes, so setting the same mode again does not reload the editor.
    /// </summary>
    public static readonly DependencyProperty StandardIsLocalProperty = DependencyProperty.Register("StandardIsLocal",
      typeof(bool?), typeof(WindowBorder), new UIPropertyMetadata(null, (d, e) =>
      {
        ((WindowBorder)d).UpdateStandardIsLocal((bool?)e.NewValue, (bool?)e.OldValue);
      }));

    public bool? StandardIsLocal
    {
      get { return (bool?)GetValue(StandardIsLocalProperty); }
      set { SetValue(StandardIsLocalProperty, value); }
    }

    /// <summary>
    /// This is the caller's object, changed in place when the dialog is accepted; settingsLocal and
    /// settingsGlobal are working buffers for the two modes.
    /// </summary>
    private NGSettingsBorder settingsBorder;
    private NGSettingsBorderStandard settingsLocal = new NGSettingsBorderStandard();
    private NGSettingsBorderStandard settingsGlobal = new NGSettingsBorderStandard();

    /// <summary>
    /// Disables the accept panel whenever the state is Loading or Saving.
    /// </summary>
    private NGObject.LoadStates LoadState
    {
      get { return loadStateChrome.LoadState; }
      set { loadStateChrome.LoadState = value; panelAccept.IsEnabled = (value != NGObject.LoadStates.Loading && value != NGObject.LoadStates.Saving); }
    }

    public WindowBorder(NGSession session, NGSettingsBorder settingsBorder)
    {
      Session = session;
      this.settingsBorder = settingsBorder;
      InitializeComponent();
    }

    /// <summary>
    /// Example: going from true to false saves the editor into settingsLocal, checks the global
    /// radio button and shows settingsGlobal. On the first assignment from null, nothing is saved.
    /// </summary>
    private void UpdateStandardIsLocal(bool? newIsLocal, bool? oldIsLocal)
    {
      // Saving the old buffer must happen before the new one is written, or the user's edits would
      // be overwritten.
      if (oldIsLocal == true) ReadBorderSettingsFromControls(settingsLocal);
      if (oldIsLocal == false) ReadBorderSettingsFromControls(settingsGlobal);

      if (newIsLocal == true) { radioButtonLocal.IsChecked = true; WriteBorderSettingsToControls(settingsLocal); }
      if (newIsLocal == false) { radioButtonGlobal.IsChecked = true; WriteBorderSettingsToControls(settingsGlobal); }
    }

    private void WriteBorderSettingsToControls(NGSettingsBorderStandard settings)
    {
      editorBorder.PropertyItemBackground.Value = settings.Background;
      editorBorder.PropertyItemBorderColor.Value = settings.BorderColor;
      editorBorder.PropertyItemBorderWidth.Value = settings.BorderWidth;
      editorBorder.PropertyItemMargin.Value = settings.Margin;
      editorBorder.PropertyItemPadding.Value = settings.Padding;
      editorBorder.PropertyItemShadow.Value = settings.Shadow;
      editorBorder.PropertyItemRoundedCorners.Value = settings.RoundedCorners;
    }

    private void ReadBorderSettingsFromControls(NGSettingsBorderStandard settings)
    {
      settings.Background = editorBorder.PropertyItemBackground.Value;
      settings.BorderColor = editorBorder.PropertyItemBorderColor.Value;
      settings.BorderWidth = editorBorder.PropertyItemBorderWidth.Value;
      settings.Margin = editorBorder.PropertyItemMargin.Value;
      settings.Padding = editorBorder.PropertyItemPadding.Value;
      settings.Shadow = editorBorder.PropertyItemShadow.Value;
      settings.RoundedCorners = editorBorder.PropertyItemRoundedCorners.Value;
    }

    static public bool Show(NGSession session, NGSettingsBorder settingsBorder)
    {
      WindowBorder window = new WindowBorder(session, settingsBorder);
      window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
      return window.ShowDialog() == true;
    }

    static public bool Show(NGSession session, NGSettingsBorder settingsBorder, Window owner)
    {
      WindowBorder window = new WindowBorder(session, settingsBorder);
      window.Owner = owner;
      window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
      return window.ShowDialog() == true;
    }

    static public bool Show(NGSession session, NGSettingsBorder settingsBorder, Control owner)
    {
      return Show(session, settingsBorder, NGUI.GetParentWindow(owner));
    }

    private void Accept()
    {
      if (tabControl.SelectedItem == tabNone) settingsBorder.BorderStyle = NGSettingsBorder.BorderStyles.None;
      // If StandardIsLocal is still null on the standard tab, BorderStyle is left as it was.
      if (tabControl.SelectedItem == tabStandard) { if (StandardIsLocal == true) settingsBorder.BorderStyle = NGSettingsBorder.BorderStyles.LocalStandard; if (StandardIsLocal == false) settingsBorder.BorderStyle = NGSettingsBorder.BorderStyles.GlobalStandard; }
      if (tabControl.SelectedItem == tabFX)
      {
        settingsBorder.BorderStyle = NGSettingsBorder.BorderStyles.FX;
        settingsBorder.FXStyle = listBoxStyle.SelectedUID;
      }

      // In local mode, the editor values go straight into the caller's settings and the dialog
      // closes, whichever tab is selected.
      if (StandardIsLocal == true) { ReadBorderSettingsFromControls(settingsBorder); DialogResult = true; }
      if (StandardIsLocal == false)
      {
        // In global mode, the editor values are compared with the session's global settings, and
        // the user is asked only when they differ. Cancel keeps the dialog open. No stores the
        // values locally with LocalStandard style instead. Yes overwrites the global settings and
        // saves them.
        NGSettingsBorderStandard s = new NGSettingsBorderStandard();
        ReadBorderSettingsFromControls(s);
        if (!s.ComparePropertiesTo(Session.SettingsBorderController.Settings))
        {
          switch (MessageBox.Show((string)FindResource("warningOverwrite"), Title, MessageBoxButton.YesNoCancel, MessageBoxImage.Question))
          {
            case MessageBoxResult.Cancel: return;
            case MessageBoxResult.No: settingsBorder.BorderStyle = NGSettingsBorder.BorderStyles.LocalStandard; ReadBorderSettingsFromControls(settingsBorder); DialogResult = true; return;
          }
          // The dialog stays open until one of the save callbacks sets DialogResult.
          s.CloneTo(Session.SettingsBorderController.Settings);
          LoadState = NGObject.LoadStates.Saving;
          Session.SettingsBorderController.QueueSave(HandleSaveSettingsSuccess, HandleSaveSettingsError);
        }
        else DialogResult = true;
      }
    }

    /// <summary>
    /// LoadState is reset before DialogResult is set, because Window_Closing cancels any close
    /// while the state is Saving.
    /// </summary>
    private void HandleSaveSettingsSuccess(NGObjectChange result)
    {
      LoadState = NGObject.LoadStates.Normal;
      DialogResult = true;
    }

    private void HandleSaveSettingsError(Exception error)
    {
      NGUI.HandleException(error, this);
      LoadState = NGObject.LoadStates.Normal;
      DialogResult = false;
    }

    /// <summary>
    /// Local edits work on a clone, so the caller's settings change only through Accept.
    /// </summary>
    private void WriteToControls()
    {
      LoadState = NGObject.LoadStates.Loading;
      settingsBorder.CloneTo(settingsLocal);
      Session.SettingsBorderController.QueueLoad(HandleLoadSettingsSuccess, HandleLoadSettingsError);
    }

    /// <summary>
    /// Runs once the global load finishes or fails. Setting StandardIsLocal fills the editor from
    /// the matching buffer. Example: LocalStandard selects the standard tab and shows
    /// settingsLocal, while None and FX show settingsGlobal.
    /// </summary>
    private void ContinueWriteToControls()
    {
      switch (settingsBorder.BorderStyle)
      {
        case NGSettingsBorder.BorderStyles.None: tabControl.SelectedItem = tabNone; StandardIsLocal = false; break;
        case NGSettingsBorder.BorderStyles.GlobalStandard: tabControl.SelectedItem = tabStandard; StandardIsLocal = false; break;
        case NGSettingsBorder.BorderStyles.LocalStandard: tabControl.SelectedItem = tabStandard; StandardIsLocal = true; break;
        case NGSettingsBorder.BorderStyles.FX: tabControl.SelectedItem = tabFX; StandardIsLocal = false; break;
      }
      listBoxStyle.SelectedUID = settingsBorder.FXStyle;
      LoadState = NGObject.LoadStates.Normal;
    }

    private void HandleLoadSettingsSuccess(NGSettingsBorderStandard settings)
    {
      settings.CloneTo(settingsGlobal);
      ContinueWriteToControls();
    }

    /// <summary>
    /// The controls are still filled so the dialog stays usable; settingsGlobal keeps the values it
    /// had when it was constructed.
    /// </summary>
    private void HandleLoadSettingsError(Exception error)
    {
      ContinueWriteToControls();
      NGUI.HandleException(error, this);
      LoadState = NGObject.LoadStates.Normal;
    }

    private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      NGUI.ShowHelpForWindow(this, false);
    }

    private void buttonCancel_Click(object sender, RoutedEventArgs e)
    {
    }

    private void buttonOK_Click(object sender, RoutedEventArgs e)
    {
      Accept();
    }

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
      WriteToControls();
    }

    private void radioButtonLocal_Click(object sender, RoutedEventArgs e)
    {
      StandardIsLocal = true;
    }

    private void radioButtonGlobal_Click(object sender, RoutedEventArgs e)
    {
      StandardIsLocal = false;
    }

    private void Window_Closing(object sender, CancelEventArgs e)
    {
      // Blocks every close while a load or save is pending, whether from Cancel, the title bar or
      // DialogResult.
      if (LoadState == NGObject.LoadStates.Loading || LoadState == NGObject.LoadStates.Saving) e.Cancel = true;
    }
  }
}
