/*
 * Bulk-edits the comma-separated keywords of a list of product search results through a modal
 * dialog. A static Show overload builds the window and opens it as a dialog, and it returns true
 * only if OK set DialogResult. On OK, Accept runs Validate and then ReadFromControls.
 * ReadFromControls parses the typed keywords and adds them to, or removes them from, every
 * product's "keywords" entry, depending on the add radio button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for WindowSearchProductsEditKeywords.xaml
    /// </summary>
    public partial class WindowSearchProductsEditKeywords : Window
    {
        #region Member Variables

        /// <summary>
        /// Products to edit, passed in by the caller; ReadFromControls changes them in place.
        /// </summary>
        private List<NGShopSearchProductsResult> products;
        /// <summary>
        /// Key under which each product stores its comma-separated keyword string.
        /// </summary>
        private const string NodeKeywords = "keywords";

        #endregion

        #region Interface

        public WindowSearchProductsEditKeywords(List<NGShopSearchProductsResult> products)
        {
            this.products = products;

            InitializeComponent();
        }

        public static bool Show(List<NGShopSearchProductsResult> products)
        {
            WindowSearchProductsEditKeywords window = new WindowSearchProductsEditKeywords(products);

            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // ShowDialog returns a nullable bool, so comparing with true turns both false and null
            // (a dialog closed without OK) into false.
            return window.ShowDialog() == true;
        }

        public static bool Show(List<NGShopSearchProductsResult> products, Window owner)
        {
            WindowSearchProductsEditKeywords window = new WindowSearchProductsEditKeywords(products);

            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return window.ShowDialog() == true;
        }

        /// <summary>
        /// Finds the control's parent window and passes it to the Window overload, so the dialog is
        /// centred on that window.
        /// </summary>
        public static bool Show(List<NGShopSearchProductsResult> products, Control owner)
        {
            return Show(products, NGUI.GetParentWindow(owner));
        }

        #endregion

        #region Implementation

        private bool Accept()
        {
            //  Make sure that all entries are valid.

            if (Validate())
            {
                //  Write data to main document.

                ReadFromControls();

                //  Window can be closed now.

                return true;
            }

            //  Invalid entries: cannot close the window yet.

            return false;
        }

        private void WriteToControls()
        {
        }

        private void ReadFromControls()
        {
            //  Prepare list of new keywords.

            List<string> keywordsNew = new List<string>();

            // The input is split on commas and each part is trimmed, and empty parts are dropped,
            // so "red, , Blue" yields "red" and "Blue".
            foreach (string newKeyword in textBoxKeywords.Text.Split(','))
            {
                string newKeywordTrimmed = newKeyword.Trim();

                if (newKeywordTrimmed != "")
                    keywordsNew.Add(newKeywordTrimmed);
            }

            //  Handle each product individually.

            foreach (NGShopSearchProductsResult product in products)
            {
                //  Build list of existing keywords.

                List<string> keywords = new List<string>();

                // Existing keywords are parsed the same way. Duplicates already stored are kept.
                foreach (string keyword in product[NodeKeywords].Split(','))
                {
                    string keywordTrimmed = keyword.Trim();

                    if (keywordTrimmed != "")
                        keywords.Add(keywordTrimmed);
                }

                //  Go through news.

                foreach (string newKeyword in keywordsNew)
                {
                    //  Check whether already existing.

                    string existingKeyword = keywords.FirstOrDefault(k => k.Equals(newKeyword, StringComparison.CurrentCultureIgnoreCase));

                    //  Add or remove.

                    if (radioAdd.IsChecked.Value)
                    {
                        //  New tags: add if not yet present.

                        if (existingKeyword == null)
                            keywords.Add(newKeyword);
                    }
                    else
                    {
                        //  New tags: remove if present.

                        if (existingKeyword != null)
                            keywords.Remove(existingKeyword);
                    }
                }

                //  Write back updated keyword list.

                product[NodeKeywords] = String.Join(", ", keywords);
                product.ForceUpdate();
            }
        }

        private bool Validate()
        {
            // This always returns true, so Accept always writes the changes and lets OK close the
            // window.
            return true;            
        }

        #endregion

        #region Events

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult is set only when Accept succeeds. Setting it closes the dialog and
            // makes Show return true.
            if (Accept())
                DialogResult = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //  Fill in controls with data.

            WriteToControls();
        }


        #endregion
    }
}
