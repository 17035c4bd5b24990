/*
 * Editor control for a code paragraph. WriteToControls puts the paragraph's code into a text box
 * and copies its display options into a private settings object, and ReadFromControls writes the
 * text and those options back to a paragraph. The settings window edits that same object, so
 * WriteToControls must run before ReadFromControls or the settings command, because both read the
 * field. Routed command handlers load a text file into the box, save the box to a file, open the
 * settings window or open the language resource editor. The last folder used is kept under the
 * "code" key of NGUserPaths.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.IO;
using Microsoft.Win32;
using ZalvaRo;
using ZalvaRo.UI;
using NGPluginParagraphCodeNS;

namespace NGPluginParagraphCodeNS
{
    /// <summary>
    /// Interaction logic for EditorControlDefault.xaml
    /// </summary>
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        /// <summary>
        /// Carries the display options from WriteToControls to ReadFromControls. It stays null
        /// until WriteToControls has run, and the settings window receives this very instance.
        /// </summary>
        WindowSettings.Settings settings;

        public EditorControlDefault(NGSession session) : base()
        {
            InitializeComponent();
            // The settings and language windows both take this session.
            Session = session;
        }

        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            // The paragraph must be an NGPluginParagraphCode. With any other type each as-cast
            // gives null and the first assignment throws.
            base.ReadFromControls(paragraph);
            (paragraph as NGPluginParagraphCode).Code = textBoxCode.Text;
            (paragraph as NGPluginParagraphCode).CodeFontSize = settings.CodeFontSize;
            (paragraph as NGPluginParagraphCode).CodeHeight = settings.CodeHeight;
            (paragraph as NGPluginParagraphCode).CodePadding = settings.CodePadding;
            (paragraph as NGPluginParagraphCode).CodeRoundedCorners = settings.CodeRoundedCorners;
            (paragraph as NGPluginParagraphCode).ColorCodeBackground = settings.ColorCodeBackground;
            (paragraph as NGPluginParagraphCode).ColorCodeForeground = settings.ColorCodeForeground;
            (paragraph as NGPluginParagraphCode).ColorScrollbarBackground = settings.ColorScrollbarBackground;
            (paragraph as NGPluginParagraphCode).ColorScrollbarForeground = settings.ColorScrollbarForeground;
            (paragraph as NGPluginParagraphCode).ColorAction = settings.ColorAction;
            (paragraph as NGPluginParagraphCode).ColorActionHover = settings.ColorActionHover;
            (paragraph as NGPluginParagraphCode).ShowCopy = settings.ShowCopy;
            (paragraph as NGPluginParagraphCode).ShowExpand = settings.ShowExpand;
            (paragraph as NGPluginParagraphCode).CodeLang = settings.CodeLang;
            (paragraph as NGPluginParagraphCode).CodeStyle = settings.CodeStyle;

        }

        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);
            // Has the same precondition as ReadFromControls: p is null for any other paragraph
            // type.
            NGPluginParagraphCode p = paragraph as NGPluginParagraphCode;
            textBoxCode.Text = p.Code;

            // A new object is built for each paragraph shown, so edits made in the settings window
            // for an earlier paragraph are not carried over.
            settings = new WindowSettings.Settings()
            {
                CodeFontSize = p.CodeFontSize,
                CodeHeight = p.CodeHeight,
                CodePadding = p.CodePadding,
                CodeRoundedCorners = p.CodeRoundedCorners,
                ColorCodeBackground = p.ColorCodeBackground,
                ColorCodeForeground = p.ColorCodeForeground,
                ColorScrollbarBackground = p.ColorScrollbarBackground,
                ColorScrollbarForeground = p.ColorScrollbarForeground,
                ColorAction = p.ColorAction,
                ColorActionHover = p.ColorActionHover,
                ShowCopy = p.ShowCopy,
                ShowExpand = p.ShowExpand,
                CodeLang = p.CodeLang,
                CodeStyle = p.CodeStyle
            };
        }

        private void SaveCode()
        {
            SaveFileDialog dlg = new SaveFileDialog();
            // Filter, title and default name come from this control's resources. FindResource
            // throws if a key cannot be found.
            dlg.Filter = (string)FindResource("filter");
            dlg.InitialDirectory = NGUserPaths.Instance["code"];
            dlg.Title = (string)FindResource("saveCode");
            dlg.FileName = (string)FindResource("filenameCode");
            dlg.ValidateNames = true;

            bool? result = dlg.ShowDialog(NGUI.GetParentWindow(this));
            if (result == true)
            {
                // The folder is stored before writing, so it is remembered even when the write
                // fails.
                NGUserPaths.Instance["code"] = System.IO.Path.GetDirectoryName(dlg.FileName);
                try
                {
                    // Overwrites the chosen file if it already exists.
                    File.WriteAllText(dlg.FileName, textBoxCode.Text);
                }
                catch (Exception)
                {
                    // Any write error only shows a warning, and the text stays in the editor.
                    MessageBox.Show((string)FindResource("errorSaveCode"), (string)FindResource("saveCode"), MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        private void OpenCode()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = (string)FindResource("filter");
            dlg.InitialDirectory = NGUserPaths.Instance["code"];
            dlg.Title = (string)FindResource("openCode");
            dlg.CheckFileExists = true;
            // ShowDialog returns a nullable bool. Only true means the user confirmed a file.
            bool? result = dlg.ShowDialog(NGUI.GetParentWindow(this));
            if (result == true)
            {
                NGUserPaths.Instance["code"] = System.IO.Path.GetDirectoryName(dlg.FileName);
                try
                {
                    // The text is read into a local first, so the box keeps its old content if
                    // reading fails.
                    string s = File.ReadAllText(dlg.FileName);
                    textBoxCode.Text = s;
                }
                catch (Exception)
                {
                    // The error resource is a format string, and the file name without extension
                    // fills its placeholder.
                    MessageBox.Show(String.Format((string)FindResource("errorOpenCode"), System.IO.Path.GetFileNameWithoutExtension(dlg.FileName)), (string)FindResource("openCode"), MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        private void CommandBindingOpen_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            OpenCode();
        }

        private void CommandBindingSave_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SaveCode();
        }

        private void CommandBindingSave_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Save is enabled only when the box holds text. Null or empty text disables it.
            e.Handled = true;
            if ((textBoxCode.Text == null) || (textBoxCode.Text == ""))
                e.CanExecute = false;
            else
                e.CanExecute = true;
        }

        private void CommandBindingSettings_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The window gets the shared settings instance, and its changes reach the paragraph on
            // the next ReadFromControls.
            WindowSettings.Show(settings, Session, this);
        }
        private void CommandBindingLanguage_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Opens the same language resource file that the factory gives as
            // LanguageResourceDictionaryURL.
            WindowEditLanguageResourceDictionaries.Show(Session, "classes/plugins/ngpluginparagraph/ngpluginparagraphcode/language/langcode.xml", this);
        }
    }
}
