/*
 * Shows a modal dialog where a picture's edit settings are changed through the pictureEditTool
 * control. The constructor keeps the picture's settings at open time, and OK compares the tool's
 * current settings against them. If they differ, the tool is asked to queue applying them. The
 * dialog closes with true only when that save reports success. While the tool saves or deletes,
 * its load state changes disable the buttons.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI {
  /// <summary>
  /// Interaction logic for WindowPictureEdit.xaml
  /// </summary>
  public partial class WindowPictureEdit : Window {

    public static readonly DependencyProperty SessionProperty = DependencyProperty.Register(
      "Session", typeof(NGSession), typeof(WindowPictureEdit), new UIPropertyMetadata(null));

    public NGSession Session {
      get { return (NGSession) GetValue(SessionProperty); }
      set { SetValue(SessionProperty, value); }
    }

    public static readonly DependencyProperty PictureProperty = DependencyProperty.Register(
      "Picture", typeof(NGPicture), typeof(WindowPictureEdit), new UIPropertyMetadata(null));

    public NGPicture Picture {
      get { return (NGPicture) GetValue(PictureProperty); }
      set { SetValue(PictureProperty, value); }
    }

    /// <summary>
    /// Snapshot of the picture's settings taken in the constructor. IsDirty compares against it, so
    /// pressing OK with nothing changed closes with false and queues no save.
    /// </summary>
    string editSettings = "";

    public WindowPictureEdit(NGSession session, NGPicture picture) {
      this.Session = session;
      this.Picture = picture;
      this.editSettings = picture.EditSettings;
      // Process the internal Visual Studio stuff in the constructor.
      InitializeComponent();
    }

    // Use this method to show the dialog.
    public static bool Show(NGSession session, NGPicture picture) {
      // Create the dialog.
      WindowPictureEdit w = new WindowPictureEdit(session, picture);
      // The Show overloads return true only when ShowDialog ends with DialogResult true, which
      // happens only in OnSaveSuccess.
      w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
      // Show it and return.
      return w.ShowDialog() == true;
    }

    // Use this method to show the dialog.
    public static bool Show(NGSession session, NGPicture picture, Window owner) {
      // Create the dialog.
      WindowPictureEdit w = new WindowPictureEdit(session, picture);
      w.Owner = owner;
      w.WindowStartupLocation = WindowStartupLocation.CenterOwner;
      // Show it and return.
      return w.ShowDialog() == true;
    }

    public static bool Show(NGSession session, NGPicture picture, NGPicture.CropSetting.CropRatios cropRatio, bool showAllRatios, Control owner) {
      return Show(session, picture, NGUI.GetParentWindow(owner));
    }

    private void Accept() {
      // Any changes made?
      if (IsDirty()) {

        // The save runs through the tool's queue, so the dialog stays open until one of the two
        // callbacks runs.
        pictureEditTool.QueueApplyEditSettings(OnSaveSuccess, OnSaveError);
      }
      else {
        DialogResult = false;
      }
    }

    private void ReadFromControls() {
    }

    private bool IsDirty() {
      // Compares string values, so settings that are equal in content count as unchanged.
      return pictureEditTool.PictureEditSettings != editSettings;
    }

    /// <summary>
    /// DialogResult is left unset here, so after the error is shown the dialog stays open and the
    /// user can retry or cancel.
    /// </summary>
    private void OnSaveError(Exception ex) {
      NGUI.HandleException(ex, this);
    }

    private void OnSaveSuccess(NGObjectChange objectChange) {
      DialogResult = true;
    }

    private void WriteToControls() {
    }


    private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e) {
      NGUI.ShowHelpForWindow(this, false);
    }

    private void buttonOK_Click(object sender, RoutedEventArgs e) {
      Accept();
    }

    private void Window_Loaded(object sender, RoutedEventArgs e) {
      WriteToControls();
    }

    /// <summary>
    /// Saving and Deleting lock both buttons so the dialog cannot be accepted again or left
    /// mid-operation. Every other state unlocks them again.
    /// </summary>
    private void pictureEditTool_LoadStateChanged(NGObject.LoadStates oldValue, NGObject.LoadStates newValue) {
      // If we're saving, block the interface.
      if (newValue == NGObject.LoadStates.Saving || newValue == NGObject.LoadStates.Deleting) {
        buttonOK.IsEnabled = false;
        buttonCancel.IsEnabled = false;
      }
      else {
        buttonOK.IsEnabled = true;
        buttonCancel.IsEnabled = true;
      }
    }

  }
}
