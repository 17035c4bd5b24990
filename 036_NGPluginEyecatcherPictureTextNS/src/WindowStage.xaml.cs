using System.Linq;
using System.Windows;
using ZalvaRo;

namespace NGPluginEyecatcherPictureTextNS
{
    /// <summary>
    /// Dialog around the stage editor: places headings, texts, search fields, boxes and pictures
    /// on the eyecatcher picture. Opened by the edit control's "Edit" button.
    /// </summary>
    public partial class WindowStage : Window
    {
        private readonly string data;

        public WindowStage(NGSession session, string pictureUID, string scale, int stageWidth, string data)
        {
            InitializeComponent();
            this.data = data;
            stageEditor.Session = session;
            stageEditor.PictureUID = pictureUID;
            stageEditor.Scale = scale;
            stageEditor.StageWidth = stageWidth;
        }

        /// <summary>
        /// Returns the edited items in their stored form, or null when the dialog was cancelled.
        /// </summary>
        public static string Show(NGSession session, string pictureUID, string scale, int stageWidth, string data)
        {
            WindowStage window = new WindowStage(session, pictureUID, scale, stageWidth, data);
            window.Owner = Application.Current == null ? null : Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive);
            window.WindowStartupLocation = window.Owner == null ? WindowStartupLocation.CenterScreen : WindowStartupLocation.CenterOwner;
            if (window.ShowDialog() == true)
            {
                return window.stageEditor.Data;
            }
            return null;
        }

        /// <summary>
        /// The items are loaded once the editor has passed the session on to its stage, since
        /// each item takes the stage's session when it is created.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            stageEditor.Data = data;
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
