/*
 * A modal dialog that edits one TileItem's picture, HTML text and link in place. The constructor
 * stores the item, crop ratio and session. Window_Loaded copies the item's values into the
 * controls, and the OK handler copies them back into the same TileItem object through Accept and
 * closes the dialog with DialogResult true. Callers go through the Show overloads, which return
 * true only when OK accepted the edits, so a false result leaves the item unchanged.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;
using RadioButton = System.Windows.Controls.RadioButton;
using Window = System.Windows.Window;

namespace NGPluginParagraphCollageNS
{
    public partial class WindowEditTileItem : Window
    {
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register(
            "Session",
            typeof(NGSession),
            typeof(WindowEditTileItem),
            new UIPropertyMetadata());

        /// <summary>
        /// This is the caller's object, and it is changed in place only by ReadFromControls.
        /// </summary>
        private TileItem tileItem;
        /// <summary>
        /// This is handed to the picture selector as its crop ratio and is never written back.
        /// </summary>
        private NGPicture.CropSetting.CropRatios cropRatio;

        public WindowEditTileItem(NGPicture.CropSetting.CropRatios cropRatio, TileItem tileItem, NGSession session)
        {
            Session = session;
            this.tileItem = tileItem;
            this.cropRatio = cropRatio;
            InitializeComponent();
            // Making the window its own DataContext lets bindings against it reach properties such
            // as Session.
            DataContext = this;
        }

        [Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        public static bool Show(TileItem tileItem, NGPicture.CropSetting.CropRatios cropRatio, NGSession session)
        {
            WindowEditTileItem window = new WindowEditTileItem(cropRatio, tileItem, session)
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };
            // ShowDialog returns a nullable bool, so closing without OK (false or null) becomes
            // false here.
            return window.ShowDialog() == true;
        }

        public static bool Show(TileItem tileItem, NGPicture.CropSetting.CropRatios cropRatio, NGSession session, Window owner)
        {
            WindowEditTileItem window = new WindowEditTileItem(cropRatio, tileItem, session)
            {
                Owner = owner,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            return window.ShowDialog() == true;
        }

        public static bool Show(TileItem tileItem, NGPicture.CropSetting.CropRatios cropRatio, NGSession session, Control owner)
        {
            // This finds the window that contains owner through NGUI.GetParentWindow and centres
            // the dialog on it.
            return Show(tileItem, cropRatio, session, NGUI.GetParentWindow(owner));
        }

        /// <summary>
        /// Control values are copied into tileItem only when Validate succeeds. The result decides
        /// whether OK closes the dialog.
        /// </summary>
        private bool Accept()
        {
            if (Validate())
            {
                ReadFromControls();
                return true;
            }
            return false;
        }

        private void WriteToControls()
        {
            pictureSelector.PictureUID = tileItem.PictureUID;
            pictureSelector.CropRatio = cropRatio;
            editorText.HTML = tileItem.Text;
            linkSelector.SelectedLink = tileItem.Link;
            editorText.SetFocus();
        }

        private void ReadFromControls()
        {
            tileItem.PictureUID = pictureSelector.PictureUID;
            tileItem.Text = editorText.HTML;
            tileItem.Link = linkSelector.SelectedLink;
        }

        private bool Validate()
        {
            return true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept())
            {
                // Setting DialogResult closes the modal window and makes ShowDialog return true.
                DialogResult = true;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The controls are filled once the window has loaded, so WriteToControls can give the
            // text editor focus.
            WriteToControls();
        }
    }
}
