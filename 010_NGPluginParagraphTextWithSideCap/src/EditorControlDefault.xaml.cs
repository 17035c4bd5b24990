/*
 * Edits one side-caption text paragraph through an HTML editor and a separate advanced-settings
 * dialog. WriteToControls loads the text into the editor and copies the caption and separator
 * values into a fresh Settings object. The dialog changes that object's fields in place.
 * ReadFromControls later writes the text and those fields back to the paragraph, builds the
 * preview string and replaces the keywords only if the user added any. Selected editor text can be
 * appended to the keyword list without duplicates.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTextWithSideCaptionNS
{
	public partial class EditorControlDefault : NGPluginParagraphEditorControl
	{
		public EditorControlDefault(ZalvaRo.NGSession session) : base()
		{
			InitializeComponent();
			Session = session;
		}

		public override void ReadFromControls(NGPluginParagraph paragraph)
		{
			base.ReadFromControls(paragraph);
			
			NGPluginParagraphTextWithSideCaption p = paragraph as NGPluginParagraphTextWithSideCaption;
			// The preview line count below is derived from this HTML, so markup characters count
			// toward it too.
			p.Text = htmlEditor.HTML;
			p.CaptionAlignment = settings.CaptionAlignment;
			p.CaptionPosition = settings.CaptionPosition;
			p.CaptionColor = settings.CaptionColor;
			p.CaptionWidth = settings.CaptionWidth;
			p.SeparatorColor = settings.SeparatorColor;
			p.SeparatorWidth = settings.SeparatorWidth;
			
			// One preview line per 200 characters, clamped to 2..10: for example, 1000 characters
			// give 5 lines, 100 give 0 and become 2, and 5000 give 25 and become 10.
			int numberOfLines = p.Text.Length / 200;
			if (numberOfLines < 2) numberOfLines = 2;
			if (numberOfLines > 10) numberOfLines = 10;
			// Produces text such as "Left,5", which is the "position,lines" form that
			// Preview.Update splits on the comma.
			p.PreviewData = string.Format("{0},{1}", p.CaptionPositionVerbose, numberOfLines);
			
			// String comparison by value, so the paragraph's keywords are left untouched unless
			// the keyword handler actually appended something.
			if (originalKeywords != editedKeywords)
				p.Keywords = editedKeywords;
		}

		public override void WriteToControls(NGPluginParagraph paragraph)
		{
			base.WriteToControls(paragraph);

			NGPluginParagraphTextWithSideCaption p = paragraph as NGPluginParagraphTextWithSideCaption;
			htmlEditor.HTML = p.Text;
			// A new object per load; the dialog keeps a reference to it and mutates its fields, so
			// ReadFromControls sees whatever the dialog accepted.
			settings = new WindowAdvancedSettings.Settings
			{
				CaptionAlignment = p.CaptionAlignment,
				CaptionPosition = p.CaptionPosition,
				CaptionColor = p.CaptionColor,
				CaptionWidth = p.CaptionWidth,
				SeparatorColor = p.SeparatorColor,
				SeparatorWidth = p.SeparatorWidth
			};
			editedKeywords = p.Keywords;
			// Keeping an unchanged copy lets ReadFromControls detect whether any keyword was
			// added.
			originalKeywords = p.Keywords;
		}

		string editedKeywords;
		string originalKeywords;

		WindowAdvancedSettings.Settings settings;
		
		private void ImageButton_Click(object sender, RoutedEventArgs e)
		{
			// The result is ignored because the dialog only writes into settings when OK is
			// accepted, so a cancel leaves the values as they were.
			WindowAdvancedSettings.Show(Session, settings, this);
		}

		private void htmlEditor_ExtractKeyword(object sender, RoutedEventArgs e)
		{
			string selectedText = htmlEditor.richTextBoxHTML.Selection.Text.Trim();
			// The match ignores case under the current culture and trims each stored entry, so "
			// Foo" already blocks "foo"; new entries are joined with ", ".
			if (selectedText != "")
			{
				string[] keywords = editedKeywords.Split(',');
				bool exists = false;
				foreach (string keyword in keywords)
				{
					if (keyword.Trim().Equals(selectedText, StringComparison.CurrentCultureIgnoreCase))
					{
						exists = true;
						break;
					}
				}
				if (!exists)
				{
					if (editedKeywords.Trim() == "")
						editedKeywords = selectedText;
					else
						editedKeywords += ", " + selectedText;
				}
			}
		}
	}
}
