/*
 * Modal notice that must be accepted once per stock photo service before that service's photos are
 * imported. Show checks a registry flag keyed by the service's type name and returns true at once
 * when the flag is set. Otherwise it opens the dialog and returns true only when OK closed it. OK
 * runs Accept, whose Validate step always passes, which stores the flag and sets DialogResult. On
 * load the dialog fills in the service name and link and plays the exclamation sound.
 */
using ZalvaRo;
using ZalvaRo.UI;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginStockPhotoBrowserNS
{
    public partial class WindowDisclaimer : Window
    {
        #region Private Fields

        private StockPhotoService service;
        /// <summary>
        /// Registry path under which one integer value per service type name records the
        /// acknowledgement.
        /// </summary>
        private const string PathStockPhotoBrowserAcknowledgements = "StockPhotoBrowser\\Acknowledgements";

        #endregion

        #region public Constructor

        public WindowDisclaimer(StockPhotoService service)
        {
            this.service = service;
            InitializeComponent();
        }

        #endregion

        #region Public static methods

        public static bool Show(StockPhotoService service)
        {
            if (GetAcknoledgement(service))
            {
                return true;
            }
            else
            {
                WindowDisclaimer window = new WindowDisclaimer(service);
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                // ShowDialog returns a nullable bool; comparing it with true turns both false and
                // null into false.
                return (window.ShowDialog() == true);
            }
        }

        public static bool Show(StockPhotoService service, Window owner)
        {
            if (GetAcknoledgement(service))
            {
                return true;
            }
            else
            {
                WindowDisclaimer window = new WindowDisclaimer(service);
                window.Owner = owner;
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                return (window.ShowDialog() == true);
            }
        }

        public static bool Show(StockPhotoService service, Control owner)
        {
            // Resolves the window that contains the control and uses it as the owner.
            return Show(service, NGUI.GetParentWindow(owner));
        }

        #endregion

        #region Private Methods

        private bool Accept()
        {
            if (Validate())
            {
                ReadFromControls();
                return true;
            }
            else
            {
                return false;
            }
        }

        private void WriteToControls()
        {
            hyperLink.NavigateUri = service.Url;
            runHyperlink.Text = service.Name;
            runName.Text = service.Name;
            System.Media.SystemSounds.Exclamation.Play();
        }

        private void ReadFromControls()
        {
            // The flag is persisted only here, so it is written only when OK is accepted.
            SetAcknoledgement(service);
        }

        private bool Validate()
        {
            return true;
        }
        #endregion

        #region Event Handlers

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept())
            { 
                // Setting DialogResult on a modal window closes it and makes ShowDialog return
                // true.
                this.DialogResult = true; 
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }
        #endregion

        #region Private static methods
        private static bool GetAcknoledgement(StockPhotoService service)
        {
            // A missing value defaults to 0, so only a stored 1 counts. The key is the runtime
            // type name, e.g. StockPhotoServiceUnsplash.
            return NGRegistry.GetValueInt(PathStockPhotoBrowserAcknowledgements, service.GetType().Name, 0) == 1;
        }

        private static void SetAcknoledgement(StockPhotoService service)
        {
            NGRegistry.SetValueInt(PathStockPhotoBrowserAcknowledgements, service.GetType().Name, 1);
        }
        #endregion

        #region Event Handlers

        private void HyperLink_Click(object sender, RoutedEventArgs e)
        {
            NGUI.OpenUrl(service.Url.ToString());
        }
        #endregion
    }
}
