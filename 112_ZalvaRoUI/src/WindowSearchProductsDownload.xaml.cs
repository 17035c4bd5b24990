/*
 * Shows a download marker that is visible only while DownloadUID is non-empty and lets a
 * double-click choose another download or none. Each change to DownloadUID runs UpdateUID to
 * toggle pictureDownload. The chosen UID is written back to DownloadUID, so the marker follows the
 * selection, and Session is only handed to the selection window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    public partial class WindowSearchProductsDownload : UserControl
    {
        public static readonly DependencyProperty DownloadUIDProperty = DependencyProperty.Register("DownloadUID", typeof(string), typeof(WindowSearchProductsDownload), new PropertyMetadata("", new PropertyChangedCallback((s, e) => { ((WindowSearchProductsDownload)s).UpdateUID(); })));

        public string DownloadUID
        {
            get => (string)GetValue(DownloadUIDProperty);
            set => SetValue(DownloadUIDProperty, value);
        }

        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowSearchProductsDownload), new PropertyMetadata(null));

        public NGSession Session
        {
            get => (NGSession)GetValue(SessionProperty);
            set => SetValue(SessionProperty, value);
        }

        private void UpdateUID()
        {
            if (DownloadUID == "")
            {
                // Hidden, unlike Collapsed, keeps the picture's layout space, so the grid does not
                // shift when a download is set or cleared.
                pictureDownload.Visibility = Visibility.Hidden;
            }
            else
            {
                pictureDownload.Visibility = Visibility.Visible;
            }
        }

        public WindowSearchProductsDownload()
        {
            InitializeComponent();

            UpdateUID();
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                string? result = WindowSelectDownload.SelectDownloadOrNone(Session, DownloadUID, "");
                if (result is not null)
                {
                    DownloadUID = result;
                }
            }
        }
    }
}
