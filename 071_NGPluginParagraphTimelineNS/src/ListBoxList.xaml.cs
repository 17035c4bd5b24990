namespace NGPluginParagraphTimelineNS
{
    /// <summary>
    /// UI component to show a list of ListItemTimeline data.
    /// </summary>
    public partial class ListBoxList : ZalvaRo.UI.ListBoxDraggable
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public ListBoxList()
        {
            InitializeComponent();
        }
    }
}
