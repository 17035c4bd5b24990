using System.Windows;
using System.Windows.Input;
using ZalvaRo;
using ZalvaRo.UI;


namespace NGPluginParagraphOneOfThreeNS
{
    /// <summary>
    /// Ein Fenster, um einen <see cref="OneOfThreeItemHeadline"/> zu bearbeiten.
    /// </summary>
    public partial class WindowEditHeadline : Window
    {
        //
        // Private Members
        //
        private OneOfThreeItemHeadline item;



        //
        // Konstruktor
        //

        /// <summary>
        /// Erzeugt ein neues Fenster, um einen <see cref="OneOfThreeItemHeadline"/> zu editieren.
        /// </summary>
        /// <param name="session">Die zu verwendende NGSession.</param>
        /// <param name="item">Der zu bearbeitende <see cref="OneOfThreeItemHeadline"/>.</param>
        public WindowEditHeadline(NGSession session, OneOfThreeItemHeadline item)
        {
            // Edits go straight into this instance when the dialog is accepted. The session
            // parameter is not stored.
            this.item = item;

            this.InitializeComponent();
        }









        //
        // Static 
        //


        /// <summary>
        /// Zeigt ein EditWindow an, um eine Überschrift zu editieren.
        /// </summary>
        /// <param name="session">Die zu verwendende NGSession.</param>
        /// <param name="formItem">Die zu editierende Überschrift.</param>
        /// <returns>null, falls auf Abbrechen geklickt wird.</returns>
        public static OneOfThreeItemHeadline Show(NGSession session, OneOfThreeItemHeadline formItem)
        {
            WindowEditHeadline window = new WindowEditHeadline(session, formItem);
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            // OK returns the same instance the caller passed in. Cancel or closing returns null,
            // and the item is unchanged.
            if (window.ShowDialog() != true)
            {
                return null;
            }

            return window.item;
        }


        /// <summary>
        /// Zeigt ein EditWindow an, um eine Überschrift zu editieren.
        /// Das Fenster wird relativ zum Owner Window positioniert.
        /// </summary>
        /// <param name="session">Die zu verwendende NGSession.</param>
        /// <param name="formItem">Die zu editierende Überschrift.</param>
        /// <param name="owner">Das aufrufende Window, relatif zue dem das Fenster positioniert wird.</param>
        /// <returns>null, falls auf Abbrechen geklickt wird.</returns>
        public static OneOfThreeItemHeadline Show(NGSession session, OneOfThreeItemHeadline formItem, Window owner)
        {
            WindowEditHeadline window = new WindowEditHeadline(session, formItem);
            window.Owner = owner;
            // Owner must be assigned before CenterOwner can centre on it.
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            if (window.ShowDialog() != true)
            {
                return null;
            }
            return window.item;
        }


        /// <summary>
        /// Zeigt ein EditWindow an, um eine Überschrift zu editieren.
        /// Das Fenster wird relativ zum Owner Control positioniert.
        /// Es muss ein Elternelement vom Typ Window existiert.
        /// </summary>
        /// <param name="session">Die zu verwendende NGSession.</param>
        /// <param name="formItem">Die zu editierende Überschrift.</param>
        /// <param name="owner">Das aufrufende Control, relatif zue dem das Fenster positioniert wird.</param>
        /// <returns>null, falls auf Abbrechen geklickt wird.</returns>
        public static OneOfThreeItemHeadline Show(NGSession session, OneOfThreeItemHeadline formItem, System.Windows.Controls.Control owner)
        {
            // The control's parent window becomes the Owner, so the control has to be placed in a
            // Window.
            return Show(session, formItem, NGUI.GetParentWindow(owner));
        }








        //
        // Private Methods
        //

        private bool Accept()
        {
            // ReadFromControls runs only when the text is valid, so a rejected input leaves the
            // item untouched.
            if (Validate())
            {
                ReadFromControls();
                return true;
            }

            return false;
        }



        private void WriteToControls()
        {
            textBoxText.Text = item.Text;

            // Only "left", "right", "center" and "justify" are recognised. Any other value,
            // including null, keeps the XAML default (Links). Accepting the dialog then stores
            // "left".
            switch (item.Alignment)
            {
                case "left": buttonLeft.IsChecked = true;
                    break;
                case "right": buttonRight.IsChecked = true;
                    break;
                case "center": buttonCenter.IsChecked = true;
                    break;
                case "justify": buttonJustify.IsChecked = true;
                    break;
                default: break;
            }

            // Focus is set here because this runs from Loaded, when the text box can take keyboard
            // focus.
            textBoxText.Focus();
        }


        private void ReadFromControls()
        {
            item.Text = textBoxText.Text;

            // The radio buttons share one group, so only one check is true. The checks do not
            // depend on each other, and the last one that matches wins.
            if ((bool)buttonLeft.IsChecked)
            {
                item.Alignment = "left";
            }
            if ((bool)buttonRight.IsChecked)
            {
                item.Alignment = "right";
            }
            if ((bool)buttonCenter.IsChecked)
            {
                item.Alignment = "center";
            }
            if ((bool)buttonJustify.IsChecked)
            {
                item.Alignment = "justify";
            }

        }


        private bool Validate()
        {

            // Wenn kein Text eingegeben wurde
            if (textBoxText.Text == "")
            {
                // The message text comes from the window resource "noText". Focus goes back to the
                // text box so the user can type at once.
                MessageBox.Show((string)this.Resources["noText"], this.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                textBoxText.Focus();
                return false;
            }

            
            return true;
        }






        //
        // Events
        //

        #region Controls events

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            if (Accept())
            {
                // Setting DialogResult closes the dialog. A failed validation leaves it open for
                // correction.
                DialogResult = true;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The item is loaded only once the window is shown, because WriteToControls also sets
            // focus.
            WriteToControls();
        }



        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(NGPluginParagraphFactoryOneOfThree.HelpFileHelper, this);
        }

        #endregion Controls events
    }
}
