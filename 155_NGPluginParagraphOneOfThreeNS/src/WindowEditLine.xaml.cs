using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalvaRo;
using ZalvaRo.UI;


namespace NGPluginParagraphOneOfThreeNS
{
    /// <summary>
    /// Ein Fenster, um einen <see cref="OneOfThreeItemLine"/> zu bearbeiten.
    /// </summary>
    public partial class WindowEditLine : Window
    {
        //
        // Private Members
        //
        private OneOfThreeItemLine item;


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
        /// Erzeugt ein neues Fenster, um einen <see cref="OneOfThreeItemLine"/> zu editieren.
        /// </summary>
        /// <param name="item">Der zu bearbeitende <see cref="OneOfThreeItemLine"/>.</param>
        /// <param name="session">Die zu verwendende NGSession.</param>
        public WindowEditLine(OneOfThreeItemLine item, NGSession session)
        {
            // The dialog keeps a reference to the caller's item rather than a copy, so an accepted
            // edit changes the caller's object directly.
            this.item = item;
            this.Session = session;

            // The controls are filled in Window_Loaded, not here, so the WriteToControls call
            // stays after InitializeComponent has created them.
            this.InitializeComponent();
        }









        //
        // Static 
        //


        /// <summary>
        /// Zeigt ein EditWindow an, um eine Linie zu editieren.
        /// </summary>
        /// <param name="session">Die zu verwendende NGSession.</param>
        /// <param name="item">Die zu editierende Linie.</param>
        /// <returns>null, falls auf Abbrechen geklickt wird.</returns>
        public static OneOfThreeItemLine Show(NGSession session, OneOfThreeItemLine item)
        {
            // The dialog writes into the passed item and returns that same instance on OK. A
            // cancelled dialog leaves it unchanged, because ReadFromControls runs only after OK.
            WindowEditLine window = new WindowEditLine(item, session);
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            // ShowDialog returns false when Cancel (IsCancel, so also Escape) or the close box
            // ends the dialog. Anything other than true counts as cancel.
            if (window.ShowDialog() != true)
            {
                return null;
            }

            return window.item;
        }


        /// <summary>
        /// Zeigt ein EditWindow an, um eine Linie zu editieren.
        /// Das Fenster wird relativ zum Owner Window positioniert.
        /// </summary>
        /// <param name="session">Die zu verwendende NGSession.</param>
        /// <param name="item">Die zu editierende Linie.</param>
        /// <param name="owner">Das aufrufende Window, relatif zue dem das Fenster positioniert wird.</param>
        /// <returns>null, falls auf Abbrechen geklickt wird.</returns>
        public static OneOfThreeItemLine Show(NGSession session, OneOfThreeItemLine item, Window owner)
        {
            WindowEditLine window = new WindowEditLine(item, session);
            window.Owner = owner;
            // CenterOwner needs Owner to be set first. A null owner makes WPF centre the window on
            // the screen instead.
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            if (window.ShowDialog() != true)
            {
                return null;
            }
            return window.item;
        }


        /// <summary>
        /// Zeigt ein EditWindow an, um eine Linie zu editieren.
        /// Das Fenster wird relativ zum Owner Control positioniert.
        /// Es muss eine Elternelement vom Typ Window existiert.
        /// </summary>
        /// <param name="session">Die zu verwendende NGSession.</param>
        /// <param name="item">Die zu editierende Linie.</param>
        /// <param name="owner">Das aufrufende Control, relatif zue dem das Fenster positioniert wird.</param>
        /// <returns>null, falls auf Abbrechen geklickt wird.</returns>
        public static OneOfThreeItemLine Show(NGSession session, OneOfThreeItemLine item, System.Windows.Controls.Control owner)
        {
            // The owner must sit inside a Window. The window that NGUI.GetParentWindow returns is
            // passed on as Owner.
            return Show(session, item, NGUI.GetParentWindow(owner));
        }








        //
        // Private Methods
        //

        private bool Accept()
        {
            // Validation comes before ReadFromControls, so a rejected input never reaches the
            // item.
            if (Validate())
            {
                ReadFromControls();
                return true;
            }

            return false;
        }



        private void WriteToControls()
        {
            // The slider is limited to 1..100, so a stored width outside that range is shown
            // clamped, and the clamped value is written back on OK.
            sliderWidth.Value = item.Width;
            checkBoxPanorama.IsChecked = item.Panorama;

        }


        private void ReadFromControls()
        {

            // IsSnapToTickEnabled with TickFrequency 1 keeps the value whole, so the int cast
            // drops nothing.
            item.Width = (int)sliderWidth.Value;
            // The check box is not three-state, so IsChecked is never null here.
            item.Panorama = (bool)checkBoxPanorama.IsChecked;

        }


        private bool Validate()
        {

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
                // Setting DialogResult closes the modal window and makes ShowDialog return true.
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
            // Panorama forces the width to 100 % and locks the slider. Clearing it unlocks the
            // slider but keeps 100.
            if ((bool)checkBoxPanorama.IsChecked)
            {
                sliderWidth.IsEnabled = false;
                // Click is raised only by user interaction, so setting IsChecked in
                // WriteToControls does not run this handler.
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
