using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphImageMapNS
{
    /// <summary>
    /// Interaction logic for WindowAddPin.xaml
    /// </summary>
    public partial class WindowAddPin : Window
    {
        /// <summary>
        /// File name of the style to preselect when the window loads; the chosen style is returned
        /// via pinStyle.
        /// </summary>
        private string pinStyleFilename;
        private PinStyle pinStyle;

        /// <summary>
        /// The NGSession Session property.
        /// </summary>
        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(ZalvaRo.NGSession), typeof(WindowAddPin),
            new UIPropertyMetadata(null));

        /// <summary>
        /// Constructor builds an Plugin Window.
        /// </summary>
        /// <param name="session">the NGSession</param>
        /// <param name="pinStyleFilename">the file name of the preselected pin style</param>
        public WindowAddPin(ZalvaRo.NGSession session, string pinStyleFilename)
        {
            // Session is set before InitializeComponent so bindings to it resolve during
            // construction.
            this.Session = session;
            this.pinStyleFilename = pinStyleFilename;
            InitializeComponent();
            this.DataContext = this;
        }

        /// <summary>
        /// The NGSession Session property.
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public ZalvaRo.NGSession Session
        {
            get { return (ZalvaRo.NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// Shows a Window for selecting a pin style.
        /// </summary>
        /// <param name="session">the NGSession</param>
        /// <param name="pinStyleFilename">the file name of the preselected pin style</param>
        /// <returns>the selected pin style, or null if the dialog was cancelled</returns>
        public static PinStyle Show(ZalvaRo.NGSession session, string pinStyleFilename)
        {
            // Returns the style picked in the list only when the dialog ends with DialogResult
            // true; Cancel, closing or no selection all leave the caller to handle null.
            WindowAddPin dlg = new WindowAddPin(session, pinStyleFilename);
            dlg.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            bool? result = dlg.ShowDialog();
            // ShowDialog returns a nullable bool, so only an explicit true counts as confirmed.
            if (result == true)
            {
                return dlg.pinStyle;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Shows a Window for selecting a pin style.
        /// </summary>
        /// <param name="session">the NGSession</param>
        /// <param name="pinStyleFilename">the file name of the preselected pin style</param>
        /// <param name="owner">Parent window for the dialog</param>
        /// <returns>the selected pin style, or null if the dialog was cancelled</returns>
        public static PinStyle Show(ZalvaRo.NGSession session, string pinStyleFilename, Window owner)
        {
            WindowAddPin dlg = new WindowAddPin(session, pinStyleFilename);
            dlg.Owner = owner;
            dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            bool? result = dlg.ShowDialog();
            if (result == true)
            {
                return dlg.pinStyle;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Shows a Window for selecting a pin style.
        /// </summary>
        /// <param name="session">the NGSession</param>
        /// <param name="pinStyleFilename">the file name of the preselected pin style</param>
        /// <param name="owner">Control whose parent window owns the dialog</param>
        /// <returns>the selected pin style, or null if the dialog was cancelled</returns>
        public static PinStyle Show(ZalvaRo.NGSession session, string pinStyleFilename, System.Windows.Controls.Control owner)
        {
            // Resolves the control to its parent window and centres the dialog on that window.
            return Show(session, pinStyleFilename, ZalvaRo.UI.NGUI.GetParentWindow(owner));
        }

        /// <summary>
        /// Always succeeds; the result of ReadFromControls is not validated, so pinStyle may be
        /// null when no row is selected.
        /// </summary>
        private bool Accept()
        {
            ReadFromControls();
            return true;
        }

        private void WriteToControls()
        {
            // Runs on Loaded rather than in the constructor so the list has its styles when the
            // preselection is applied.
            listBoxStyle.SelectedFilename = pinStyleFilename;
        }

        private void ReadFromControls()
        {
            pinStyle = listBoxStyle.SelectedItem as PinStyle;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {

        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept())
            {
                this.DialogResult = true;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }

        /// <summary>
        /// A double click in the style list confirms the dialog the same way as OK.
        /// </summary>
        private void listBoxStyle_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (Accept())
            {
                this.DialogResult = true;
            }
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(NGPluginParagraphFactoryImageMap.HelpFileHelper, this);
        }
    }
}
