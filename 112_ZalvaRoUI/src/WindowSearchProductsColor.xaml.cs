/*
 * Shows a colour swatch for a product's web colour string and opens a colour picker when the
 * swatch is double-clicked. SelectedColor holds the string and defaults to "ffffff". The static
 * callback forwards each change to the instance method, which converts the string to a Color and
 * paints borderBackground. A picked colour is turned back into the web string form and stored in
 * SelectedColor, which repaints the swatch through the same callback.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for WindowSearchProductsColor.xaml
    /// </summary>
    public partial class WindowSearchProductsColor : UserControl
    {
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register("SelectedColor", typeof(string), typeof(WindowSearchProductsColor), new PropertyMetadata("ffffff", new PropertyChangedCallback(UpdateSelectedColor)));

        public string SelectedColor
        {
            get => (string)GetValue(SelectedColorProperty);
            set => SetValue(SelectedColorProperty, value);
        }

        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(WindowSearchProductsColor), new PropertyMetadata(null));

        public NGSession Session
        {
            get => (NGSession)GetValue(SessionProperty);
            set => SetValue(SessionProperty, value);
        }

        private static void UpdateSelectedColor(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            WindowSearchProductsColor windowSearchProductsColor = (WindowSearchProductsColor)dependencyObject;
            windowSearchProductsColor.UpdateSelectedColor();
        }

        private void UpdateSelectedColor()
        {
            borderBackground.Background = new SolidColorBrush(NGColor.ConvertWebColorToRGB(SelectedColor, Colors.White));
        }

        public WindowSearchProductsColor()
        {
            InitializeComponent();
            // The default value raises no change callback, so the swatch is painted here once.
            // This must come after InitializeComponent, which creates borderBackground.
            UpdateSelectedColor();
        }

        /// <summary> 
        /// Reaktion auf Maus in border. 
        /// </summary> 
        /// <param name="sender">benötigt von C#</param> 
        /// <param name="e">benötigt von C#</param> 
        private void BorderBackground_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                Color color = WindowEditColor.Show(Session, NGColor.ConvertWebColorToRGB(SelectedColor, Colors.White));
                // A result equal to Colors.Transparent counts as no choice and leaves
                // SelectedColor unchanged, so exactly that colour can never be stored through the
                // picker.
                if (color != Colors.Transparent)
                {
                    SelectedColor = NGColor.ConvertRGBToWebColor(color);
                }
            }
        }
    }
}
