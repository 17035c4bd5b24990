/*
 * Shows a topic marker that is visible only while TopicUID is non-empty and lets a double-click
 * open a folder picker to choose another UID or none. Each change to TopicUID runs UpdateUID
 * again. The chosen UID is stored back into TopicUID, so the marker follows it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    public partial class WindowSearchProductsTopic : UserControl
    {
        public static readonly DependencyProperty TopicUIDProperty = DependencyProperty.Register("TopicUID", typeof(string), typeof(WindowSearchProductsTopic), new PropertyMetadata("", new PropertyChangedCallback((s, e) => { ((WindowSearchProductsTopic)s).UpdateUID(); })));

        public string TopicUID
        {
            get => (string)GetValue(TopicUIDProperty);
            set => SetValue(TopicUIDProperty, value);
        }

        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowSearchProductsTopic), new PropertyMetadata(null));

        public NGSession Session
        {
            get => (NGSession)GetValue(SessionProperty);
            set => SetValue(SessionProperty, value);
        }

        private void UpdateUID()
        {
            if (TopicUID == "")
            {
                pictureTopic.Visibility = Visibility.Hidden;
            }
            else
            {
                pictureTopic.Visibility = Visibility.Visible;
            }
        }

        public WindowSearchProductsTopic()
        {
            InitializeComponent();

            // This runs once because the default "" does not trigger the change callback.
            UpdateUID();
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                // Besides Session and the current UID, the picker receives a fixed UID string and
                // this control as its last argument.
                string? result = WindowSelectFolder.SelectFolderOrNone(Session, TopicUID, "w0000000000000000000000000000004", this);
                if (result is not null)
                {
                    TopicUID = result;
                }
            }
        }
    }
}
