/*
 * Edits the settings of a search paragraph in a WPF control. WriteToControls copies the
 * paragraph's values into check boxes, radio buttons, pickers and a slider, and ReadFromControls
 * copies them back. After filling the controls, WriteToControls queues two asynchronous loads,
 * first the standard page settings and then the paragraph's ancestors, so that UpdateStandardPage
 * can show whether the paragraph's page is the registered standard search page. The button click
 * stores the current page as that standard page and refreshes the display once the save completes.
 * The three UID fields are the state these callbacks share.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphSearchNS
{
    /// <summary>
    /// Eine Kontrolle zum Bearbeiten des Paragraph im unteren Bereich der Seitenbearbeitung.
    /// </summary>
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        /// <summary>
        /// UID of the page registered under the standard search key. It starts empty and is set by
        /// the settings load callback or after a successful save.
        /// </summary>
        private string standardPageUID = "";
        /// <summary>
        /// UID of the page holding the paragraph, taken from the ancestor load.
        /// </summary>
        private string currentPageUID = "";
        /// <summary>
        /// Set in WriteToControls and read later inside the settings callback, when the ancestors
        /// of this paragraph are queued for loading.
        /// </summary>
        private string paragrapghUID = "";

        /// <summary>
        /// Der Konstruktor instanziert die EditorControlDefault. Mittels InitializeComponents werden die Bestandteile aktiviert.
        /// </summary>
        /// <param name="session"></param>
        public EditorControlDefault(NGSession session)
        {
            InitializeComponent();
            this.Session = session;
        }

        /// <summary>
        /// Calls the base first for the shared fields, then casts. Any paragraph that is not an
        /// NGPluginParagraphSearch makes the cast throw InvalidCastException.
        /// </summary>
        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);
            NGPluginParagraphSearch paragraphSearch = (NGPluginParagraphSearch)paragraph;
            // Comparing with true treats an unset (null) check state as false.
            paragraphSearch.SearchField = checkBoxSearchField.IsChecked == true;
            paragraphSearch.SearchFTS = checkBoxSearchFTS.IsChecked.Value;
            paragraphSearch.SearchKeywords = checkBoxSearchKeywords.IsChecked.Value;
            paragraphSearch.SuggestKeywords = checkBoxSuggestKeywords.IsChecked.Value;
            // Only the On button is read; Off is implied whenever On is unchecked.
            paragraphSearch.ShowResults = radioButtonShowResultsOn.IsChecked.Value;
            // The first checked button wins, and 5 is used when none is checked; with the 15
            // button checked, ItemsPerPage becomes 15.
            if (radioButtonItemsPerPage5.IsChecked == true) { paragraphSearch.ItemsPerPage = 5; }
            else if (radioButtonItemsPerPage10.IsChecked == true) { paragraphSearch.ItemsPerPage = 10; }
            else if (radioButtonItemsPerPage15.IsChecked == true) { paragraphSearch.ItemsPerPage = 15; }
            else if (radioButtonItemsPerPage20.IsChecked == true) { paragraphSearch.ItemsPerPage = 20; }
            else paragraphSearch.ItemsPerPage = 5;
            paragraphSearch.SearchStyle = comboBoxStyle.SelectedUID;
            paragraphSearch.ShowPictures = checkBoxPictures.IsChecked == true;
            paragraphSearch.PictureBorderColor = pictureBorderColor.SelectedColor;
            paragraphSearch.PictureBorderWidth = pictureBorderWidthSelector.SelectedWidth;
            // The slider value is a double, and the cast truncates it, so 120.7 is stored as 120.
            paragraphSearch.PictureWidth = (int)sliderWidth.Value;
            paragraphSearch.ColorIcon = colorIcon.SelectedColor;
        }

        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);
            NGPluginParagraphSearch paragraphSearch = (NGPluginParagraphSearch)paragraph;
            // Kept in a field because the ancestor load below runs in a callback after this method
            // returns.
            paragrapghUID = paragraph.ObjectUID;
            checkBoxSearchField.IsChecked = paragraphSearch.SearchField;
            checkBoxSearchFTS.IsChecked = paragraphSearch.SearchFTS;
            checkBoxSearchKeywords.IsChecked = paragraphSearch.SearchKeywords;
            checkBoxSuggestKeywords.IsChecked = paragraphSearch.SuggestKeywords;
            // Only the button that matches the stored value is set to true.
            if (paragraphSearch.ShowResults) radioButtonShowResultsOn.IsChecked = true;
            else radioButtonShowResultsOff.IsChecked = true;
            // Any value other than 5, 10, 15 or 20 checks the 5 button; a stored 25 shows as 5 and
            // is saved as 5 by the next ReadFromControls.
            switch (paragraphSearch.ItemsPerPage)
            {
                case 5: radioButtonItemsPerPage5.IsChecked = true; break;
                case 10: radioButtonItemsPerPage10.IsChecked = true; break;
                case 15: radioButtonItemsPerPage15.IsChecked = true; break;
                case 20: radioButtonItemsPerPage20.IsChecked = true; break;
                default: radioButtonItemsPerPage5.IsChecked = true; break;
            }
            comboBoxStyle.SelectedUID = paragraphSearch.SearchStyle;
            checkBoxPictures.IsChecked = paragraphSearch.ShowPictures;
            pictureBorderColor.SelectedColor = paragraphSearch.PictureBorderColor;
            pictureBorderWidthSelector.SelectedWidth = paragraphSearch.PictureBorderWidth;
            sliderWidth.Value = paragraphSearch.PictureWidth;
            colorIcon.SelectedColor = paragraphSearch.ColorIcon;

            // The loads are nested because the comparison needs both UIDs. A failure at either
            // step goes to HandleError, which still refreshes the display with whatever UIDs are
            // known by then.
            Session.SettingsStandardPagesController.QueueLoad(
                (s) =>
                {
                    // Uses the same key that the factory declares in StandardPages.
                    standardPageUID = s[NGPluginParagraphFactorySearch.StandardPageSearch].ObjectUID;

                    Session.ParagraphController.QueueLoadAncestorsAndItem(paragrapghUID,
                        (ancestors) =>
                        {
                            // The UID returned by GetLastPageUID for the ancestor chain is taken
                            // as the page that holds the paragraph.
                            currentPageUID = ancestors.GetLastPageUID();
                            UpdateStandardPage();
                        },
                    HandleError);
                },
                HandleError);
        }

        /// <summary>
        /// Hides the wait label, then shows either the confirmation text alone or the other text
        /// together with the button, depending on whether the two UIDs are equal.
        /// </summary>
        private void UpdateStandardPage()
        {
            waitLabelStandard.Visibility = Visibility.Collapsed;
            if (currentPageUID == standardPageUID)
            {
                textBlockStandard.Visibility = Visibility.Visible;
                textBlockNoStandard.Visibility = Visibility.Collapsed;
                buttonNoStandard.Visibility = Visibility.Collapsed;
            }
            else
            {
                textBlockStandard.Visibility = Visibility.Collapsed;
                textBlockNoStandard.Visibility = Visibility.Visible;
                buttonNoStandard.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Updates the standard page display after an error
        /// </summary>
        /// <param name="error"></param>
        public void HandleError(Exception error)
        {
            // The exception is not inspected; the refresh only ends the waiting state, using the
            // UIDs known so far.
            UpdateStandardPage();
        }

        /// <summary>
        /// Shows language selection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonLanguage_Click(object sender, RoutedEventArgs e)
        {
            // Opens the language resource editor on the same dictionary path that the factory
            // returns as LanguageResourceDictionaryURL.
            WindowEditLanguageResourceDictionaries.Show(Session, "classes/plugins/ngpluginparagraph/ngpluginparagraphsearch/language/langsearch.xml", this);
        }

        private void buttonNoStandard_Click(object sender, RoutedEventArgs e)
        {
            // The in-memory setting changes before the save is queued. The local field is updated
            // only on success, so after a failed save the display keeps the old comparison.
            Session.SettingsStandardPagesController.Settings[NGPluginParagraphFactorySearch.StandardPageSearch].ObjectUID = currentPageUID;
            Session.SettingsStandardPagesController.QueueSave(
                (s) =>
                {
                    standardPageUID = currentPageUID;
                    UpdateStandardPage();
                },
                HandleError);
        }
    }
}
