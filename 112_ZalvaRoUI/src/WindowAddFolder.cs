using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
  /// <summary>
  /// Window for creating a new folder
  /// </summary>
  public partial class WindowAddFolder : Window
  {
    #region Fields

    private NGFolder parentFolder;
    private NGFolder createdFolder; 

    #endregion
    #region Constructors

    /// <overloads>Creates a new WindowAddFolder
    /// </overloads>
    /// <summary>
    /// Creates a new WindowAddFolder with a specified NGSession 
    /// </summary>
    public WindowAddFolder(NGSession session, NGFolder parentFolder)
    {
      // Session is set before InitializeComponent so that XAML bindings to it find a value when
      // the controls are built.
      Session = session;
      this.parentFolder = parentFolder;
      this.InitializeComponent();
    }

    #endregion
    #region Private-API

    /// <summary>
    /// Mirrors the chrome's state, which is the single source of truth read by Window_Closing to
    /// block closing during a save.
    /// </summary>
    private NGObject.LoadStates LoadState
    {
      get
      {
        return loadStateChrome.LoadState;
      }
      set
      {
        loadStateChrome.LoadState = value;
        // Only Normal and Loading change the buttons; any other state leaves enabling and visibility as
        // they were.
        switch (value)
        {
          case NGObject.LoadStates.Normal:
            stackPanelButtons.IsEnabled = true;
            loadStateChrome.Visibility = Visibility.Hidden;
            break;
          case NGObject.LoadStates.Loading:
            stackPanelButtons.IsEnabled = false;
            loadStateChrome.Visibility = Visibility.Visible;
            break;
        }
      }
    }
    #endregion

    #region Public-API methods

    /// <summary>
    /// Shows the window and lets the user create a new folder
    /// </summary>
    /// <param name="session"></param>
    /// <param name="parentFolder"></param>
    /// <returns>
    /// <seealso cref="ZalvaRo.NGFolder"/>A newly created NGFolder or null if the user cancels the operation</returns>
    public static NGFolder Show(NGSession session, NGFolder parentFolder)
    {
      WindowAddFolder newWindow = new WindowAddFolder(session, parentFolder);
      newWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
      // ShowDialog returns null or false on cancel or close, so anything but true yields null to
      // the caller.
      if (newWindow.ShowDialog() != true)
        return null;

      return newWindow.createdFolder;
    }
    /// <summary>
    /// Shows the window and lets the user create a new folder
    /// </summary>
    /// <param name="session"></param>
    /// <param name="parentFolder"></param>
    /// <param name="owner"></param>
    /// <returns>
    /// <seealso cref="ZalvaRo.NGFolder"/>A newly created NGFolder or null if the user cancels the operation</returns>
    public static NGFolder Show(NGSession session, NGFolder parentFolder, Window owner)
    {
      WindowAddFolder newWindow = new WindowAddFolder(session, parentFolder);
      newWindow.Owner = owner;
      newWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
      if (newWindow.ShowDialog() != true)
        return null;

      return newWindow.createdFolder;
    }
    /// <summary>
    /// Shows the window and lets the user create a new folder
    /// </summary>
    /// <param name="session"></param>
    /// <param name="parentFolder"></param>
    /// <param name="owner"></param>
    /// <returns>
    /// <seealso cref="ZalvaRo.NGFolder"/>A newly created NGFolder or null if the user cancels the operation</returns>
    public static NGFolder Show(NGSession session, NGFolder parentFolder, UIElement owner)
    {
      // The owner element is resolved to its hosting window so the dialog can centre on it.
      return Show(session, parentFolder, NGUI.GetParentWindow(owner));
    }

    #endregion
    #region Private-methods

    private void Accept()
    {
      if (Validate())
      {
        // The folder copies the parent's five grant actions, so it starts with the same View,
        // Create, Edit, Publish and Delete rights.
        createdFolder = new NGFolder();;
        createdFolder.ParentUID = parentFolder.ObjectUID;
        createdFolder.Permissions[NGObject.GrantAction.View] = parentFolder.Permissions[NGObject.GrantAction.View];
        createdFolder.Permissions[NGObject.GrantAction.Add] = parentFolder.Permissions[NGObject.GrantAction.Add];
        createdFolder.Permissions[NGObject.GrantAction.Modify] = parentFolder.Permissions[NGObject.GrantAction.Modify];
        createdFolder.Permissions[NGObject.GrantAction.Admin] = parentFolder.Permissions[NGObject.GrantAction.Admin];
        createdFolder.Permissions[NGObject.GrantAction.Delete] = parentFolder.Permissions[NGObject.GrantAction.Delete];
        createdFolder.Owner = Session.UserUID;
        createdFolder.OwnerGroup = Session.MainGroupUID;
        // Name is the filesystem-safe form used for the path, while Caption keeps the text exactly
        // as typed for display.
        createdFolder.Name = NG.SafeFilename(textBoxName.Text, false);
        createdFolder.Caption = textBoxName.Text;

        // Loading disables OK and Cancel and blocks closing until a success or error callback resets
        // the state.
        LoadState = NGObject.LoadStates.Loading;
        Session.FolderController.QueueSave(createdFolder, true, false, false,
          HandleSaveFolderSuccess, HandleError);
      }
    }

    private void HandleSaveFolderSuccess(NGObjectChange changes)
    {
      // The new folder is added only when the parent's children are already loaded; otherwise a
      // later load fetches it, and adding now could leave a partial list.
      if (parentFolder.LoadStateChildren == NGObject.LoadStates.Normal)
        parentFolder.Children.Add(createdFolder);

      LoadState = NGObject.LoadStates.Normal;
      // Setting DialogResult closes the dialog and makes ShowDialog return true.
      DialogResult = true;
    }

    private void HandleError(Exception ex)
    {
      NGRestDuplicateValueException dupEx = ex as NGRestDuplicateValueException;

      // A duplicate-value error is retried instead of shown, and each retry goes back through this
      // handler, so renaming repeats until a save succeeds or another error occurs.
      if (dupEx != null) // automatically modify name and save again
      {
        // A single collision on "name" takes the server's suggested alternative; any other
        // collision set falls back to a short local UID as the name.
        if (dupEx.Collisions.Count == 1 && dupEx.Collisions[0].PropertyName == "name")
          createdFolder.Name = dupEx.Collisions[0].PropertyValueAlternative;
        else
          createdFolder.Name = NG.CreateLocalUIDShort();
        
        Session.FolderController.QueueSave(createdFolder, true, false, false,
          HandleSaveFolderSuccess, HandleError);
        return;
      }

      // State returns to Normal before the error is shown, so the user can edit the name and press
      // OK again.
      this.LoadState = NGObject.LoadStates.Normal;
      NGUI.HandleException(ex);
    }

    private void WriteToControls()
    {
      // The XAML texts hold a {0} placeholder filled with the parent's display name; formatting
      // twice would find no placeholder left.
      textBlockHeader.Text = string.Format(textBlockHeader.Text, this.parentFolder.DisplayName);
      textBlockHelp.Text = string.Format(textBlockHelp.Text, this.parentFolder.DisplayName);
    }

    private void ReadFromControls()
    {
    }

    private bool Validate()
    {
      // Only an exactly empty name is rejected; whitespace-only text passes and is left to
      // SafeFilename.
      if (textBoxName.Text == String.Empty)
      {
        textBoxName.Focus();
        MessageBox.Show((string)FindResource("emptyName"), this.Title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
        return false;
      }

      return true;
    }
    #endregion
    #region Event-handlers

    void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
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
      // Running after the first layout, this fixes the SizeToContent size as the minimum so the
      // window cannot shrink below its content.
      this.MinHeight = this.ActualHeight;
      this.MinWidth = this.ActualWidth;
      textBoxName.Focus();
      WriteToControls();
    }

    private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // Closing is refused while a save is queued, so the callbacks never run against a closed
      // dialog.
      if (LoadState == NGObject.LoadStates.Loading)
        e.Cancel = true;
    }
    #endregion

  }
}
