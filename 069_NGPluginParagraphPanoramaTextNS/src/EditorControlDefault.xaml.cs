/*
 * Edits a panorama text paragraph. WriteToControls loads the paragraph's HTML into the HTML editor
 * and copies its colors, paddings and fade effect into a LayoutSettings object. The Advanced
 * button hands that object to WindowConfig, which edits it in place. ReadFromControls copies the
 * editor HTML and that same object back onto the paragraph, so WriteToControls must run before the
 * dialog or ReadFromControls is used.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;


namespace NGPluginParagraphPanoramaTextNS
{
	/// <summary>
	/// Interaction logic for EditorControlDefault.xaml
	/// </summary>
	public partial class EditorControlDefault : NGPluginParagraphEditorControl
	{
		/// <summary>
		/// Comma-separated keyword list that grows through htmlEditor_ExtractKeyword.
		/// originalKeywords keeps the loaded value, so ReadFromControls writes keywords back only
		/// when they differ.
		/// </summary>
		private string editedKeywords;
		private string originalKeywords;
		private WindowConfig.LayoutSettings layoutSettings;
		
		public EditorControlDefault(NGSession session)
		{
			InitializeComponent();
			Session = session;
			this.DataContext = this;
		}

		public override void ReadFromControls(NGPluginParagraph paragraph)
		{
			base.ReadFromControls(paragraph);
			NGPluginParagraphPanoramaText p = paragraph as NGPluginParagraphPanoramaText;
			p.Text = htmlEditor.HTML;
			p.ColorBackground = layoutSettings.ColorBackground;
			p.ColorForeground = layoutSettings.ColorForeground;
			p.ColorFrame = layoutSettings.ColorFrame;
			p.TextPaddingTopBottom = layoutSettings.TextPaddingTopBottom;
			p.TextPaddingLeftRight = layoutSettings.TextPaddingLeftRight;
			p.FadeEffect = layoutSettings.FadeEffect;
			if (originalKeywords != editedKeywords)
				p.Keywords = editedKeywords;
		}

		public override void WriteToControls(NGPluginParagraph paragraph)
		{
			base.WriteToControls(paragraph);
			NGPluginParagraphPanoramaText p = paragraph as NGPluginParagraphPanoramaText;
			htmlEditor.HTML = p.Text;
			layoutSettings = new WindowConfig.LayoutSettings()
				{
					ColorBackground = p.ColorBackground,
					ColorForeground = p.ColorForeground,
			 		ColorFrame = p.ColorFrame,
					TextPaddingTopBottom = p.TextPaddingTopBottom,
					TextPaddingLeftRight = p.TextPaddingLeftRight,
					FadeEffect = p.FadeEffect
				};
			editedKeywords = p.Keywords;
			originalKeywords = p.Keywords;
		}
		
		void buttonAdvanced_Click(object sender, RoutedEventArgs e)
		{
			// LayoutSettings is a class, so pressing OK changes this editor's own instance
			// directly and nothing needs copying back here.
			WindowConfig.Show(Session, layoutSettings, this);
		}
		
		void htmlEditor_ExtractKeyword(object sender, RoutedEventArgs e)
		{
			// Adds the trimmed selection unless it is empty or already listed, ignoring case. With
			// "Alps, Lake", selecting " lake " changes nothing, while selecting "Glacier" gives
			// "Alps, Lake, Glacier".
			string keyword = htmlEditor.richTextBoxHTML.Selection.Text.Trim();
			if (keyword != "")
			{
				string[] existingKeywords = this.editedKeywords.Split(new char[] { ',' });
				bool exists = false;
				foreach (string baseKeyword in existingKeywords)
				{
					if (baseKeyword.Trim().Equals(keyword, StringComparison.CurrentCultureIgnoreCase))
					{
						exists = true;
						break;
					}
				}
				if (!exists)
				{
					if (this.editedKeywords.Trim() == "")
					{
						this.editedKeywords = keyword;
					}
					else
					{
						this.editedKeywords += (", " + keyword);
					}
				}		
			}
		}
	}	
}
