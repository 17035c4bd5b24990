/*
 * A modal dialog edits the local text of one language resource, stored as HTML, with the
 * resource's caption and description shown beside it. On load it adds one button for each standard
 * page of the resource, and clicking a button inserts a link token for that page into the text.
 * Reset puts back the resource's default value, and it is enabled only while the text differs from
 * that default. OK copies the text back into the helper, and Show returns true only then.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LanguageResourceHelper = ZalvaRo.UI.ListBoxEditableLanguageResources.LanguageResourceHelper;
using System.ComponentModel;
using ZalvaRo;

namespace ZalvaRo.UI {
  public partial class WindowEditLanguageResourceWithStdPages : Window {
    private LanguageResourceHelper languageResourceHelper;
    private NGSession session;

    public WindowEditLanguageResourceWithStdPages(LanguageResourceHelper languageResourceHelper, NGSession session) {
      this.languageResourceHelper = languageResourceHelper;
      this.session = session;
      InitializeComponent();
    }

    public static bool Show(LanguageResourceHelper languageResourceHelper, NGSession session) {
      var window = new WindowEditLanguageResourceWithStdPages(languageResourceHelper, session);
      window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
      return window.ShowDialog() == true;
    }
    public static bool Show(LanguageResourceHelper languageResourceHelper, NGSession session, Window owner) {
      var window = new WindowEditLanguageResourceWithStdPages(languageResourceHelper, session);
      window.Owner = owner;
      window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
      return window.ShowDialog() == true;
    }
    public static bool Show(LanguageResourceHelper languageResourceHelper, NGSession session, Control owner) {
      return WindowEditLanguageResourceWithStdPages.Show(languageResourceHelper, session, NGUI.GetParentWindow(owner));
    }

    private bool Accept() {
      if (Validate()) {
        ReadFromControls();
        return true;
      }
      return false;
    }
    private void WriteToControls() {
      textBlockCaption.Text = languageResourceHelper.LanguageResource.Caption;
      textBoxLocalValue.Html = languageResourceHelper.LocalValue;
      textBlockDescription.Text = languageResourceHelper.LanguageResource.Description;
      // Selecting all the loaded text lets typing replace it at once.
      textBoxLocalValue.SelectAll();
      // The buttons are built only here, at load, so pages changed through the standard pages
      // dialog do not show up until the window is opened again.
      foreach(var entry in languageResourceHelper.LanguageResource.StandardPages) {
        ImageButton button = new ImageButton();
        button.Content = string.Format((string)Resources["buttonRessource"], entry.Value);
        // The key is kept in Tag so the click handler can build the link and find the page's
        // display name again.
        button.Tag = entry.Key;
        button.ButtonImage = NGUI.FindImageInRessources("/16x16/Link.png");
        button.Click += button_Click;
        wrapPanelStdPages.Children.Add(button);
      }
    }


    void button_Click(object sender, RoutedEventArgs e) {
      ImageButton button = sender as ImageButton;
      textBoxLocalValue.InsertToken("ng://standardpage/" + (string)button.Tag, languageResourceHelper.LanguageResource.StandardPages[(string)button.Tag]);
    }

    private void ReadFromControls() {
      languageResourceHelper.LocalValue = textBoxLocalValue.Html;
    }
    private bool Validate() {
      // No check applies, so OK always saves.
      return true;
    }

    private void buttonCancel_Click(object sender, RoutedEventArgs e) {

    }
    private void buttonOK_Click(object sender, RoutedEventArgs e) {
      if (Accept())
        this.DialogResult = true;
    }
    private void Window_Loaded(object sender, RoutedEventArgs e) {
      WriteToControls();
    }


    private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e) {
      NGUI.ShowHelpForWindow(this, false);
    }

    private void buttonReset_Click(object sender, RoutedEventArgs e) {
      textBoxLocalValue.Html = languageResourceHelper.LanguageResource.DefaultValue;
    }

    private void textBoxLocalValue_TextChanged(object sender, TextChangedEventArgs e) {
      // Runs on every edit, including when Reset or loading sets the HTML, so the Reset button
      // follows the current text.
      buttonReset.IsEnabled = languageResourceHelper.LanguageResource.DefaultValue != textBoxLocalValue.Html;
    }

    private void buttonStandardPages_Click(object sender, RoutedEventArgs e) {
      WindowEditStandardPages.Show(session, this);
    }
  }
}
