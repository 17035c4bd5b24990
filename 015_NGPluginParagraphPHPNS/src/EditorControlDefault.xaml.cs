/*
 * Edits a PHP paragraph: WriteToControls copies a NGPluginParagraphPHP's code, head code, cookie
 * settings, panorama mode and cache value into the controls, and ReadFromControls copies them
 * back. The cache value lives only in the cache field between those two calls, and it is changed
 * through the WindowCache dialog. The Open and Save buttons load the code box from a file or write
 * it out, and they remember the last folder used under the "html" user path.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using IO = System.IO;
using ZalvaRo;
using ZalvaRo.UI;
using System.Windows.Input;

namespace NGPluginParagraphPHPNS
{
    /// <summary>
    /// Interaction logic for EditorControlDefault.xaml
    /// </summary>
    public partial class EditorControlDefault : ZalvaRo.NGPluginParagraphEditorControl
    {
        /// <summary>
        /// Cache setting of the paragraph being edited. It has no control of its own, so
        /// WriteToControls loads it, the cache button replaces it and ReadFromControls stores it
        /// back.
        /// </summary>
        string cache = "";

        public EditorControlDefault(ZalvaRo.NGSession session)
        {
            InitializeComponent();
            Session = session;
        }

        public override void ReadFromControls(ZalvaRo.NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);

            // The paragraph must be a NGPluginParagraphPHP; with any other type the as cast gives
            // null and the assignments below throw.
            NGPluginParagraphPHP php = paragraph as NGPluginParagraphPHP;
            // The trimmed text is written back into the text box, so the user sees the same text
            // that gets stored.
            textBoxPHP.Text = textBoxPHP.Text.Trim();
            php.Code = textBoxPHP.Text;
            php.Cache = cache;

            // The checked radio button is stored as a string key; anything other than the two
            // full-width buttons becomes "allwaysboxed".
            if (radioPanoramaMobileFullWidth.IsChecked == true)
            {
                php.Panorama = "mobilefullwidth";
            }
            else if (radioPanoramaAllwaysFullWidth.IsChecked == true)
            {
                php.Panorama = "allwaysfullwidth";
            }
            else
            {
                php.Panorama = "allwaysboxed";
            }

            php.CookieId = textBoxCookieId.Text;
            php.ShowCookieMessage = checkBoxShowCookieMessage.IsChecked.Value;
            php.HeadCode = textBoxHead.Text;
        }

        public override void WriteToControls(ZalvaRo.NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);

            NGPluginParagraphPHP php = paragraph as NGPluginParagraphPHP;
            textBoxPHP.Text = php.Code;
            cache = php.Cache;
            // Unknown or empty Panorama values fall back to the boxed radio button, matching the
            // default branch in ReadFromControls.
            if (php.Panorama == "mobilefullwidth")
            {
                radioPanoramaMobileFullWidth.IsChecked = true;
            }
            else if (php.Panorama == "allwaysfullwidth")
            {
                radioPanoramaAllwaysFullWidth.IsChecked = true;
            }
            else
            {
                radioPanoramaAlwaysBoxed.IsChecked = true;
            }
            textBoxCookieId.Text = php.CookieId;
            checkBoxShowCookieMessage.IsChecked = php.ShowCookieMessage;
            textBoxHead.Text = php.HeadCode;
            // The head toggle starts checked only when there is head code to show.
            toggleButtonHead.IsChecked = php.HeadCode != "";
        }

        private void buttonOpen_Click(object sender, RoutedEventArgs e)
        {
            OpenPHP();
        }

        void OpenPHP()
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.DefaultExt = (string)FindResource("extensionPHP");
            dialog.Filter = (string)FindResource("filterPHP");
            dialog.InitialDirectory = NGUserPaths.Instance["html"];
            dialog.Title = (string)FindResource("openPHP");
            dialog.CheckFileExists = true;

            if (dialog.ShowDialog(NGUI.GetParentWindow(this)) == true)
            {
                // The folder is remembered as soon as a file is chosen, even if reading it then
                // fails.
                NGUserPaths.Instance["html"] = IO.Path.GetDirectoryName(dialog.FileName);

                try
                {
                    // StreamReader honours a byte order mark and otherwise reads UTF-8, and the
                    // whole file replaces the text in the code box.
                    using (IO.TextReader textReader = new IO.StreamReader(dialog.FileName))
                    {
                        textBoxPHP.Text = textReader.ReadToEnd();
                    }
                }
                catch (Exception)
                {
                    // The resource string is a format with a placeholder, which is filled with the
                    // file name without its extension.
                    System.Windows.MessageBox.Show(string.Format((string)FindResource("errorOpenPHP"), IO.Path.GetFileNameWithoutExtension(dialog.FileName)), (string)FindResource("openPHP"), MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            SavePHP();
        }

        void SavePHP()
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.DefaultExt = (string)FindResource("extensionPHP");
            dialog.Filter = (string)FindResource("filterPHP");
            dialog.InitialDirectory = NGUserPaths.Instance["html"];
            dialog.Title = (string)FindResource("savePHP");
            dialog.FileName = (string)FindResource("filenamePHP");
            dialog.ValidateNames = true;

            if (dialog.ShowDialog(NGUI.GetParentWindow(this)) == true)
            {
                NGUserPaths.Instance["html"] = IO.Path.GetDirectoryName(dialog.FileName);

                try
                {
                    // StreamWriter overwrites any existing file and writes UTF-8 without a byte
                    // order mark.
                    using (IO.TextWriter textWriter = new IO.StreamWriter(dialog.FileName))
                    {
                        textWriter.Write(textBoxPHP.Text);
                    }
                }
                catch (Exception)
                {
                    System.Windows.MessageBox.Show(FindResource("errorSavePHP") as string, FindResource("savePHP") as string, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        private void buttonCache_Click(object sender, RoutedEventArgs e)
        {
            string newCache = WindowCache.Show(cache, this);
            // A null result means the dialog was cancelled, so the previous cache value is kept.
            if (newCache != null)
            {
                cache = newCache;
            }
        }

        private void radioPanorama_Click(object sender, RoutedEventArgs e)
        {
            // Closes the panorama drop-down once a mode is picked; the choice itself is read only
            // in ReadFromControls.
            dropDownButtonPanorama.IsOpen = false;
        }

        private void TextBoxCookieId_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter or Escape in the cookie id box closes the cookies drop-down, and the typed
            // text is kept either way.
            if (e.Key == Key.Return || e.Key == Key.Escape)
            {
                dropDownButtonCookies.IsOpen = false;
            }
        }
    }
}
