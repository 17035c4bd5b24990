/*
 * Drop-down button that lists font families and reports the chosen one as a bubbling routed event.
 * The constructor fills the item list from HTMLSerializer.FontFamilies after InitializeComponent,
 * because the named elements exist only after that call. Each item's click runs
 * ButtonFontFamily_Click, which closes the drop-down and then raises FontFamilyClicked with the
 * font family held in the clicked button's Tag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ZalvaRo.UI
{
    public partial class DropDownButtonFontFamily : UserControl
    {
        public DropDownButtonFontFamily()
        {
            InitializeComponent();

            itemsFont.ItemsSource = HTMLSerializer.FontFamilies;
        }

        #region Caption

        // CAPTIOn
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register
               (nameof(Caption),
                typeof(string),
                typeof(DropDownButtonFontFamily), new PropertyMetadata(""));
        /// <summary>
        /// Caption
        /// </summary>
        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }
        #endregion

        #region Event ExecuteFontFamilyClicked

        /// <summary>
        /// Handler for a clicked font family
        /// </summary>
        public delegate void FontFamilyClickedRoutedEventHandler(object sender, FontFamilyRoutedEventArgs e);

        /// <summary>
        /// Routed event raised when a font family is clicked
        /// </summary>
        public static readonly RoutedEvent FontFamilyClickedRoutedEvent = EventManager.RegisterRoutedEvent
                (nameof(FontFamilyClicked), RoutingStrategy.Bubble, typeof(FontFamilyClickedRoutedEventHandler), typeof(DropDownButtonFontFamily));

        /// <inheritdoc cref="FontFamilyClickedRoutedEvent"/>
        public event FontFamilyClickedRoutedEventHandler FontFamilyClicked
        {
            // Handlers are stored through the routed event system, so ancestors can also catch the
            // bubbling event with AddHandler.
            add { AddHandler(FontFamilyClickedRoutedEvent, value); }
            remove { RemoveHandler(FontFamilyClickedRoutedEvent, value); }
        }

        private void ButtonFontFamily_Click(object sender, RoutedEventArgs e)
        {
            // Closing the drop-down first means it is already shut when FontFamilyClicked handlers
            // run.
            button.IsOpen = false;

            // If the sender's Tag is not a FontFamily, ff is null and the event is still raised,
            // carrying a null FontFamily.
            FontFamily ff = (sender as Button).Tag as FontFamily;

            RaiseEvent(new FontFamilyRoutedEventArgs(FontFamilyClickedRoutedEvent, ff));
        }

        #endregion Event ExecuteFontFamilyClicked
    }
}
