/*
 * An editor panel for the link of picture items. CurrentItem's link string and title are combined
 * into one NGLink for the selector. A change in the selector writes the link's string form and its
 * title to every selected StageItemPicture. CurrentItem must be set before the change handler
 * runs.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;

namespace NGPluginEyecatcherPictureTextNS
{
    /// <summary>
    /// Interaction logic for StageItemPictureEditor.xaml
    /// </summary>
    public partial class StageItemPictureEditor : UserControl
    {
        StageItemPicture currentItem;
        Stage stage;

        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(StageItemPictureEditor), new UIPropertyMetadata(null));
        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        [System.ComponentModel.Category("Common Properties")]
        public StageItemPicture CurrentItem
        {
            get { return currentItem; }
            set { currentItem = value; WriteToControls(); }
        }

        private void WriteToControls()
        {
            // The item stores the link and its title separately, so the title is copied onto the
            // parsed link before it is shown.
            NGLink link = new NGLink(currentItem.Link);
            link.Properties.Title = currentItem.LinkTitle;
            linkSelector.SelectedLink = link;
        }

        public void FocusEx()
        {
        }

        public StageItemPictureEditor(Stage stage, NGSession session)
        {
            InitializeComponent();
            this.stage = stage;
            Session = session;
        }

        private void linkSelector_SelectedLinkChanged(object sender, RoutedEventArgs e)
        {
            // The loop runs when either the link text or the title differs from the current item.
            // A selector that holds the current item's own values writes nothing.
            if (linkSelector.SelectedLink.ToString() != currentItem.Link || linkSelector.SelectedLink.Properties.Title != currentItem.LinkTitle)
                foreach (StageItemPicture item in stage.SelectedItems<StageItemPicture>())
                {
                    item.Link = linkSelector.SelectedLink.ToString();
                    item.LinkTitle = linkSelector.SelectedLink.Properties.Title;
                }
        }

    }
}
