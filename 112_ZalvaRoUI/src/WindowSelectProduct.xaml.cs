/*
 * Modal product picker built around the productSelectorBig control, with two kinds of entry point.
 * The SelectProduct overloads preload an object UID and a product page UID and return the chosen
 * object UID. The SelectProducts overloads start empty and return the selector's list of selected
 * products. In both cases Loaded pushes the UIDs into the selector, and OK validates before
 * reading both the UID and the product list back. An unconfirmed close returns null.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for WindowSelectProduct.xaml
    /// </summary>
    public partial class WindowSelectProduct : Window
    {
        // .NET

        [Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowSelectProduct), new UIPropertyMetadata(null));

        // non .NET

        private string objectUID;
        private string productPageUID;
        /// <summary>
        /// Stays null until Accept reads it from the selector.
        /// </summary>
        private List<NGProduct> selectedProducts;

        public WindowSelectProduct(NGSession session, string objectUID, string productPageUID)
        {
            Session = session;
            this.objectUID = objectUID;
            this.productPageUID = productPageUID;
            InitializeComponent();
        }

        public static string SelectProduct(NGSession session, string objectUID, string productPageUID)
        {
            WindowSelectProduct selectProduct = new WindowSelectProduct(session, objectUID, productPageUID);
            selectProduct.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // Only a confirmed close returns the UID; cancel or closing the window yields null.
            if (selectProduct.ShowDialog() == true)
                return selectProduct.objectUID;

            return null;
        }

        public static string SelectProduct(NGSession session, string objectUID, string productPageUID, Window owner)
        {
            WindowSelectProduct selectProduct = new WindowSelectProduct(session, objectUID, productPageUID);
            selectProduct.Owner = owner;
            selectProduct.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            if (selectProduct.ShowDialog() == true)
                return selectProduct.objectUID;

            return null;
        }

        public static string SelectProduct(NGSession session, string objectUID, string productPageUID, Control owner)
        {
            return SelectProduct(session, objectUID, productPageUID, NGUI.GetParentWindow(owner));
        }

        public static List<NGProduct> SelectProducts(NGSession session)
        {
            // Empty strings mean no object is preselected and no product page is given.
            WindowSelectProduct selectProducts = new WindowSelectProduct(session, "", "");
            selectProducts.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            if (selectProducts.ShowDialog() == true)
                return selectProducts.selectedProducts;

            return null;
        }

        public static List<NGProduct> SelectProducts(NGSession session, Window owner)
        {
            WindowSelectProduct selectProducts = new WindowSelectProduct(session, "", "");
            selectProducts.Owner = owner;
            selectProducts.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            if (selectProducts.ShowDialog() == true)
                return selectProducts.selectedProducts;

            return null;
        }

        public static List<NGProduct> SelectProducts(NGSession session, Control owner)
        {
            return SelectProducts(session, NGUI.GetParentWindow(owner));
        }

        private bool Accept()
        {
            if (!Validate())
                return false;
            ReadFromControls();
            return true;
        }

        private void WriteToControls()
        {
            // The UIDs are applied on Loaded, after InitializeComponent has created the selector.
            productSelectorBig.ObjectUID = objectUID;
            productSelectorBig.ProductPageUID = productPageUID;
        }

        private void ReadFromControls()
        {
            objectUID = productSelectorBig.ObjectUID;
            // Both values are read for either entry point, whichever one the caller uses.
            selectedProducts = productSelectorBig.SelectedProducts;
        }

        private bool Validate()
        {
            // Validation checks SelectedObject, not SelectedProducts, so multi-select mode also
            // needs a current object before OK is accepted.
            if (productSelectorBig.SelectedObject == null)
            {
                // FindResource searches up the resource tree and throws if the key is absent,
                // unlike the Resources indexer used in the other dialogs.
                MessageBox.Show((string)FindResource("selectionEmpty"), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            return true;
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Help is shown with true here, while WindowAccess passes false.
            NGUI.ShowHelpForWindow(this, true);
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (!Accept())
                return;
            DialogResult = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }
    }
}
