/*
 * Edits a sitemap paragraph's settings through WPF controls. WriteToControls copies the parent
 * UID, the dynamic and animate flags, the style and the icon color from the paragraph into the
 * controls, and ReadFromControls copies them back. Both methods run the base version first and
 * treat the paragraph as an NGPluginParagraphSitemap. UpdateCheckBoxAnimate makes the animate
 * checkbox depend on the dynamic one; it runs after the values are loaded and again on each click
 * of the dynamic box.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphSitemapNS
{
    /// <summary>
    /// Interaction logic for EditorControlDefault.xaml
    /// </summary>
    public partial class EditorControlDefault : NGPluginParagraphEditorControl
    {
        public NGStyleController StyleController { get; set; }

        public EditorControlDefault(NGSession session)
        {
            InitializeComponent();
            this.Session = session;
            // The style list box gets this same controller, so its choices come from the styles
            // under this path for the session.
            StyleController = new NGStyleController(Session, "/classes/plugins/ngpluginparagraph/ngpluginparagraphsitemap/styles/");
            listBoxStyle.StyleController = StyleController;
        }        

        public override void ReadFromControls(NGPluginParagraph paragraph)
        {
            base.ReadFromControls(paragraph);

            (paragraph as NGPluginParagraphSitemap).MapParentUid = folderSelecttorParent.ObjectUID;
            (paragraph as NGPluginParagraphSitemap).Dynamic = checkBoxDynamic.IsChecked == true;
            (paragraph as NGPluginParagraphSitemap).Animate = checkBoxAnimate.IsChecked == true;
            (paragraph as NGPluginParagraphSitemap).MapStyle = listBoxStyle.SelectedUID;
            (paragraph as NGPluginParagraphSitemap).ColorIcon = colorSelecorIcon.SelectedColor;
	    }

        public override void WriteToControls(NGPluginParagraph paragraph)
        {
            base.WriteToControls(paragraph);

            // The selector is rooted at the same fixed UID that the paragraph constructor uses as
            // its default parent.
            folderSelecttorParent.RootUID = "w0000000000000000000000000000013";            
            folderSelecttorParent.ObjectUID = (paragraph as NGPluginParagraphSitemap).MapParentUid;
            checkBoxDynamic.IsChecked = (paragraph as NGPluginParagraphSitemap).Dynamic;
            checkBoxAnimate.IsChecked = (paragraph as NGPluginParagraphSitemap).Animate;
            listBoxStyle.SelectedUID = (paragraph as NGPluginParagraphSitemap).MapStyle;
            colorSelecorIcon.SelectedColor = (paragraph as NGPluginParagraphSitemap).ColorIcon;

            // This runs after both boxes are loaded. A paragraph saved with Dynamic false and
            // Animate true is shown with animate cleared, and ReadFromControls then stores Animate
            // as false.
            UpdateCheckBoxAnimate();
        }

        private void checkBoxDynamic_Click(object sender, RoutedEventArgs e)
        {
            UpdateCheckBoxAnimate();
        }

        /// <summary>
        /// Animate can only be chosen while dynamic is checked. Unchecking dynamic also clears
        /// animate, and checking dynamic again re-enables the box but does not restore the earlier
        /// tick.
        /// </summary>
        private void UpdateCheckBoxAnimate()
        {
            if (checkBoxDynamic.IsChecked == true)
            {
                checkBoxAnimate.IsEnabled = true;
            }
            else
            {
                checkBoxAnimate.IsEnabled = false;
                checkBoxAnimate.IsChecked = false;
            }
        }
    }
}
