using System.Windows;
using System.Windows.Media;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Routed event arguments carrying a font family
    /// </summary>
    public class FontFamilyRoutedEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Font family
        /// </summary>
        public FontFamily FontFamily { get; private set; }

        /// <summary>
        /// Carries the chosen font family, which can be null if the clicked button's Tag was not a
        /// FontFamily.
        /// </summary>
        public FontFamilyRoutedEventArgs(RoutedEvent routedEvent, FontFamily fontFamily) : base(routedEvent)
        {
            FontFamily = fontFamily;
        }
    }
}
