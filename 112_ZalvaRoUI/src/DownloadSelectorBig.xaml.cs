/*
 * Lets the user pick a download inside a folder tree. Setting ObjectUID, or attaching a Session,
 * runs Load. Load queues a request for the item and its ancestors. On success it marks a folder in
 * treeViewFolderDownload and selects and scrolls to the item in listViewDownloads. Reading
 * ObjectUID returns the UID of the current list selection, not the stored value.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for DownloadSelectorBig.xaml
    /// </summary>
    public partial class DownloadSelectorBig : UserControl
    {
        #region Properties
        /// <summary>
        /// Changing Session reruns Load, so a UID set before the session is attached is still
        /// loaded once the session arrives.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(DownloadSelectorBig), new UIPropertyMetadata(null, (s, e) => ((DownloadSelectorBig)s).Load()));
        [Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }
        public static readonly DependencyProperty FilterProperty = DependencyProperty.Register("Filter", typeof(string), typeof(DownloadSelectorBig), new UIPropertyMetadata(""));
        [Category("Common Properties")]
        public string Filter
        {
            get { return (string)GetValue(FilterProperty); }
            set { SetValue(FilterProperty, value); }
        }
        string objectUID = "";
        public string ObjectUID
        {
            // Returns an empty string when nothing is selected in the inner list box.
            get { return (listViewDownloads.innerListBox.SelectedItem != null) ? ((NGDownload)listViewDownloads.innerListBox.SelectedItem).ObjectUID : ""; }
            set { objectUID = value; Load(); }
        }
        #endregion
        #region Public Methods
        public void Load()
        {
            // Nothing is queued while Session is null or objectUID is empty, and no error callback
            // is passed.
            if ((Session != null ) && (objectUID != ""))
                Session.DownloadController.QueueLoadAncestorsAndItem(objectUID, (r) =>
                {
                    // Marks the folder taken from the second-to-last entry of r.Ancestors, then
                    // selects the returned item itself.
                    NGFolder folder = Session.FolderController.GetFolder(r.Ancestors[r.Ancestors.Count - 2].ObjectUID);
                    treeViewFolderDownload.MarkItem(folder);
                    listViewDownloads.innerListBox.SelectedItem = r.Item;
                    listViewDownloads.innerListBox.ScrollIntoView(r.Item);
                }, null);
        }
        #endregion
        public DownloadSelectorBig()
        {
            InitializeComponent();
        }
    }
}
