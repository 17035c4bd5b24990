/*
 * Moves a blog-teaser paragraph's settings between the paragraph object and this editor's WPF
 * controls. WriteToControls fills the radio buttons, check boxes, combo boxes and folder selector
 * from the paragraph, and ReadFromControls copies them back. The two item lists are built once in
 * the constructor. They are laid out so that a combo box's selected index can be stored directly
 * as a count. The parent-folder selector is shown only for the Pages and Topics search modes, both
 * when loading and when the Pages and ChildPages radio buttons are clicked.
 */
using System;
using System.Collections.Generic;
using ZalvaRo;
using ZalvaRo.UI;
using System.Windows.Controls;
using System.Windows;

namespace NGPluginParagraphBlogTeaserNS
{
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {

        #region DependencyProperties

        /// <summary>
        /// Registered as a dependency property so XAML bindings can observe the list assigned in
        /// the constructor.
        /// </summary>
        public static readonly DependencyProperty ItemsMaxProperty = DependencyProperty.Register("ItemsMax", typeof(List<string>), typeof(EditorControlDefault));
      
        public List<string> ItemsMax
        {
            get { return (List<string>)GetValue(ItemsMaxProperty); }
            set { SetValue(ItemsMaxProperty, value); }
        }

        public static readonly DependencyProperty ItemsSkipProperty = DependencyProperty.Register("ItemsSkip", typeof(List<string>), typeof(EditorControlDefault));

        public List<string> ItemsSkip
        {
            get { return (List<string>)GetValue(ItemsSkipProperty); }
            set { SetValue(ItemsSkipProperty, value); }
        }
        #endregion

        public EditorControlDefault(NGSession session)
        {
            InitializeComponent();
            this.Session = session;

            // The first entry differs between the two lists ("max" versus "none"), and the rest
            // are shared.
            ItemsMax = CreateItems("max");
            ItemsSkip = CreateItems("none");
        }

        /// <summary>
        /// Builds 51 entries where the position equals the count it stands for. Index 0 is the
        /// resource named by the argument, index 1 is "one", and indices 2 to 50 are the "more"
        /// format string filled with that number. For example, index 7 is "more" formatted with 7.
        /// </summary>
        private List<string> CreateItems(string ressourceMax)
        {
            List<string> items = new List<string>();
            items.Add((string)Resources[ressourceMax]);
            items.Add((string)Resources["one"]);

            for (int i = 2; i <= 50; i++)
            {
                items.Add(String.Format((string)Resources["more"], i));
            }

            return items;
        }

        /// <summary>
        /// Assumes the paragraph is an NGPluginParagraphBlogTeaser, because the as-cast result is
        /// used without a null check.
        /// </summary>
        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);
            NGPluginParagraphBlogTeaser tocParagraph = paragraph as NGPluginParagraphBlogTeaser;

            // The four checks run in sequence, so the last checked button wins. If none is
            // checked, the previous SearchMode is kept.
            if (radioButtonModeChildPages.IsChecked == true)
                tocParagraph.SearchMode = BlogTeaserSearchModes.ChildPages;

            if (radioButtonModeChildTopics.IsChecked == true)
                tocParagraph.SearchMode = BlogTeaserSearchModes.ChildTopics;

            if (radioButtonModePages.IsChecked == true)
                tocParagraph.SearchMode = BlogTeaserSearchModes.Pages;

            if (radioButtonModeTopics.IsChecked == true)
                tocParagraph.SearchMode = BlogTeaserSearchModes.Topics;

            // Child modes clear the folder to an empty string, so a folder chosen earlier is not
            // kept for them.
            if (tocParagraph.SearchMode == BlogTeaserSearchModes.Pages || tocParagraph.SearchMode == BlogTeaserSearchModes.Topics)
            {
                tocParagraph.ParentFolder = folderSelectorParentFolder.ObjectUID;
            }
            else
            {
                tocParagraph.ParentFolder = "";
            }

            tocParagraph.ShowAuthor = checkBoxShowAuthor.IsChecked == true;
            tocParagraph.ShowAuthorPicture = checkBoxShowAuthorPicture.IsChecked == true;
            tocParagraph.ShowIssueDate = checkBoxShowIssueDate.IsChecked == true;
            tocParagraph.ShowPicture = checkBoxShowPicture.IsChecked == true;
            tocParagraph.ShowIntro = checkBoxShowIntro.IsChecked == true;
            tocParagraph.ShowCaptions = checkBoxShowCaptions.IsChecked == true;
            tocParagraph.ShowReadmode = checkBoxShowReadMore.IsChecked == true;
            tocParagraph.TwoCols = checkBoxTwoCols.IsChecked == true;
            tocParagraph.Animate = checkAnimate.IsChecked == true;
            // The combo index is stored as is. Index 0 (the "max" or "none" entry) saves 0, and
            // index 12 saves 12, matching CreateItems' layout.
            tocParagraph.MaxItems = comboBoxMaxItems.SelectedIndex;
            tocParagraph.SkipItems = comboBoxSkipItems.SelectedIndex;
            // Drives the preview: Preview shows its second column only when this text is "2".
            tocParagraph.PreviewData = tocParagraph.TwoCols ? "2" : "1";

            tocParagraph.CropRatio = comboBoxCropRatio.SelectedRatio;

            // Any index other than 0 or 1, such as -1 when nothing is selected, leaves SortMode
            // unchanged.
            switch (comboBoxSort.SelectedIndex)
            {
                case 0:
                    tocParagraph.SortMode = BlogTeaserSortModes.DateDescending;
                    break;
                case 1:
                    tocParagraph.SortMode = BlogTeaserSortModes.DateAscending;
                    break;
                default:
                    break;
            }
        }

        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);
            NGPluginParagraphBlogTeaser tocParagraph = paragraph as NGPluginParagraphBlogTeaser;

            // Only the matching radio button is set to checked. The others are not explicitly
            // cleared here.
            switch (tocParagraph.SearchMode)
            {
                case BlogTeaserSearchModes.ChildPages:
                    radioButtonModeChildPages.IsChecked = true;
                    break;
                case BlogTeaserSearchModes.Pages:
                    radioButtonModePages.IsChecked = true;
                    break;
                case BlogTeaserSearchModes.ChildTopics:
                    radioButtonModeChildTopics.IsChecked = true;
                    break;
                case BlogTeaserSearchModes.Topics:
                    radioButtonModeTopics.IsChecked = true;
                    break;
            }

            // For child modes the selector is collapsed, but its ObjectUID is left as it was.
            if (tocParagraph.SearchMode == BlogTeaserSearchModes.Pages || tocParagraph.SearchMode == BlogTeaserSearchModes.Topics)
            {
                folderSelectorParentFolder.ObjectUID = tocParagraph.ParentFolder;
                folderSelectorParentFolder.Visibility = Visibility.Visible;
            }
            else
            {
                folderSelectorParentFolder.Visibility = Visibility.Collapsed;
            }

            comboBoxCropRatio.SelectedRatio = tocParagraph.CropRatio;

            switch (tocParagraph.SortMode)
            {
                case BlogTeaserSortModes.DateDescending:
                    comboBoxSort.SelectedIndex = 0;
                    break;
                case BlogTeaserSortModes.DateAscending:
                    comboBoxSort.SelectedIndex = 1;
                    break;
                default:
                    break;
            }

            checkBoxShowAuthor.IsChecked = tocParagraph.ShowAuthor;
            checkBoxShowAuthorPicture.IsChecked = tocParagraph.ShowAuthorPicture;
            checkBoxShowIssueDate.IsChecked = tocParagraph.ShowIssueDate;
            checkBoxShowPicture.IsChecked = tocParagraph.ShowPicture;
            checkBoxShowIntro.IsChecked = tocParagraph.ShowIntro;
            checkBoxShowCaptions.IsChecked = tocParagraph.ShowCaptions;
            checkBoxShowReadMore.IsChecked = tocParagraph.ShowReadmode;
            checkBoxTwoCols.IsChecked = tocParagraph.TwoCols;
            checkAnimate.IsChecked = tocParagraph.Animate;
            // Restores the index saved by ReadFromControls, so a stored count picks the entry at
            // that same position.
            comboBoxMaxItems.SelectedIndex = tocParagraph.MaxItems;
            comboBoxSkipItems.SelectedIndex = tocParagraph.SkipItems;
        }

        /// <summary>
        /// Shows the folder selector when a folder-based mode is picked, without waiting for a
        /// save.
        /// </summary>
        private void radioButtonModePages_Click(object sender, RoutedEventArgs e)
        {
            folderSelectorParentFolder.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Hides the selector for the child-pages mode. The stored folder is cleared only later, in
        /// ReadFromControls.
        /// </summary>
        private void radioButtonModeChildPages_Click(object sender, RoutedEventArgs e)
        {
            folderSelectorParentFolder.Visibility = Visibility.Collapsed;
        }

        private void buttonLanguage_Click(object sender, RoutedEventArgs e)
        {
            // Opens the editor for the same language file the factory reports as its
            // LanguageResourceDictionaryURL.
            WindowEditLanguageResourceDictionaries.Show(Session, "classes/plugins/ngpluginparagraph/ngpluginparagraphblogteaser/language/langblogteaser.xml", this);
        }
    }
}
