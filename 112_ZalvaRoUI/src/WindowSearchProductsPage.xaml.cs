/*
 * Shows a page marker that is visible only while PageUID is non-empty and lets a double-click pick
 * another page or none. Changes to PageUID run UpdateUID again. The picked UID is written back to
 * PageUID, so the marker follows the choice, and Session is only passed to the selection window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    public partial class WindowSearchProductsPage : UserControl
    {
        public static readonly DependencyProperty PageUIDProperty = DependencyProperty.Register("PageUID", typeof(string), typeof(WindowSearchProductsPage), new PropertyMetadata("", new PropertyChangedCallback((s, e) => { ((WindowSearchProductsPage)s).UpdateUID(); })));

        public string PageUID
        {
            get => (string)GetValue(PageUIDProperty);
            set => SetValue(PageUIDProperty, value);
        }

        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowSearchProductsPage), new PropertyMetadata(null));

        public NGSession Session
        {
            get => (NGSession)GetValue(SessionProperty);
            set => SetValue(SessionProperty, value);
        }

        private void UpdateUID()
        {
            if (PageUID == "")
            {
                picturePage.Visibility = Visibility.Hidden;
            }
            else
            {
                picturePage.Visibility = Visibility.Visible;
            }
        }

        public WindowSearchProductsPage()
        {
            InitializeComponent();

            // The default "" raises no change callback, so visibility is set once here, after
            // InitializeComponent has created picturePage.
            UpdateUID();
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                string? result = WindowSelectPage.SelectPageOrNone(Session, PageUID);
                if (result is not null)
                {
                    PageUID = result;
                }
            }
        }
    }
}
