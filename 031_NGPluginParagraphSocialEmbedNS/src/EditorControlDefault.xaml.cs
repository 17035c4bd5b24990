/*
 * Editor control that copies a social embed paragraph's network id and embed code into a network
 * combo box and a code text box, and copies them back. WriteToControls fills the combo with every
 * known network id and its localized caption, then selects the stored network. ReadFromControls
 * writes the values back to the paragraph. The paste command and the paste hyperlink both run
 * PasteCode, which takes the trimmed clipboard text, detects the network through
 * NGPluginParagraphSocialEmbed.GetNetwork, selects it if found, and puts the code in the text box.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalvaRo;

namespace NGPluginParagraphSocialEmbedNS
{
  /// <summary>
	/// Interaction logic for EditorControlDefault.xaml
	/// </summary>
	public partial class EditorControlDefault:NGPluginParagraphEditorControl
	{

		public EditorControlDefault (NGSession session)
		{
			InitializeComponent ();
      this.Session = session;
    }

    public override void ReadFromControls (NGPluginParagraph paragraph)
    {
      base.ReadFromControls (paragraph);
      NGPluginParagraphSocialEmbed paraGraph = paragraph as NGPluginParagraphSocialEmbed;

      // When the code box is empty the network is stored as empty, whatever the combo shows.
      // PreviewData is given the network id because the preview control is bound to it.
      paraGraph.Network = textBoxCode.Text == "" ? "" : (string)comboBoxNetwork.SelectedValue;
      paraGraph.Html = textBoxCode.Text;
      paraGraph.PreviewData = paraGraph.Network;
    }

    public override void WriteToControls (NGPluginParagraph paragraph)
    {
      base.WriteToControls (paragraph);
      NGPluginParagraphSocialEmbed paraGraph = paragraph as NGPluginParagraphSocialEmbed;

      Dictionary<string, string> dictionaryNetwork = new Dictionary<string,string> ();
      // Keys are network ids and values are captions looked up as id plus "Caption", so "youtube"
      // reads the resource "youtubeCaption".
      foreach (string networkId in NGPluginParagraphSocialEmbed.NetworkIds)
        dictionaryNetwork.Add (networkId, (string)PluginResources.Instance [networkId + "Caption"]);

			comboBoxNetwork.ItemsSource = dictionaryNetwork;
      // A paragraph with no network yet, such as a new one, opens with "instagram" selected.
      comboBoxNetwork.SelectedValue = paraGraph.Network == "" ? "instagram" : paraGraph.Network;
      textBoxCode.Text = paraGraph.Html;
    }

    private void CommandBindingPaste_Executed (object sender, ExecutedRoutedEventArgs e)
    {
      PasteCode ();
    }

    void PasteCode ()
    {
      // Trimming matters because GetNetwork requires the code to start with "<" and end with ">",
      // which surrounding whitespace would prevent.
      string code = Clipboard.GetText ().Trim ();
      if (code == "") {
        MessageBox.Show ((string) this.Resources ["noCode"], (string)PluginResources.Instance ["factoryCaption"], MessageBoxButton.OK, MessageBoxImage.Warning);
        return;
      }
      string network = NGPluginParagraphSocialEmbed.GetNetwork (code);
      // Unrecognized code is still placed in the text box after the message, and the combo keeps
      // its previous selection.
      if (network == "") {
        MessageBox.Show ((string) this.Resources ["unknownCode"], (string)PluginResources.Instance ["factoryCaption"], MessageBoxButton.OK, MessageBoxImage.Information);
      }
      else
        comboBoxNetwork.SelectedValue = network;
      textBoxCode.Text = code;
    }

    private void HyperlinkPaste_Click (object sender, RoutedEventArgs e)
    {
      PasteCode ();
    }
	}
}
