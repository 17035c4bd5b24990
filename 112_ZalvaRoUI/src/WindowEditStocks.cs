/*
 * Dialog that loads the stocks of several products in one queued request, shows them as editable
 * rows through Items, and saves only the changed rows in one batch. WriteToControls builds
 * originalItems from the response, one entry per product in the order of products. Items gets a
 * clone of each entry, so edits never touch the originals, and Accept compares the two lists index
 * by index. Busy locks the item controls and buttons while a request is pending, and
 * Window_Closing blocks closing during that time. The static Show overloads return true only after
 * a batch save has succeeded.
 */
namespace ZalvaRo.UI
{
    #region Using directives.
    // ----------------------------------------------------------------------

    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;
    using System.Windows.Input;
    using System.Collections.Generic;

    // ----------------------------------------------------------------------
    #endregion

    /// <summary>
    /// Edit shop stocks of several products.
    /// </summary>

    public partial class WindowEditStocks: Window
    {
        #region Private variables.
        // ----------------------------------------------------------------------

        private List<NGProduct> products;
        /// <summary>
        /// Baseline of loaded stocks, in the same order and with the same length as Items; it is
        /// not assigned to any control.
        /// </summary>
        private List<NGProductAndStock> originalItems;
        private NGSession session;
        private bool busy;

        // ----------------------------------------------------------------------
        #endregion

        #region Constructor.
        // ----------------------------------------------------------------------

        public       WindowEditStocks(List<NGProduct> products, NGSession session)
        {
            this.session = session;
            this.products = products;
            InitializeComponent();
        }

        // ----------------------------------------------------------------------
        #endregion

        #region Public properties and dependency properties.
        // ----------------------------------------------------------------------

        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register("Items", typeof(List<NGProductAndStock>), typeof(WindowEditStocks), new UIPropertyMetadata(null));

        /// <summary>
        /// Dependency property, so assigning a new list makes bound controls pick it up; it is set
        /// once per successful load.
        /// </summary>
        public List<NGProductAndStock> Items {
            get { return (List<NGProductAndStock>)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }

        private bool Busy {
            get { return busy; }

            // Only acts on a real change; while busy, the rows and both buttons are disabled and a
            // wait cursor is shown.
            set {
                if (busy!=value) {
                    busy=value;
                    itemsControlStocks.IsEnabled=!busy;
                    buttonOK.IsEnabled=!busy;
                    buttonCancel.IsEnabled=!busy;
                    Cursor=busy?Cursors.Wait:null;
                }
            }
        }

        // ----------------------------------------------------------------------
        #endregion

        #region Static methods.
        // ----------------------------------------------------------------------

        public static bool Show(List<NGProduct> products, NGSession session)
        {
            // ShowDialog returns a nullable bool; comparing with true maps both null and false to
            // false.
            return new WindowEditStocks(products, session) {
                WindowStartupLocation=WindowStartupLocation.CenterScreen
            }.ShowDialog()==true;
        }

        public static bool Show(List<NGProduct> products, NGSession session, Window owner)
        {
            return new WindowEditStocks(products, session) {
                Owner=owner,
                WindowStartupLocation=WindowStartupLocation.CenterOwner
            }.ShowDialog()==true;
        }

        public static bool Show(List<NGProduct> products, NGSession session, Control owner)
        {
            // Finds the window that contains the control and centres the dialog on it.
            return Show(products, session, NGUI.GetParentWindow(owner));
        }

        // ----------------------------------------------------------------------
        #endregion

        #region Private methods.
        // ----------------------------------------------------------------------

        private void Accept()
        {
            // Moving focus to OK takes it away from any stock box still being edited, so a binding
            // that updates on lost focus writes its value before the comparison.
            buttonOK.Focus();
            // At this point, Items is up to date. Generate the stocks that have changed:
            List<NGShopStockBase> shopStocks = new List<NGShopStockBase>();
            // Indexing both lists together relies on WriteToControls having cloned originalItems
            // element by element; nullable inequality also catches null to 3 and 7 to null, and
            // both are sent with the new Stock.
            for (int i = 0; i<Items.Count; i++) {
                NGProductAndStock originalNGProductAndStock      = originalItems[i];
                NGProductAndStock nGProductAndStock     = Items[i];
                if (originalNGProductAndStock.Stock!=nGProductAndStock.Stock) {
                    shopStocks.Add(new NGShopStockBase {
                            ObjectUID = nGProductAndStock.Product.ObjectUID,
                            Stock     = nGProductAndStock.Stock
                    });
                }
            }
            // With no changes the dialog closes with false, so Show reports that nothing was
            // saved.
            if (shopStocks.Count>0) {
                NGRestShopSaveStocks r = new NGRestShopSaveStocks();
                r.Session=session;
                Busy=true;
                // The batch call returns nothing here, so the task yields a fixed true just to
                // reach the delegate that closes the dialog.
                session.PrimaryQueue.Add(new NGQueuedTask<List<NGShopStockBase>, bool>((List<NGShopStockBase> p) =>
                {
                    r.SaveStocks(p);
                    return true;
                }, shopStocks, delegate(bool result) {
                    Busy=false;
                    DialogResult=true;
                }, delegate (Exception x) {
                    Busy=false;
                    // On failure the dialog stays open with all edits intact, so the user can
                    // retry or cancel.
                    NGUI.HandleException(x);
                }));
            } else {
                DialogResult=false;
            }
        }

        private void WriteToControls()
        {
            // Create a request to load Ngs-stocks for all NGProducts:
            List<string> uids = new List<string>();
            // Ids are collected in product order; duplicate products give duplicate ids.
            foreach (NGProduct product in products) {
                uids.Add(product.ObjectUID);
            }
            NGRestShopLoadStocks r = new NGRestShopLoadStocks();
            r.Session=session;
            Busy=true;
            session.PrimaryQueue.Add(new NGQueuedTask<List<string>, List<NGShopStockBase>>((List<string> p) => {
                return r.LoadStocks(p);
            }, uids, delegate(List<NGShopStockBase> shopStocks)
            {
                // The shopStocks are a result of the request.
                originalItems   = new List<NGProductAndStock>();
                // Every product gets an entry even if the response has none for it; its Stock then
                // keeps the default null from the property metadata, and where several results
                // share an id, FirstOrDefault takes the first one.
                foreach (var p in products) {
                    NGProductAndStock nGProductAndStock    = new NGProductAndStock();
                    nGProductAndStock.Product              = p;
                    NGShopStockBase s = shopStocks.FirstOrDefault(x => x.ObjectUID==p.ObjectUID);
                    if (s!=null) {
                        nGProductAndStock.Stock        = s.Stock;
                    }
                    originalItems.Add(nGProductAndStock);
                }
                // Clone copies the Product reference and the Stock value, so editing a clone's
                // Stock leaves originalItems unchanged while both still share the same NGProduct.
                List<NGProductAndStock> clones = new List<NGProductAndStock>();
                foreach (var i in originalItems) {
                    clones.Add(i.Clone());
                }
                Items=clones;
                textBlockTime.Text=string.Format((string)Resources["time"], DateTime.Now);
                // Busy is cleared only after Items is assigned, so the rows are enabled together
                // with their data.
                Busy=false;
                // After items are loaded the focus should be on the first text box:
                Dispatcher.BeginInvoke((Action)delegate {
                    // Queued at SystemIdle so it runs after pending layout work, when the rows and
                    // their text boxes exist; with no TextBox found, for example for an empty
                    // product list, nothing is focused.
                    TextBox t = NGUI.GetChild<TextBox>(itemsControlStocks);
                    if (t!=null) {
                        t.SelectAll();
                        t.Focus();
                    }
                }, DispatcherPriority.SystemIdle);
            }, delegate (Exception x) {
                Busy=false;
                NGUI.HandleException(x);
                // A failed load closes the dialog with false because there is no baseline to edit.
                DialogResult=false;
            }));
        }

        private void ReadFromControls()
        {
            // Nothing to do here.
        }

        private bool Validate()
        {
            return true;
        }

        // ----------------------------------------------------------------------

        #region Public Class NGProductAndStock @@@
        // ----------------------------------------------------------------------

        public class NGProductAndStock: DependencyObject
        {
            // ------------------------------------------------------------------

            public static readonly DependencyProperty StockProperty = DependencyProperty.Register(nameof(Stock), typeof(int?), typeof(NGProductAndStock), new UIPropertyMetadata(null));

            /// <summary>
            /// Shared with the clone and with the passed products list; only Stock is edited.
            /// </summary>
            public NGProduct        Product { get; set; }

            /// <summary>
            /// Dependency property so that edits from bound controls and values set in code are
            /// seen by bindings; null means no stock.
            /// </summary>
            public int?             Stock { get => (int?)GetValue(StockProperty); set => SetValue(StockProperty, value); }

            // ------------------------------------------------------------------

            public void     CloneTo(NGProductAndStock clone)
            {
                // Shallow copy: the product reference is shared and the nullable stock value is
                // copied.
                clone.Product       =Product;
                clone.Stock         =Stock;
            }

            public NGProductAndStock     Clone()
            {
                // Makes a fresh instance and fills it through CloneTo, so both copy paths stay
                // identical.
                NGProductAndStock result = new NGProductAndStock();
                CloneTo(result);
                return result;
            }

            // ------------------------------------------------------------------
        }

        // ----------------------------------------------------------------------
        #endregion

        // ----------------------------------------------------------------------
        #endregion

        #region Private event handlers.
        // ----------------------------------------------------------------------

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            Accept();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Refuses to close while a request is pending, so the task's delegates find the dialog
            // open when they set DialogResult.
            if (Busy) {
                e.Cancel=true;
            }
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Opens the help for this window in response to the help command.
            NGUI.ShowHelpForWindow(this, true);
        }

        // ----------------------------------------------------------------------
        #endregion

    }

}
