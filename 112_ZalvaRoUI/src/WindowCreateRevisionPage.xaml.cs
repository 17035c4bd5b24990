/*
 * Creates a revision of a plugin page through the session's page controller and returns the new
 * page, or null if the dialog ends any other way. An empty revisionUID turns the dialog into a
 * publish prompt: the name field is hidden and an empty name is sent. Otherwise the user enters a
 * revision name. Accept disables the name grid, shows a progress bar and queues the request. From
 * then on, the callbacks drive the dialog: progress advances the bar, success stores the page and
 * closes with true, and an error is reported before the dialog closes with false.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
  /// <summary>
  /// WindowCreateRevisionPage.xaml 的交互逻辑
  /// </summary>
  public partial class WindowCreateRevisionPage : Window
  {
    private NGSession session;
    private NGPluginPage originalPage;
    private NGPluginPage revisionPage;
    /// <summary>
    /// An empty string selects publishing instead of creating a named revision.
    /// </summary>
    private string revisionUID;

    public WindowCreateRevisionPage(NGSession session, NGPluginPage originalPage, string revisionUID)
    {
      this.session = session;
      this.originalPage = originalPage;
      this.revisionUID = revisionUID;
      InitializeComponent();
    }

    static public NGPluginPage Show(NGSession session, NGPluginPage originalPage, string revisionUID)
    {
      WindowCreateRevisionPage window = new WindowCreateRevisionPage(session, originalPage, revisionUID);
      window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
      // Only HandleSuccess sets DialogResult to true, so revisionPage is always set whenever it is
      // returned.
      if (window.ShowDialog() != true) return null; else return window.revisionPage;
    }

    static public NGPluginPage Show(NGSession session, NGPluginPage originalPage, string revisionUID, Window owner)
    {
      WindowCreateRevisionPage window = new WindowCreateRevisionPage(session, originalPage, revisionUID);
      window.Owner = owner;
      window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
      if (window.ShowDialog() != true) return null; else return window.revisionPage;
    }

    static public NGPluginPage Show(NGSession session, NGPluginPage originalPage, string revisionUID, Control owner)
    {
      return Show(session, originalPage, revisionUID, NGUI.GetParentWindow(owner));
    }

    private void Accept()
    {
      // gridName.IsEnabled also marks whether a request is pending. In publish mode the grid is
      // collapsed but still enabled, so the first press goes through.
      if (Validate() && gridName.IsEnabled)
      {
        string revisionName = "";
        // Example: in publish mode revisionName stays empty, and whatever is typed in the box is
        // ignored.
        if (revisionUID != "") revisionName = textBoxName.Text;

        // The name cannot be edited once the request is queued, and pressing OK again while
        // it is pending queues nothing further.
        gridName.IsEnabled = false;
        progressBar.Value = 0;
        gridProgress.Visibility = Visibility.Visible;
        session.PageController.QueueCreateRevision(originalPage, revisionUID, revisionName, HandleSuccess, HandleError, HandleProgress);
      }
    }

    private void HandleSuccess(NGPluginPage result)
    {
      revisionPage = result;
      DialogResult = true;
    }

    private void HandleError(Exception ex)
    {
      NGUI.HandleException(ex);
      DialogResult = false;
    }

    /// <summary>
    /// The first progress callback switches the bar from indeterminate to counting, and each call
    /// adds one. Example: after three calls the value is 3.
    /// </summary>
    private void HandleProgress()
    {
      progressBar.IsIndeterminate = false;
      progressBar.Value += 1;
    }

    private void WriteToControls()
    {
      if (revisionUID == "")
      {
        gridName.Visibility = Visibility.Collapsed;
        textBlockAbstract.Text = (string)FindResource("PublishRevision");
      }
      else
      {
        gridName.Visibility = Visibility.Visible;
        textBlockAbstract.Text = (string)FindResource("CreateRevision");
        // The existing name is selected so that typing replaces it.
        textBoxName.SelectAll();
        textBoxName.Focus();
      }
    }

    private bool Validate()
    {
      return true;
    }

    private void CommandBindingHelp_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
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
  }
}
