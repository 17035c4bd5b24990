/*
 * Shows a modal prompt asking whether to store credentials for a given URL and reports the user's
 * choice as one of three enum values. Each Show overload builds the window, centers it on the
 * screen or on an owner, blocks in ShowDialog and then returns the result field. The constructor
 * presets that field to DontSave, so closing the window without pressing a button yields DontSave.
 * The Control overload finds the owning window and delegates.
 */
using System.Media;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
  /// <summary>
  /// WindowAskToSaveCredentials.xaml 的交互逻辑
  /// </summary>
  public partial class WindowAskToSaveCredentials : Window
  {
    public enum WindowAskToSaveCredentialsResults { Save, DontSave, DontAsk }

    private string url;
    private WindowAskToSaveCredentialsResults result;

    public WindowAskToSaveCredentials(string url)
    {
      this.url = url;
      result = WindowAskToSaveCredentialsResults.DontSave;
      InitializeComponent();
      partURL.Text = url;
    }

    static public WindowAskToSaveCredentialsResults Show(string url)
    {
      WindowAskToSaveCredentials window = new WindowAskToSaveCredentials(url);
      window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
      window.ShowDialog();
      return window.result;
    }

    static public WindowAskToSaveCredentialsResults Show(string url, Window owner)
    {
      WindowAskToSaveCredentials window = new WindowAskToSaveCredentials(url);
      window.Owner = owner;
      window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
      window.ShowDialog();
      return window.result;
    }

    static public WindowAskToSaveCredentialsResults Show(string url, Control owner)
    {
      return Show(url, NGUI.GetParentWindow(owner));
    }

    private void buttonSave_Click(object sender, RoutedEventArgs e)
    {
      result = WindowAskToSaveCredentialsResults.Save;
      // Setting DialogResult closes the modal window and lets Show return. Show ignores the true
      // value and returns the recorded result instead.
      DialogResult = true;
    }

    private void buttonDontSave_Click(object sender, RoutedEventArgs e)
    {
      result = WindowAskToSaveCredentialsResults.DontSave;
      DialogResult = true;
    }

    private void buttonDontAsk_Click(object sender, RoutedEventArgs e)
    {
      result = WindowAskToSaveCredentialsResults.DontAsk;
      DialogResult = true;
    }

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
      SystemSounds.Asterisk.Play();
    }
  }
}
