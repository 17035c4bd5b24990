/*
 * Creates a topic under a parent folder, along with a default page for it. OK runs Accept, which
 * calls Validate and then saves the hidden paragraph streams preference. If the session lacks the
 * unlimited-pages permission, it first counts pages asynchronously and lets HandleMaxPages enforce
 * the limit. PerformSave then queues the topic save, and its success callback queues the page
 * save. The dialog result becomes true only after the page is saved. While the state is Loading,
 * the buttons are disabled and the window cannot close.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
  /// <summary>
  /// Dialog for creating a new topic
  /// </summary>
  public partial class WindowAddTopic : Window
  {
    #region Fields

    /// <summary>
    /// Provides the topic's ParentUID and the five copied permissions, and its display name fills
    /// the header and help texts.
    /// </summary>
    private NGFolder parentFolder;
    /// <summary>
    /// Holds the topic built by PerformSave; HandleError renames and resaves this same object, and
    /// Show returns it typed as NGFolder.
    /// </summary>
    private NGTopic createdFolder;
    private NGPluginPage createdPage; 

    #endregion
    #region Constructors

    /// <overloads>Creates a new WindowAddTopic
    /// </overloads>
    /// <summary>
    /// Creates a new WindowAddTopic with a specified NGSession 
    /// </summary>
    public WindowAddTopic(NGSession session, NGFolder parentFolder)
    {
      Session = session;
      this.parentFolder = parentFolder;
      this.InitializeComponent();
    }

    #endregion
    #region Private-API

    /// <summary>
    /// The state lives in loadStateChrome, and Window_Closing reads it to decide whether closing is
    /// allowed.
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

    #region Public-API-methods

    /// <summary>
    /// Shows the window and lets the user create a new topic
    /// </summary>
    /// <param name="session"></param>
    /// <param name="parentFolder"></param>
    /// <returns>
    /// <seealso cref="ZalvaRo.NGFolder"/>A newly created NGFolder or null if the user cancels the operation</returns>
    public static NGFolder Show(NGSession session, NGFolder parentFolder)
    {
      WindowAddTopic newFolder = new WindowAddTopic(session, parentFolder);
      newFolder.WindowStartupLocation = WindowStartupLocation.CenterScreen;
      // ShowDialog returns a nullable bool, so both false and null count as cancelled.
      if (newFolder.ShowDialog() != true)
        return null;

      return newFolder.createdFolder;
    }
    /// <summary>
    /// Shows the window and lets the user create a new topic
    /// </summary>
    /// <param name="session"></param>
    /// <param name="parentFolder"></param>
    /// <param name="owner"></param>
    /// <returns>
    /// <seealso cref="ZalvaRo.NGFolder"/>A newly created NGFolder or null if the user cancels the operation</returns>
    public static NGFolder Show(NGSession session, NGFolder parentFolder, Window owner)
    {
      WindowAddTopic newFolder = new WindowAddTopic(session, parentFolder);
      newFolder.Owner = owner;
      newFolder.WindowStartupLocation = WindowStartupLocation.CenterOwner;
      if (newFolder.ShowDialog() != true)
        return null;

      return newFolder.createdFolder;
    }
    /// <summary>
    /// Shows the window and lets the user create a new topic
    /// </summary>
    /// <param name="session"></param>
    /// <param name="parentFolder"></param>
    /// <param name="owner"></param>
    /// <returns>
    /// <seealso cref="ZalvaRo.NGFolder"/>A newly created NGFolder or null if the user cancels the operation</returns>
    public static NGFolder Show(NGSession session, NGFolder parentFolder, UIElement owner)
    {
      // Resolves the element's window through NGUI.GetParentWindow and uses it as owner.
      return Show(session, parentFolder, NGUI.GetParentWindow(owner));
    }

    #endregion
    #region Private-methods 

    private void Accept()
    {
      if (Validate())
      {
        // Stored once validation passes, even if the page limit later stops creation.
        NGUserPreferences.Instance.HiddenParagraphStreams = this.paragraphStreamSelector.HiddenParagraphStreams;

        // A value of zero or less triggers an asynchronous page count; the state stays Normal
        // while it runs.
        if (Session.GetAppPermission("unlimitedpages") <= 0)
        { 
          Session.PageController.QueueCountObjects(HandleMaxPages, HandleError);
          return;
        }
        PerformSave();
      }

    }

    private void HandleMaxPages(int count)
    {
      // Example: with maxpages 10, a count of 10 shows the warning and saves nothing, while a
      // count of 9 proceeds to PerformSave.
      if (count >= Session.GetAppPermission("maxpages"))
      {
        MessageBox.Show(string.Format((string)Resources["maxPages"], Session.GetAppPermission("maxpages")), this.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
        // The state was never set to Loading on this path, so the dialog stays open and usable after
        // the warning.
        return;
      }
      PerformSave();

    }
    private void PerformSave()
    {
      // A new topic object is built on each call; only HandleError's retry reuses the existing
      // one.
      createdFolder = new NGTopic();
      createdFolder.ParentUID = parentFolder.ObjectUID;
      createdFolder.Permissions[NGObject.GrantAction.View] = parentFolder.Permissions[NGObject.GrantAction.View];
      createdFolder.Permissions[NGObject.GrantAction.Add] = parentFolder.Permissions[NGObject.GrantAction.Add];
      createdFolder.Permissions[NGObject.GrantAction.Modify] = parentFolder.Permissions[NGObject.GrantAction.Modify];
      createdFolder.Permissions[NGObject.GrantAction.Admin] = parentFolder.Permissions[NGObject.GrantAction.Admin];
      createdFolder.Permissions[NGObject.GrantAction.Delete] = parentFolder.Permissions[NGObject.GrantAction.Delete];
      createdFolder.Owner = Session.UserUID;
      createdFolder.OwnerGroup = Session.MainGroupUID;
      // Name is the filename-safe form of the entered text, while Caption keeps the text exactly
      // as typed.
      createdFolder.Name = NG.SafeFilename(textBoxName.Text, false);
      createdFolder.Caption = textBoxName.Text;
      // IsChecked is a nullable bool, so the indeterminate state is treated as not hidden.
      createdFolder.Hide = checkBoxHide.IsChecked == true;

      // Set before queueing so that OK, Cancel and closing are blocked until a callback resets the
      // state.
      LoadState = NGObject.LoadStates.Loading;
      Session.FolderController.QueueSave(createdFolder, true, false, false,
        HandleSaveFolderSuccess, HandleError);
    }
    private void HandleSaveFolderSuccess(NGObjectChange changes)
    {
      // Adds the topic only when the parent's children are already loaded; otherwise the parent's
      // list is left untouched.
      if (parentFolder.LoadStateChildren == NGObject.LoadStates.Normal)
        parentFolder.Children.Add(createdFolder);

      // The index page comes from the loaded plugin keyed "NGPluginPageDefault" and is parented to
      // the topic's ObjectUID, which exists once the save has succeeded.
      createdPage = Session.PageController.LoadedPlugins["NGPluginPageDefault"].CreateNew();
      // An empty caption box falls back to the raw name text.
      createdPage.Caption = this.textBoxCaption.Text == "" ? textBoxName.Text : textBoxCaption.Text;
      createdPage.Name = "index.html";
      createdPage.ParentUID = createdFolder.ObjectUID;
      createdPage.HiddenParagraphStreams = this.paragraphStreamSelector.HiddenParagraphStreams;
      Session.PageController.QueueSave(createdPage, true, false, false, 
        HandleSavePageSuccess, HandleError);
    }

    private void HandleSavePageSuccess(NGObjectChange changes)
    {
      // The state must return to Normal before DialogResult is set, because setting it closes the
      // window and Window_Closing cancels the close while Loading.
      LoadState = NGObject.LoadStates.Normal;
      DialogResult = true;
    }

    /// <summary>
    /// Serves as the error callback for the page count, the topic save and the page save.
    /// </summary>
    private void HandleError(Exception ex)
    {
      NGRestDuplicateValueException dupEx = ex as NGRestDuplicateValueException;

      if (dupEx != null) // automatically modify name and save again
      {
        // A single collision on "name" takes the server's proposed alternative; any other
        // duplicate gets a short local UID as its name. The caption is unchanged, and the state
        // stays Loading during the retry.
        if (dupEx.Collisions.Count == 1 && dupEx.Collisions[0].PropertyName == "name")
          createdFolder.Name = dupEx.Collisions[0].PropertyValueAlternative;
        else
          createdFolder.Name = NG.CreateLocalUIDShort();

        Session.FolderController.QueueSave(createdFolder, true, false, false,
          HandleSaveFolderSuccess, HandleError);
        return;
      }

      this.LoadState = NGObject.LoadStates.Normal;
      NGUI.HandleException(ex);
    }

    private void WriteToControls()
    {
      textBlockHeader.Text = string.Format(textBlockHeader.Text, parentFolder.DisplayName);
      textBlockHelp.Text = string.Format(textBlockHelp.Text, parentFolder.DisplayName);
      // Validate compares the checkbox against this stored default to detect a change.
      this.checkBoxHide.IsChecked = NGUserPreferences.Instance.HideNewTopics;
      this.paragraphStreamSelector.HiddenParagraphStreams = NGUserPreferences.Instance.HiddenParagraphStreams;
    }

    private void ReadFromControls()
    {
    }

    private bool Validate()
    {
      if (textBoxName.Text == String.Empty)
      {
        textBoxName.Focus();
        MessageBox.Show((string)FindResource("emptyName"), this.Title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
        return false;
      }

      // If the checkbox differs from the stored default, Yes stores the new value as the default
      // and No keeps the old default but still creates the topic. Cancel aborts, and the question
      // key depends on the checked state.
      if (this.checkBoxHide.IsChecked != NGUserPreferences.Instance.HideNewTopics)
      {
        MessageBoxResult r = MessageBox.Show((string)FindResource(this.checkBoxHide.IsChecked == true ? "hideTopics" : "showTopics"), this.Title, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
        if (r == MessageBoxResult.Cancel)
          return false;
        else if (r == MessageBoxResult.Yes)
          NGUserPreferences.Instance.HideNewTopics = this.checkBoxHide.IsChecked == true;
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

    /// <summary>
    /// The minimum size is fixed to the size laid out at load time.
    /// </summary>
    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
      this.MinHeight = this.ActualHeight;
      this.MinWidth = this.ActualWidth;
      textBoxName.Focus();
      // The header and help texts from the markup act as format strings that receive the parent's
      // display name.
      WriteToControls();
    }

    /// <summary>
    /// textBlockEmpty acts as a placeholder over the caption box and is hidden while the box has
    /// focus.
    /// </summary>
    private void textBoxCaption_GotFocus(object sender, RoutedEventArgs e)
    {
      this.textBlockEmpty.Visibility = Visibility.Collapsed;
    }

    private void textBoxCaption_LostFocus(object sender, RoutedEventArgs e)
    {
      // Reappears only if the caption is still null or empty when focus leaves.
      this.textBlockEmpty.Visibility = string.IsNullOrEmpty(this.textBoxCaption.Text) ? Visibility.Visible : Visibility.Hidden;
    }

    private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      if (LoadState == NGObject.LoadStates.Loading)
        e.Cancel = true;
    }
    #endregion


  }
}
