/*
 * Moves the settings of a video teaser paragraph between the editor's WPF controls and the
 * paragraph object. WriteToControls fills the three video source selectors, the poster picture,
 * link, colors and check boxes from the paragraph, and ReadFromControls copies the same fields
 * back. Each runs the base class version first, so shared paragraph fields are handled before the
 * teaser-specific ones.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo.UI;
using ZalvaRo;

namespace NGPluginParagraphVideoTeaserNS
{
	public partial class EditorControlDefault : NGPluginParagraphEditorControl
	{
		/// <summary>
		/// The factory's CreateEditorControl builds this control and passes in its own session;
		/// InitializeComponent runs first so the named XAML controls exist.
		/// </summary>
		public EditorControlDefault(ZalvaRo.NGSession session)
		{
			InitializeComponent();

			Session = session;
		}
		/// <summary>
		/// Expects an NGPluginParagraphVideoTeaser. Check boxes are compared with == true, so an
		/// unset (null) IsChecked is saved as false.
		/// </summary>
		public override void ReadFromControls(NGPluginParagraph paragraph)
		{
			base.ReadFromControls(paragraph);

			(paragraph as NGPluginParagraphVideoTeaser).MP4 = downloadSelectorMP4.ObjectUID;
			(paragraph as NGPluginParagraphVideoTeaser).Ogg = downloadSelectorOGG.ObjectUID;
			(paragraph as NGPluginParagraphVideoTeaser).WebM = downloadSelectorWebM.ObjectUID;
			(paragraph as NGPluginParagraphVideoTeaser).Loop = (checkBoxLoop.IsChecked == true);
			(paragraph as NGPluginParagraphVideoTeaser).Controls = (checkBoxControls.IsChecked == true);
			(paragraph as NGPluginParagraphVideoTeaser).Restart = (checkBoxRestart.IsChecked == true);
			(paragraph as NGPluginParagraphVideoTeaser).Poster = picturePoster.PictureUID;
			(paragraph as NGPluginParagraphVideoTeaser).Link = linkSelector.SelectedLink.ToString();
			(paragraph as NGPluginParagraphVideoTeaser).ColorForeground = colorSelectorForeground.SelectedColor;
			(paragraph as NGPluginParagraphVideoTeaser).ColorBackground = colorSelectorBackground.SelectedColor;
			(paragraph as NGPluginParagraphVideoTeaser).Closer = (checkBoxCloser.IsChecked == true);
			(paragraph as NGPluginParagraphVideoTeaser).Panorama = (checkBoxPanorama.IsChecked == true);
		}

		public override void WriteToControls(NGPluginParagraph paragraph)
		{
			base.WriteToControls(paragraph);

			NGPluginParagraphVideoTeaser nppc = paragraph as NGPluginParagraphVideoTeaser;

			downloadSelectorMP4.ObjectUID = nppc.MP4;
			downloadSelectorOGG.ObjectUID = nppc.Ogg;
			downloadSelectorWebM.ObjectUID = nppc.WebM;
			checkBoxLoop.IsChecked = nppc.Loop;
			checkBoxControls.IsChecked = nppc.Controls;
			checkBoxRestart.IsChecked = nppc.Restart;
			picturePoster.PictureUID = nppc.Poster;
			colorSelectorForeground.SelectedColor = nppc.ColorForeground;
			colorSelectorBackground.SelectedColor = nppc.ColorBackground;
			// The stored link string is turned back into an NGLink here, the reverse of the
			// ToString call in ReadFromControls.
			linkSelector.SelectedLink = new NGLink(nppc.Link);
			checkBoxCloser.IsChecked = nppc.Closer;
			checkBoxPanorama.IsChecked = nppc.Panorama;
		}
	}
}
