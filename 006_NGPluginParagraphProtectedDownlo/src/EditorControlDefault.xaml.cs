/*
 * Lets an editor control move protected-download paragraph settings between the paragraph object
 * and its controls. WriteToControls fills the download selector, error page selector, instructions
 * editor and the two sliders from a paragraph. ReadFromControls writes the same five values back.
 * The restore link puts the default instructions text back into the editor.
 */
using ZalvaRo;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphProtectedDownloadNS
{
	/// <summary>
	/// Interaktionslogik für EditorControlDefault.xaml
	/// </summary>
	public partial class EditorControlDefault : NGPluginParagraphEditorControl
	{
		public EditorControlDefault(NGSession session) : base()
		{
			this.InitializeComponent();
			// The factory passes in its own Session, so the selectors can be used after
			// construction.
			Session = session;
		}

		public override void ReadFromControls(NGPluginParagraph paragraph)
		{
			// The base class handles the common paragraph fields first. The lines after it cast
			// the paragraph and expect an NGPluginParagraphProtectedDownload.
			base.ReadFromControls(paragraph);
			(paragraph as NGPluginParagraphProtectedDownload).Download = downloadSelector.ObjectUID;
			(paragraph as NGPluginParagraphProtectedDownload).ErrorPage = pageSelectorError.SelectedUID;
			(paragraph as NGPluginParagraphProtectedDownload).Instructions = htmlEditorInstructions.HTML;
			(paragraph as NGPluginParagraphProtectedDownload).Delay = (int) sliderDelay.Value;
			(paragraph as NGPluginParagraphProtectedDownload).Validity = (int) sliderValidity.Value;
		}

		public override void WriteToControls(NGPluginParagraph paragraph)
		{
			base.WriteToControls(paragraph);
			NGPluginParagraphProtectedDownload nGPluginParagraph = paragraph as NGPluginParagraphProtectedDownload;
			downloadSelector.ObjectUID = nGPluginParagraph.Download;
			pageSelectorError.SelectedUID = nGPluginParagraph.ErrorPage;
			htmlEditorInstructions.HTML = nGPluginParagraph.Instructions;
			sliderDelay.Value = nGPluginParagraph.Delay;
			sliderValidity.Value = nGPluginParagraph.Validity;
		}

		/// <summary>
		/// Click auf den wiederherstellen Link
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Hyperlink_Click(object sender, RoutedEventArgs e)
		{
			// This replaces whatever instructions text has been typed with the resource default,
			// and the typed text is lost.
			htmlEditorInstructions.HTML = NGPluginParagraphProtectedDownload.InstructionsDefault;
		}
	}
}
