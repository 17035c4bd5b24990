/*
 * Edits one HTML paragraph in a WPF control. WriteToControls copies an NGPluginParagraphHTML's
 * HTML, head code, panorama mode, cookie id and cookie-message flag into the controls, and
 * ReadFromControls copies them back; each first lets the base class handle its own fields. The
 * panorama mode is stored as one of three strings and shown as three radio buttons. The open and
 * save buttons move the HTML text box content to or from a file, and remember the chosen folder
 * under the "html" user path key.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.IO;

using Microsoft.Win32;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphHTMLNS
{
	public partial class EditorControlDefault : NGPluginParagraphEditorControl
	{
		/// <summary>
		/// Builds the XAML controls, then keeps the session that the factory hands in.
		/// </summary>
		public EditorControlDefault(NGSession session)
			: base()
		{
			InitializeComponent();
			Session = session;
		}

		public override void ReadFromControls(NGPluginParagraph paragraph)
		{
			base.ReadFromControls(paragraph);
			// The caller must pass an NGPluginParagraphHTML, because the as-cast gives null for
			// any other type.
			NGPluginParagraphHTML paragraphHTML = paragraph as NGPluginParagraphHTML;
			paragraphHTML.HTML = textBoxHTML.Text;
			// When neither full-width radio button is checked, "allwaysboxed" is stored, so boxed
			// is the fallback mode.
			if(this.radioPanoramaMobileFullWidth.IsChecked == true)
            {
				paragraphHTML.Panorama = "mobilefullwidth";
            } else if (this.radioPanoramaAllwaysFullWidth.IsChecked == true )
            {
				paragraphHTML.Panorama = "allwaysfullwidth";
			} else
            {
				paragraphHTML.Panorama = "allwaysboxed";
			}
			paragraphHTML.CookieId = this.textBoxCookieId.Text;
			paragraphHTML.ShowCookieMessage = (bool)this.checkBoxShowCookieMessage.IsChecked;
			paragraphHTML.HeadCode = this.textBoxHead.Text;
		}

		public override void WriteToControls(NGPluginParagraph paragraph)
		{
			base.WriteToControls(paragraph);
			NGPluginParagraphHTML paragraphHTML = paragraph as NGPluginParagraphHTML;
			textBoxHTML.Text = paragraphHTML.HTML;
			textBoxHead.Text = paragraphHTML.HeadCode;
			// Any other panorama value, including null or unknown text, selects the boxed button,
			// so the next ReadFromControls stores "allwaysboxed".
			if (paragraphHTML.Panorama == "mobilefullwidth")
            {
				this.radioPanoramaMobileFullWidth.IsChecked = true;
            } else if (paragraphHTML.Panorama == "allwaysfullwidth")
            {
				this.radioPanoramaAllwaysFullWidth.IsChecked = true;
			} else
            {
				this.radioPanoramaAlwaysBoxed.IsChecked = true;
			}
			this.textBoxCookieId.Text = paragraphHTML.CookieId;
			this.checkBoxShowCookieMessage.IsChecked = paragraphHTML.ShowCookieMessage;
			// The head-code toggle starts checked only when the paragraph has head code.
			this.toggleButtonHead.IsChecked = paragraphHTML.HeadCode != "";
		}

		private void buttonOpen_Click(object sender, RoutedEventArgs e)
		{
			OpenHTML();
		}

		private void OpenHTML()
		{
			OpenFileDialog dialog = new OpenFileDialog();
			// FindResource looks the keys up through this control's resource chain and throws if a
			// key is missing.
			dialog.DefaultExt = (string)this.FindResource("extensionHTML");
			dialog.Filter = (string)this.FindResource("filterHTML");
			dialog.InitialDirectory = NGUserPaths.Instance["html"];
			dialog.Title = (string)this.FindResource("openHTML");
			dialog.CheckFileExists = true;
			// ShowDialog returns a nullable bool, so only an explicit OK (true) continues.
			if (dialog.ShowDialog(NGUI.GetParentWindow(this)) == true)
			{
				// The folder is remembered before the read, so it is kept even if reading fails.
				NGUserPaths.Instance["html"] = Path.GetDirectoryName(dialog.FileName);
				try
				{
					using (TextReader tr = new StreamReader(dialog.FileName))
					{
						// Replaces the whole text box content with the file's text.
						this.textBoxHTML.Text = tr.ReadToEnd();
					}
				}
				catch (Exception)
				{
					// Any exception while reading shows the error text formatted with the file
					// name without its extension.
					MessageBox.Show(string.Format((string)this.FindResource("errorOpenHTML"), Path.GetFileNameWithoutExtension(dialog.FileName)), (string)this.FindResource("openHTML"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
				}

			}
		}

		private void buttonSave_Click(object sender, RoutedEventArgs e)
		{
			SaveHTML();
		}

		private void SaveHTML()
		{
			SaveFileDialog dialog = new SaveFileDialog();
			dialog.DefaultExt = (string)this.FindResource("extensionHTML");
			dialog.Filter = (string)this.FindResource("filterHTML");
			dialog.InitialDirectory = NGUserPaths.Instance["html"];
			dialog.Title = (string)this.FindResource("saveHTML");
			// The suggested file name also comes from the resources.
			dialog.FileName = (string)this.FindResource("filenameHTML");
			dialog.ValidateNames = true;
			if (dialog.ShowDialog(NGUI.GetParentWindow(this)) == true)
			{
				NGUserPaths.Instance["html"] = Path.GetDirectoryName(dialog.FileName);
				try
				{
					// A StreamWriter opened on a path overwrites an existing file.
					using (TextWriter tw = new StreamWriter(dialog.FileName))
					{
						tw.Write(this.textBoxHTML.Text);
					}
				}
				catch (Exception)
				{
					MessageBox.Show((string)this.FindResource("errorSaveHTML"), (string)this.FindResource("saveHTML"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
				}
			}
		}

		private void radioPanorama_Click(object sender, RoutedEventArgs e)
		{
			// Closes the panorama drop-down once a mode is picked.
			this.dropDownButtonPanorama.IsOpen = false;
		}

        private void TextBoxCookieId_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
			// Either key closes the drop-down. The typed id stays in the box and is read back by
			// ReadFromControls.
			if (e.Key == System.Windows.Input.Key.Return || e.Key == System.Windows.Input.Key.Escape)
			{
				this.dropDownButtonCookies.IsOpen = false;
			}
		}
    }
}
