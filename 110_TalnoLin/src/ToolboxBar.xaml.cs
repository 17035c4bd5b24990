/*
 * Keeps a row of toggle buttons and a close button in step with a single ViewMode value. Each
 * click sets ViewMode, and UpdateViewMode then checks only the button for the current mode,
 * unchecks the rest, and shows the close button unless the mode is Closed. ViewMode is a
 * dependency property, so a binding or owner that sets it drives the same update through the
 * change callback.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace TalnoLin
{
    /// <summary>
    /// Interaction logic for ToolboxBar.xaml
    /// </summary>
    public partial class ToolboxBar : UserControl
    {
        /// <summary>
        /// The change callback runs only when the value actually changes, not for the Closed
        /// default, which is why the constructor calls UpdateViewMode itself.
        /// </summary>
        public static readonly DependencyProperty ViewModeProperty = DependencyProperty.Register(
                "ViewMode",
                typeof(MainWindow.ViewModesToolbox),
                typeof(ToolboxBar),
                new UIPropertyMetadata(
                    MainWindow.ViewModesToolbox.Closed,
                    new PropertyChangedCallback((s, e) => { ((ToolboxBar)s).UpdateViewMode(); })
                )
            );

        public ToolboxBar()
        {
            InitializeComponent();

            UpdateViewMode();
        }

        [System.ComponentModel.Category("Common Properties")]
        public MainWindow.ViewModesToolbox ViewMode { get { return (MainWindow.ViewModesToolbox)GetValue(ViewModeProperty); } set { SetValue(ViewModeProperty, value); } }

        /// <summary>
        /// A mode outside the five cases leaves every button untouched. Example: Downloads checks
        /// toggleButtonDownloads, unchecks the other three and makes buttonClose visible.
        /// </summary>
        private void UpdateViewMode()
        {
            switch (ViewMode)
            {
                case MainWindow.ViewModesToolbox.Closed:
                    toggleButtonPictures.IsChecked = false;
                    toggleButtonDownloads.IsChecked = false;
                    // toggleButtonProducts is null-checked in every case while the other buttons
                    // are not, so the method still runs when that field is unset.
                    if (toggleButtonProducts != null) toggleButtonProducts.IsChecked = false;
                    toggleButtonTrash.IsChecked = false;
                    // Collapsed rather than Hidden, so the button takes no layout space while the
                    // mode is Closed.
                    buttonClose.Visibility = System.Windows.Visibility.Collapsed;
                    break;
                case MainWindow.ViewModesToolbox.Pictures:
                    toggleButtonPictures.IsChecked = true;
                    toggleButtonDownloads.IsChecked = false;
                    if (toggleButtonProducts != null) toggleButtonProducts.IsChecked = false;
                    toggleButtonTrash.IsChecked = false;
                    buttonClose.Visibility = System.Windows.Visibility.Visible;
                    break;
                case MainWindow.ViewModesToolbox.Downloads:
                    toggleButtonPictures.IsChecked = false;
                    toggleButtonDownloads.IsChecked = true;
                    if (toggleButtonProducts != null) toggleButtonProducts.IsChecked = false;
                    toggleButtonTrash.IsChecked = false;
                    buttonClose.Visibility = System.Windows.Visibility.Visible;
                    break;
                case MainWindow.ViewModesToolbox.Trash:
                    toggleButtonPictures.IsChecked = false;
                    toggleButtonDownloads.IsChecked = false;
                    if (toggleButtonProducts != null) toggleButtonProducts.IsChecked = false;
                    toggleButtonTrash.IsChecked = true;
                    buttonClose.Visibility = System.Windows.Visibility.Visible;
                    break;
                case MainWindow.ViewModesToolbox.Products:
                    toggleButtonPictures.IsChecked = false;
                    toggleButtonDownloads.IsChecked = false;
                    if (toggleButtonProducts != null) toggleButtonProducts.IsChecked = true;
                    toggleButtonTrash.IsChecked = false;
                    buttonClose.Visibility = System.Windows.Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// Clicking an already checked toggle unchecks it but leaves ViewMode unchanged, so no
        /// change callback fires; the explicit UpdateViewMode sets IsChecked back to true. When the
        /// mode does change, the update runs twice with the same result.
        /// </summary>
        private void toggleButtonPictures_Click(object sender, RoutedEventArgs e)
        {
            ViewMode = MainWindow.ViewModesToolbox.Pictures;

            UpdateViewMode();
        }

        private void toggleButtonDownloads_Click(object sender, RoutedEventArgs e)
        {
            ViewMode = MainWindow.ViewModesToolbox.Downloads;

            UpdateViewMode();
        }

        private void toggleButtonTrash_Click(object sender, RoutedEventArgs e)
        {
            ViewMode = MainWindow.ViewModesToolbox.Trash;

            UpdateViewMode();
        }

        /// <summary>
        /// Returning to Closed unchecks all toggles and collapses this button.
        /// </summary>
        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            ViewMode = MainWindow.ViewModesToolbox.Closed;

            UpdateViewMode();
        }

        private void toggleButtonProducts_Click(object sender, RoutedEventArgs e)
        {
            ViewMode = MainWindow.ViewModesToolbox.Products;

            UpdateViewMode();
        }
    }
}
