/*
 * Shows a modal dialog that edits one consent Item in place, checked against the list it belongs
 * to. Each Show overload builds the window with the session, item and list, and returns true only
 * when OK passes validation. After validation, ReadFromControls copies the caption, summary and id
 * back into the same item object. The fields are filled from the item on Loaded, not in the
 * constructor.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalvaRo;
using ZalvaRo.UI;
using System.ComponentModel;

namespace NGPluginParagraphConsentNS
{
    /// <summary>
    /// Interaction logic for WindowEditItem.xaml
    /// </summary>
    public partial class WindowEditItem : Window
    {
        // DependencyProperty defintions (can be bound)        
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowEditItem), new UIPropertyMetadata(null));       
            
        /// <summary>
        /// The item is edited in place; the dialog reads its Essential flag but never changes it.
        /// </summary>
        Item item;
        /// <summary>
        /// The list is used only for the duplicate-id check in Validate.
        /// </summary>
        Items items;

        // constructor
        public WindowEditItem(NGSession session, Item item, Items items)
            : base()
        {
            this.Session = session;
            this.item = item;
            this.items = items;

            InitializeComponent();
        }

        [Category("Common Properties")]
        public NGSession Session
        {
            get
            {
                return (NGSession)GetValue(SessionProperty);
            }
            set
            {
                SetValue(SessionProperty, value);
            }
        }

        public static bool Show(Item item, Items items, NGSession session)
        {
            // ShowDialog returns a nullable bool, and both null and false map to false, meaning
            // cancelled.
            if (new WindowEditItem(session, item, items) { WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen }.ShowDialog() == true) return true;
            else return false;
        }

        public static bool Show(Item item, Items items, NGSession session, Window owner)
        {
            if (new WindowEditItem(session, item, items) { Owner = owner, WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner }.ShowDialog() == true) return true;
            else return false;
        }

        public static bool Show(Item item, Items items, NGSession session, Control owner)
        {
            // Resolves the window that contains the control, then uses the owner-centred overload.
            return WindowEditItem.Show(item, items, session, NGUI.GetParentWindow(owner));            
        }

        // returns true if data is accepted
        bool Accept()
        {
            // Validate runs before any write, so a rejected attempt leaves the item unchanged.
            if (Validate())
            {
                ReadFromControls();
                return true;
            }
            return false;
        }

        void WriteToControls()
        {
            this.textBoxCaption.Text = item.Caption;
            this.htmlEditorSummary.HTML = item.Summary;
            
            // Essential items show a notice text block in place of the editable id box.
            if (item.Essential)
            {
                this.textBoxId.Visibility = Visibility.Collapsed;
                this.textBlockEssential.Visibility = Visibility.Visible;
                // Essential items keep their stored id on save, because ReadFromControls
                // copies this text back.
                this.textBoxId.Text = item.Id;
            }
            else
            {
                this.textBoxId.Visibility = Visibility.Visible;
                this.textBlockEssential.Visibility = Visibility.Collapsed;
            this.textBoxId.Text = item.Id;
            }

        }

        void ReadFromControls()
        {
            item.Id = this.textBoxId.Text;
            item.Caption = this.textBoxCaption.Text;
            item.Summary = this.htmlEditorSummary.HTML;
        }

        // data plausible or needs verification to be accepted?
        bool Validate()
        {           

            // The checks run in order and stop at the first failure, focusing the field that
            // failed.
            if (this.textBoxCaption.Text == "")
            {
                MessageBox.Show((string)Resources["missingCaption"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                this.textBoxCaption.Focus();
                return false;
            }

            if (this.htmlEditorSummary.HTML == "")
            {
                MessageBox.Show((string)Resources["missingSummary"], Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                this.htmlEditorSummary.SetFocus();
                return false;
            }

            // Essential items may keep an empty id; all other items need one.
            if (!item.Essential && this.textBoxId.Text=="")
            {
                MessageBox.Show((string)Resources["missingId"], Title, MessageBoxButton.OK,MessageBoxImage.Exclamation);
                this.textBoxId.Focus();
                return false;
            }

            // The i != item test skips the edited item by reference, so resaving an item with its
            // own id passes. If another item already has id "x", typing "x" fails. Empty ids are
            // never compared.
            if ((this.textBoxId.Text != "") && (items.FirstOrDefault(i => ((i.Id == textBoxId.Text) && (i != item))) != null))
            {                
                MessageBox.Show(String.Format((string)Resources["duplicateId"], textBoxId.Text), Title, MessageBoxButton.OK,MessageBoxImage.Exclamation);
                this.textBoxId.Focus();
                return false;
            }

            return true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {            
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept())
            {
                // Setting DialogResult closes the window and makes ShowDialog return true; after a
                // failed check the window stays open.
                DialogResult = true;
            }            
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls(); // HTML Editor delay
        }

        // common command bindings
        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(NGPluginParagraphFactoryConsent.HelpFileHelper, this);
        }     


    }
}
