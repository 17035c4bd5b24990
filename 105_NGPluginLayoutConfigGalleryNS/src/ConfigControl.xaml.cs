/*
 * Provides a settings panel with a slider for an auto-progress count. The slider value is saved
 * into a shared settings dictionary under this instance's id plus a fixed suffix, and read back
 * only when that key exists. A description text is refreshed each time the slider changes. Session
 * and id come from the second constructor, and saving, reading and the hyperlink handler depend on
 * them.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginLayoutConfigGalleryNS
{
  /// <summary>
  /// Interaktionslogik für ConfigControl.xaml
  /// </summary>
  public partial class ConfigControl : LayoutConfigControl
  {
    private const string PostFixAutoProgress = ".autoprogress";

    public int AutoProgress = 0;

    public ConfigControl()
    {
      InitializeComponent();

      // Sets the description text once, so it matches the slider's starting value before any
      // change event arrives.
      UpdateInfo();
    }

    public ConfigControl(NGSession session, string id) : this()
    {
      Session = session;
      Id = id;

      // XAML bindings resolve against this control's own members.
      this.DataContext = this;
    }

    public override void AppendToSettings(Dictionary<string, string> configDictionary)
    {
      // With id "g1" the key is "g1.autoprogress". The cast truncates, so a slider value of 2.7 is
      // stored as 2.
      configDictionary[Id + PostFixAutoProgress] = NG.IntToString((int)sliderAutoProgress.Value);
    }
    public override void ReadFromSettings(Dictionary<string, string> configDictionary)
    {
      // If the key is absent, the slider keeps its current value. Assigning a different value
      // fires ValueChanged, which refreshes the description.
      if (configDictionary.ContainsKey(Id + PostFixAutoProgress))
      {
        sliderAutoProgress.Value = NG.StringToInt(configDictionary[Id + PostFixAutoProgress]);
      }
    }

    private void sliderAutoProgress_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
    {
      UpdateInfo();
    }

    private void UpdateInfo()
    {
      // These are exact double comparisons: 0 and 1 get their own texts, and any other value is
      // passed as the format argument.
      if (sliderAutoProgress.Value == 0)
      {
        textBlockInfo.Text = (string)Resources["progressNo"];
      }
      else if (sliderAutoProgress.Value == 1)
      {
        textBlockInfo.Text = (string)Resources["progressOne"];
      }
      else
      {
        textBlockInfo.Text = string.Format((string)Resources["progressMore"], sliderAutoProgress.Value);
      }
    }

    private void Hyperlink_Click(object sender, RoutedEventArgs e)
    {
      // find the topic object based on its topic number (main folder root content)
      NGTopic topicSystemGalleryPlugins = Session.FolderController.GetFolder("w0000000000000000000000000000013") as NGTopic;
      // The "as" cast yields null when the folder is missing or is not a topic, and then the click
      // does nothing.
      if (topicSystemGalleryPlugins != null)
      {
        // edit the folder, and show tabItem "Bouquet" of the window (the tab page is specified by its WPF name)
        WindowEditTopic.EditFolder(topicSystemGalleryPlugins, Session, this, "tabItemBouquet");
      }
    }
  }
}
