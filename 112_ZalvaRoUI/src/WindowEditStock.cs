/*
 * Dialog that loads the current stock of one product through the session's primary queue, lets the
 * user edit it, and saves it only when the value has changed. Window_Loaded calls WriteToControls,
 * which queues the load and puts the result both in originalStock and in the stock box. Accept
 * compares the box with originalStock and either closes at once or queues a save. While a queued
 * task is pending, Busy locks the input and buttons and Window_Closing refuses to close the
 * window.
 */
namespace ZalvaRo.UI
{
    #region Using directives.
    // ----------------------------------------------------------------------

    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    // ----------------------------------------------------------------------
    #endregion

    /// <summary>
    /// Edit shop stock of one item.
    /// </summary>
    
    public partial class WindowEditStock: Window
    {
        #region Private variables.
        // ----------------------------------------------------------------------

        private NGProduct       product;
        /// <summary>
        /// Stock as returned by the load, or null when none was returned; Accept compares against
        /// it to decide whether a save request is needed.
        /// </summary>
        private int?            originalStock;
        private NGSession       session;
        /// <summary>
        /// Backing field for Busy; true from queuing a task until one of that task's delegates
        /// resets it.
        /// </summary>
        private bool            busy;

        // ----------------------------------------------------------------------
        #endregion

        #region Constructor.
        // ----------------------------------------------------------------------

        public       WindowEditStock(NGProduct product, NGSession session)
        {
            this.product = product;
            this.session = session;
            InitializeComponent();
        }

        // ----------------------------------------------------------------------
        #endregion

        #region Public properties.
        // ----------------------------------------------------------------------

        private bool Busy {
            get { return busy; }
            set {
                // The setter only acts on a real change; while busy, the stock box and both
                // buttons are disabled and a wait cursor is shown, and null removes the cursor
                // override again.
                if (busy!=value) {
                    busy=value;
                    textBoxStock.IsEnabled=!busy;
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

        public static bool Show(NGProduct product, NGSession session)
        {
            // ShowDialog returns a nullable bool, so comparing with true turns both null and false
            // into false.
            return new WindowEditStock(product, session) {
                WindowStartupLocation=WindowStartupLocation.CenterScreen
            }.ShowDialog()==true;
        }

        public static bool Show(NGProduct product, NGSession session, Window owner)
        {
            return new WindowEditStock(product, session) {
                Owner=owner,
                WindowStartupLocation=WindowStartupLocation.CenterOwner
            }.ShowDialog()==true;
        }

        public static bool Show(NGProduct product, NGSession session, Control owner)
        {
            // Finds the window that contains the control and uses the overload that centres the
            // dialog on that window.
            return Show(product, session, NGUI.GetParentWindow(owner));
        }

        // ----------------------------------------------------------------------
        #endregion

        #region Private methods.
        // ----------------------------------------------------------------------

        private void Accept()
        {
            // Nullable comparison: equal when both are null or both hold the same number, e.g.
            // loaded 5 and still 5 closes with true and sends no request.
            if (textBoxStock.Value==originalStock) {
                DialogResult=true;
            } else {
                NGRestShopSaveStock r = new NGRestShopSaveStock();
                r.Session=session;
                NGShopStock shopStock = new NGShopStock();
                shopStock.ObjectUID=product.ObjectUID;
                shopStock.Stock    =textBoxStock.Value;
                // Busy is set before queuing so the input stays locked until the delegate for the
                // result or the exception resets it.
                Busy=true;
                session.PrimaryQueue.Add(new NGQueuedTask<NGShopStock, NGObjectUIDandChangeUID>((NGShopStock s) =>
                {
                    return r.SaveStock(shopStock);
                }, shopStock, delegate(NGObjectUIDandChangeUID u) {
                    // On a successful save the dialog closes with true; the returned value is not
                    // inspected.
                    Busy=false;
                    DialogResult=true;
                }, delegate (Exception x) {
                    // On a failed save the dialog stays open with the edited value, so the user
                    // can retry or cancel.
                    Busy=false;
                    NGUI.HandleException(x);
                }));
            }
        }

        private void WriteToControls()
        {
            runProduct.Text=product.Caption;
            NGRestShopLoadStock r = new NGRestShopLoadStock();
            r.Session=session;
            Busy=true;
            session.PrimaryQueue.Add(new NGQueuedTask<string, int?>((string x) => {
                return r.GetStock(x);
            }, product.ObjectUID, delegate(int? i) {
                Busy=false;
                // Baseline and box get the same value, so an untouched box counts as unchanged in
                // Accept.
                originalStock       =i;
                textBoxStock.Value  =i;
                textBoxStock.Focus();
                // With no stock the "none" resource text is shown; otherwise the "time" format
                // string is filled with the current local time of the load.
                if (originalStock==null) {
                    textBlockTime.Text=(string)Resources["none"];
                } else {
                    textBlockTime.Text=string.Format((string)Resources["time"], DateTime.Now);
                }
            }, delegate (Exception x) {
                Busy=false;
                NGUI.HandleException(x);
                // A failed load closes the dialog with false because there is no baseline to
                // compare edits against.
                DialogResult=false;
            }));
        }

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
            // Keeps the dialog open while a request is pending, so the task's delegates still find
            // it open when they set DialogResult.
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
