/*
 * Shows a modal dialog that edits one product download entry in place: its caption, the selected
 * download, two expiry limits and a maximum download count. Loaded copies the entry's values into
 * the controls, and OK runs validation before copying them back, so the entry changes only when
 * the dialog returns true. Validation requires a caption and a selected download. It refuses a
 * download already chosen by another entry in the collection and requires each number field to
 * hold a non-negative value.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
	/// <summary>
	/// Interaction logic for WindowEditProductDownload.xaml
	/// </summary>
	public partial class WindowEditProductDownload : Window
	{
    /// <summary>
    /// Backs Session with a dependency property so it can take part in WPF data binding; its
    /// default value is null.
    /// </summary>
    public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditProductDownload), new UIPropertyMetadata(null));

    private NGProductDownload download;
    /// <summary>
    /// The collection the edited entry belongs to, used only to find other entries that point at
    /// the same download.
    /// </summary>
    private NGProductDownloads downloads;

    public WindowEditProductDownload (NGSession session, NGProductDownload download, NGProductDownloads downloads)
    {
      Session = session;
      this.download = download;
      this.downloads = downloads;
      InitializeComponent ();
    }

    [System.ComponentModel.Category ("Common Properties")]
    public NGSession Session {
      get { return (NGSession)GetValue (SessionProperty); }
      set { SetValue (SessionProperty, value); }
    }

    public static bool Show (NGSession session, NGProductDownload download, NGProductDownloads downloads)
    {
      WindowEditProductDownload window = new WindowEditProductDownload (session, download, downloads);
      window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
      return window.ShowDialog () == true;
    }

    public static bool Show (NGSession session, NGProductDownload download, NGProductDownloads downloads, Window owner)
    {
      WindowEditProductDownload window = new WindowEditProductDownload (session, download, downloads);
      window.Owner = owner;
      window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
      return window.ShowDialog () == true;
    }

    public static bool Show (NGSession session, NGProductDownload download, NGProductDownloads downloads, Control owner)
    {
      return Show (session, download, downloads, NGUI.GetParentWindow (owner));
    }
    
    private bool Accept ()
    {
      if (Validate ()) {
        ReadFromControls ();
        return true;
      } else {
        return false;
      }
    }

    private void WriteToControls ()
    {
      textBoxCaption.Text = download.Caption;
      // The selector is driven by the entry's DownloadUID, and the chosen identifier is read back
      // from it in ReadFromControls.
      downloadSelector.ObjectUID = download.DownloadUID;
      textBoxExpiresAfterBuy.Value = download.ExpiresDaysAfterBuy;
      textBoxExpiresAfterDownload.Value = download.ExpiresMinutesAfterDownload;
      textBoxMaxDownloads.Value = download.MaxDownloads;
    }

    private void ReadFromControls ()
    {
      download.Caption = textBoxCaption.Text;
      download.DownloadUID = downloadSelector.ObjectUID;
      // Value.Value relies on Validate having already rejected empty number fields; reading a
      // field without a value would throw here.
      download.ExpiresDaysAfterBuy = textBoxExpiresAfterBuy.Value.Value;
      download.ExpiresMinutesAfterDownload = textBoxExpiresAfterDownload.Value.Value;
      download.MaxDownloads = textBoxMaxDownloads.Value.Value;
    }

    private bool Validate ()
    {
      if (textBoxCaption.Text == "") {
        MessageBox.Show ((string)Resources ["missingName"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
        textBoxCaption.Focus ();
        return false;
      }
      // Both null and the empty string count as no selection.
      if (downloadSelector.ObjectUID == "" || downloadSelector.ObjectUID == null) {
        MessageBox.Show ((string)Resources ["missingDownload"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
        return false;
      }
      // Excludes the edited entry itself, so reopening an entry and keeping its download is not
      // reported as a duplicate.
      NGProductDownload duplicate = downloads.FirstOrDefault (d => d != download && d.DownloadUID == downloadSelector.ObjectUID);
      if (duplicate != null) {
        MessageBox.Show ((string)Resources ["duplicate"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
        return false;
      }
      // All three number fields share one check and one message, and the first failing field in
      // this order is the one that gets focus.
      foreach (TextBoxInt textBox in new TextBoxInt[] { textBoxExpiresAfterBuy, textBoxExpiresAfterDownload, textBoxMaxDownloads }) {
        // Zero passes; a field left empty or holding a negative number, such as -1 in the maximum
        // downloads box, stops validation at that field.
        if (!textBox.Value.HasValue || textBox.Value < 0) {
          MessageBox.Show ((string)Resources ["illegalExpiry"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
          textBox.Focus ();
          return false;
        }
      }
      return true;
    }

    private void buttonCancel_Click (object sender, RoutedEventArgs e)
    {

    }

    private void buttonOK_Click (object sender, RoutedEventArgs e)
    {
      if (Accept ()) {
        // Setting DialogResult closes the window and makes ShowDialog return true; on failed
        // validation the window stays open.
        DialogResult = true;
      }
    }

    private void Window_Loaded (object sender, RoutedEventArgs e)
    {
      WriteToControls ();
    }

    private void CommandBindingHelp_Executed (object sender, ExecutedRoutedEventArgs e)
    {
      NGUI.ShowHelpForWindow (this, true);
    }
    
	}
}
