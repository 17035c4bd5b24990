/*
 * Edits a consent paragraph. WriteToControls loads the paragraph's Items string into the list, and
 * ReadFromControls writes the list back as that string. Three click handlers open the site
 * settings window, the plugin help file and the language resource editor, each using the session
 * kept by the constructor.
 */
using System.Windows;
using System.Windows.Controls;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphConsentNS
{
    /// <summary>
    /// Interaktionslogik für EditorControlDefault.xaml
    /// </summary>
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        public EditorControlDefault(NGSession session)
        {
            InitializeComponent();

            Session = session;
        }

        #region ReadFromControls

        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            // Base fields are read first. The paragraph must be an NGPluginParagraphConsent,
            // because the as-cast below otherwise yields null and the property access throws.
            base.ReadFromControls(paragraph);

             (paragraph as NGPluginParagraphConsent).Items = listBoxItems.Items.ToString();
        }

        #endregion

        #region WriteToControls

        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);

            NGPluginParagraphConsent pluginParagraph = paragraph as NGPluginParagraphConsent;

            // ParseString clears the list before loading, so entries from a previously shown
            // paragraph don't remain. An empty Items string leaves the list empty.
            listBoxItems.Items.ParseString(pluginParagraph.Items);
        }    

        #endregion

        #region Eventhandling

        #region hyperLinkSettings_Click

        private void hyperLinkSettings_Click(object sender, RoutedEventArgs e)
        {
            WindowEditSite.Edit(Session, this);
        }    

        #endregion

        #region hyperlinkHelp_Click

        private void hyperlinkHelp_Click(object sender, RoutedEventArgs e)
        {
            HTMLHelp.DisplayTOC(NGPluginParagraphFactoryConsent.HelpFileHelper);
        }    

        #endregion

        #region buttonLanguage_Click

        private void buttonLanguage_Click(object sender, RoutedEventArgs e)
        {
            // This path matches the factory's LanguageResourceDictionaryURL, so both work on the
            // same dictionary.
            WindowEditLanguageResourceDictionaries.Show(Session,
                "classes/plugins/ngpluginparagraph/ngpluginparagraphconsent/language/langconsent.xml",
                this);
        }    

        #endregion

        #endregion
    }
}
