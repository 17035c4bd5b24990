/*
 * Edits three HTML fragments, for the head, the top of the body and the bottom of the body, in
 * text boxes, and copies them to and from a string dictionary keyed by the three part names.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
	public partial class EditorHTMLCode : UserControl
	{
		private const string PartHead = "head";
		private const string PartBodyTop = "bodytop";
		private const string PartBodyBottom = "bodybottom";

		public EditorHTMLCode()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Keys other than the three part names are ignored, and a box whose key is absent keeps
		/// its current text.
		/// </summary>
		public void ReadFromDictionary(Dictionary<string, string> dictionary)
		{
			foreach (KeyValuePair<string, string> pair in dictionary)
			{
				switch (pair.Key)
				{
					case PartHead:
						textBoxHead.Text = pair.Value;
						break;
					case PartBodyTop:
						textBoxBodyTop.Text = pair.Value;
						break;
					case PartBodyBottom:
						textBoxBodyBottom.Text = pair.Value;
						break;
				}
			}
		}

		public void WriteToDictionary(Dictionary<string, string> dictionary)
		{
			// The dictionary is cleared first, and trimmed empty text is omitted, so a blank part
			// leaves no key at all.
			dictionary.Clear();
			if (textBoxHead.Text.Trim() != "")
			{
				dictionary[PartHead] = textBoxHead.Text.Trim();
			}
			if (textBoxBodyTop.Text.Trim() != "")
			{
				dictionary[PartBodyTop] = textBoxBodyTop.Text.Trim();
			}
			if (textBoxBodyBottom.Text.Trim() != "")
			{
				dictionary[PartBodyBottom] = textBoxBodyBottom.Text.Trim();
			}
		}
	}
}
