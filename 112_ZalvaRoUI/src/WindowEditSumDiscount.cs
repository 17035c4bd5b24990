/*
 * Dialog that edits one sum-discount entry in place: a From threshold, an Amount, and whether that
 * amount is a percentage or a currency amount. WriteToControls fills the type combo box with the
 * two amount types, shows the session's shop currency and copies the entry's values into the
 * boxes. On OK, Validate checks the input and only then does ReadFromControls write it back into
 * the NGSumDiscount object that was passed in. sumDiscounts is used only to reject a From value
 * already in use. No request is sent from this window.
 */
namespace ZalvaRo.UI
{
    #region Using directives.
    // ----------------------------------------------------------------------

    using System.Windows;
    using System.Windows.Controls;
    using System.ComponentModel;
    using System.Collections.Generic;

    // ----------------------------------------------------------------------
    #endregion

    /// <summary>
    /// Edit shop sum-discount.
    /// </summary>
    
    public partial class WindowEditSumDiscount: Window
    {
        #region Private variables.
        // ----------------------------------------------------------------------

        private NGSumDiscount   sumDiscount;
        /// <summary>
        /// Entries checked for a duplicate From; it may contain the edited entry itself, which
        /// Validate avoids matching by skipping the check when From is unchanged.
        /// </summary>
        private NGSumDiscounts  sumDiscounts;
        /// <summary>
        /// Makes Session a dependency property, so bindings in the window can read it.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditSumDiscount), new UIPropertyMetadata(null));

        // ----------------------------------------------------------------------
        #endregion

        #region Constructor.
        // ----------------------------------------------------------------------

        public       WindowEditSumDiscount(NGSumDiscount sumDiscount, NGSumDiscounts sumDiscounts, NGSession session)
        {
            // Session is assigned before InitializeComponent, so it already holds a value when the
            // window's markup is loaded.
            Session=session;
            this.sumDiscount=sumDiscount;
            this.sumDiscounts=sumDiscounts;
            InitializeComponent();
        }

        // ----------------------------------------------------------------------
        #endregion

        #region Public properties.
        // ----------------------------------------------------------------------

        [Category("Common Properties")]
        public NGSession Session {
            get {
                return (NGSession)GetValue(SessionProperty);
                }
            set {
                SetValue(SessionProperty, value);
                }
            }

        // ----------------------------------------------------------------------
        #endregion

        #region Static methods.
        // ----------------------------------------------------------------------

        public static bool Show(NGSumDiscount sumDiscount, NGSumDiscounts sumDiscounts, NGSession session)
        {
            // True only when OK passed validation, because buttonOK_Click sets DialogResult only
            // then.
            return new WindowEditSumDiscount(sumDiscount, sumDiscounts, session) {
                WindowStartupLocation=WindowStartupLocation.CenterScreen
            }.ShowDialog()==true;
        }

        public static bool Show(NGSumDiscount sumDiscount, NGSumDiscounts sumDiscounts, NGSession session, Window owner)
        {
            return new WindowEditSumDiscount(sumDiscount, sumDiscounts, session) {
                Owner=owner,
                WindowStartupLocation=WindowStartupLocation.CenterOwner
            }.ShowDialog()==true;
        }

        public static bool Show(NGSumDiscount sumDiscount, NGSumDiscounts sumDiscounts, NGSession session, Control owner)
        {
            // Finds the window that contains the control and centres the dialog on it.
            return Show(sumDiscount, sumDiscounts, session, NGUI.GetParentWindow(owner));
        }

        // ----------------------------------------------------------------------
        #endregion

        #region Private methods.
        // ----------------------------------------------------------------------

        private bool Accept()
        {
            // Validation runs first, so the entry is never changed by rejected input; on failure
            // nothing is written and the dialog stays open.
            if (Validate()) {
                ReadFromControls();
                return true;
            }
            return false;
        }

        private void WriteToControls()
        {
            // Each pair maps an amount type to its display text; SelectedValue is set to and later
            // cast to the enum, so the combo box has to select by the pair's Key.
            KeyValuePair<NGSumDiscount.AmountTypes, string>[] items = new KeyValuePair<NGSumDiscount.AmountTypes, string>[] {
                new KeyValuePair<NGSumDiscount.AmountTypes, string>(NGSumDiscount.AmountTypes.Percent , "%"),
                new KeyValuePair<NGSumDiscount.AmountTypes, string>(NGSumDiscount.AmountTypes.Amount, Session.SettingsShopController.Settings.Currency),
            };
            comboBoxAmountType.ItemsSource     =items;
            comboBoxAmountType.SelectedValue   =sumDiscount.AmountType;

            textBoxFrom.Value           =sumDiscount.From;
            textBoxAmount.Value         =sumDiscount.Amount;
            // The label next to the From box shows the shop currency read from the session
            // settings.
            textBlockCurrency.Text      = Session.SettingsShopController.Settings.Currency;
        }

        private void ReadFromControls()
        {
            sumDiscount.AmountType  = (NGSumDiscount.AmountTypes)comboBoxAmountType.SelectedValue;
            // The casts from nullable depend on Validate having already rejected null, since a
            // null value would make them throw.
            sumDiscount.From        = (double)textBoxFrom.Value;
            sumDiscount.Amount      = (double)textBoxAmount.Value;
        }

        private bool Validate()
        {

            // From must be bigger than 0
            if (textBoxFrom.Value==null || textBoxFrom.Value<=0) {
                // Each failed check shows its message, selects and focuses the offending box and
                // returns at once, so only the first problem is reported.
                MessageBox.Show((string)Resources["illegalFrom"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                textBoxFrom.SelectAll();
                textBoxFrom.Focus();
                return false;
            }
            // Amount must be bigger than 0
            if (textBoxAmount.Value==null || textBoxAmount.Value<=0) {
                MessageBox.Show((string)Resources["illegalAmount"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                textBoxAmount.SelectAll();
                textBoxAmount.Focus();
                return false;
            }
            // In case of percent amount must not exceed 100
            if((NGSumDiscount.AmountTypes)comboBoxAmountType.SelectedValue==NGSumDiscount.AmountTypes.Percent) {
                // Only percentages have an upper limit: 100 passes and 100.5 is rejected, while a
                // currency amount has no maximum here.
                if (textBoxAmount.Value > 100) {
                    MessageBox.Show((string)Resources["illegalAmount"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    textBoxAmount.SelectAll();
                    textBoxAmount.Focus();
                    return false;
                }
            }

            // Skipped when From is unchanged, so the edited entry does not match itself; otherwise
            // the comparison is exact, e.g. 50 clashes with an existing 50 and 50.001 does not.
            if (textBoxFrom.Value!=sumDiscount.From) {
                foreach (NGSumDiscount sd in sumDiscounts) {
                    if (sd.From==textBoxFrom.Value) {
                        // The clashing threshold is shown with two decimals in the message.
                        MessageBox.Show(string.Format((string)Resources["duplicateFrom"], sd.From.ToString("F2")), Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        textBoxFrom.SelectAll();
                        textBoxFrom.Focus();
                        return false;
                    }
                }
            }
            return true;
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
            // The dialog closes only after Accept has validated the input and written it back.
            if (Accept()) {
                this.DialogResult=true;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Fills the controls once the window has loaded, when its controls and resources are
            // available.
            WriteToControls();
        }

        // ----------------------------------------------------------------------
        #endregion

    }

}
