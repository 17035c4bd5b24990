namespace NGPluginParagraphPicturesNS
{
    /// <summary>
    /// List of the paragraph's pictures (ListItemPicture) with drag support for reordering.
    /// </summary>
    public partial class ListBoxPictures : ZalvaRo.UI.ListBoxDraggable
    {
        public ListBoxPictures()
        {
            InitializeComponent();
        }
    }
}
