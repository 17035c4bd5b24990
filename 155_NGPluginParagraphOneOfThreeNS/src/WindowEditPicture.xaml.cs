using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalvaRo;
using ZalvaRo.UI;


namespace NGPluginParagraphOneOfThreeNS
{
    /// <summary>
    /// Ein Fenster, um einen <see cref="OneOfThreeItemPicture"/> zu bearbeiten.
    /// </summary>
    public partial class WindowEditPicture : Window
    {
        //
        // Private Members
        //
        private OneOfThreeItemPicture item;


        //
        // Properties
        //

        /// <summary>
        /// Die NGSession, die zum Bearbeiten verwendet wird.
        /// </summary>
        public NGSession Session { get; set; }



        //
        // Konstruktor
        //

        /// <summary>
        /// Erzeugt ein neues Fenster, um einen <see cref="OneOfThreeItemPicture"/> zu editieren.
        /// </summary>
        /// <param name="item">Der zu bearbeitende <see cref="OneOfThreeItemPicture"/>.</param>
        /// <param name="session">Die zu verwendende NGSession.</param>
        public WindowEditPicture(OneOfThreeItemPicture item, NGSession session)
        {
            // The caller's instance is kept and changed on OK. It is not a copy.
            this.item = item;
            this.Session = session;

            this.InitializeComponent();
        }









        //
        // Static 
        //


        /// <summary>
        /// Zeigt ein EditWindow an, um ein Bild zu editieren.
        /// </summary>
        /// <param name="session">Die zu verwendende NGSession.</param>
        /// <param name="item">Das zu editierende Bild.</param>
        /// <returns>null, falls auf Abbrechen geklickt wird.</returns>
        public static OneOfThreeItemPicture Show(NGSession session, OneOfThreeItemPicture item)
        {
            WindowEditPicture window = new WindowEditPicture(item, session);
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            // A null return means the user cancelled. The passed item is then unchanged, because
            // ReadFromControls only runs on OK.
            if (window.ShowDialog() != true)
            {
                return null;
            }

            return window.item;
        }


        /// <summary>
        /// Zeigt ein EditWindow an, um ein Bild zu editieren.
        /// Das Fenster wird relativ zum Owner Window positioniert.
        /// </summary>
        /// <param name="session">Die zu verwendende NGSession.</param>
        /// <param name="item">Das zu editierende Bild.</param>
        /// <param name="owner">Das aufrufende Window, relatif zue dem das Fenster positioniert wird.</param>
        /// <returns>null, falls auf Abbrechen geklickt wird.</returns>
        public static OneOfThreeItemPicture Show(NGSession session, OneOfThreeItemPicture item, Window owner)
        {
            WindowEditPicture window = new WindowEditPicture(item, session);
            window.Owner = owner;
            // CenterOwner falls back to the screen when owner is null.
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            if (window.ShowDialog() != true)
            {
                return null;
            }
            return window.item;
        }


        /// <summary>
        /// Zeigt ein EditWindow an, um ein Bild zu editieren.
        /// Das Fenster wird relativ zum Owner Control positioniert.
        /// Es muss eine Elternelement vom Typ Window existiert.
        /// </summary>
        /// <param name="session">Die zu verwendende NGSession.</param>
        /// <param name="item">Das zu editierende Bild.</param>
        /// <param name="owner">Das aufrufende Control, relatif zue dem das Fenster positioniert wird.</param>
        /// <returns>null, falls auf Abbrechen geklickt wird.</returns>
        public static OneOfThreeItemPicture Show(NGSession session, OneOfThreeItemPicture item, System.Windows.Controls.Control owner)
        {
            // The owner control must have an enclosing Window. It becomes the Owner for
            // CenterOwner placement.
            return Show(session, item, NGUI.GetParentWindow(owner));
        }








        //
        // Private Methods
        //

        private bool Accept()
        {
            // A missing picture stops the dialog before any field of the item is overwritten.
            if (Validate())
            {
                ReadFromControls();
                return true;
            }

            return false;
        }



        private void WriteToControls()
        {
            pictureSelector.PictureUID = item.UID;
            // The slider is limited to 1..100 and the radius slider to 0..50. Stored values
            // outside these ranges are clamped on display and saved clamped on OK.
            sliderWidth.Value = item.Width;
            sliderBorderRadius.Value = item.BorderRadius;
            checkBoxPanorama.IsChecked = item.Panorama;
            // The stored link string is wrapped in an NGLink for the selector. ReadFromControls
            // turns it back into a string with ToString.
            linkSelector.SelectedLink = new NGLink(item.Link);
    
        }


        private void ReadFromControls()
        {
            item.UID = pictureSelector.PictureUID;
            // Snapping to ticks of 1 keeps both slider values whole, so the int casts lose
            // nothing.
            item.Width = (int)sliderWidth.Value;
            item.BorderRadius = (int)sliderBorderRadius.Value;
            item.Panorama = (bool)checkBoxPanorama.IsChecked;
            item.Link = linkSelector.SelectedLink.ToString();
        }


        private bool Validate()
        {
            // The check treats only an empty UID as "no picture". Unlike the headline dialog, it
            // moves no focus.
            if (pictureSelector.PictureUID == "")
            {
                MessageBox.Show((string)this.Resources["noPicture"], this.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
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
                // DialogResult = true closes the window. On a validation failure the dialog stays
                // open.
                DialogResult = true;
            }
        }




        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }

        private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            NGUI.ShowHelpForWindow(NGPluginParagraphFactoryOneOfThree.HelpFileHelper, this);
        }

        private void checkBoxPanorama_Click(object sender, RoutedEventArgs e)
        {
            // Panorama pins the width at 100 % and disables the slider. Unchecking re-enables it
            // at 100.
            if ((bool)checkBoxPanorama.IsChecked)
            {
                sliderWidth.IsEnabled = false;
                // This handler runs only on user clicks, not when WriteToControls sets IsChecked.
                sliderWidth.Value = 100;
            }
            else
            {
                sliderWidth.IsEnabled = true;
            }
        }


        #endregion Controls events
    }
}
