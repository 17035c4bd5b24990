/*
 * A 20 by 20 toggle button drawn as a gray-edged square whose fill depends on the hover flag and
 * the checked state. Each change of either flag calls UpdateBackground, which sets Background, and
 * the template's Border is bound to that Background.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;

namespace NGPluginParagraphCollageNS
{
    /// <summary>
    /// One cell of the SizeSelector. Its checked state is set by the selector only, so a click
    /// does not toggle it; IsHover marks the cells inside the rectangle under the mouse.
    /// </summary>
    public class ToggleButtonCell : ToggleButton
    {
        /// <summary>
        /// The change callback repaints the cell as soon as the selector sets or clears the hover
        /// flag.
        /// </summary>
        public static readonly DependencyProperty IsHoverProperty = DependencyProperty.Register("IsHover", typeof(bool), typeof(ToggleButtonCell),
            new UIPropertyMetadata(false, (s, e) => ((ToggleButtonCell)s).UpdateBackground()));
        public bool IsHover { get { return (bool)GetValue(IsHoverProperty); } set { SetValue(IsHoverProperty, value); } }

        public ToggleButtonCell()
        {
            Width = 20;
            Height = 20;
            Margin = new Thickness(1);
            FrameworkElementFactory border = new FrameworkElementFactory(typeof(Border));
            border.SetBinding(Border.BackgroundProperty, new Binding("Background") { RelativeSource = RelativeSource.TemplatedParent });
            border.SetValue(Border.BorderBrushProperty, Brushes.Gray);
            border.SetValue(Border.BorderThicknessProperty, new Thickness(1));
            // The template holds only the bound Border, so the fill set by UpdateBackground is
            // shown as it is, with no pressed or mouse-over effects of the default look.
            Template = new ControlTemplate(typeof(ToggleButtonCell)) { VisualTree = border };
            UpdateBackground();
        }

        /// <summary>
        /// Left empty so a click leaves IsChecked unchanged; only code that sets IsChecked changes
        /// it.
        /// </summary>
        protected override void OnToggle()
        {
        }

        protected override void OnChecked(RoutedEventArgs e)
        {
            base.OnChecked(e);
            UpdateBackground();
        }

        protected override void OnUnchecked(RoutedEventArgs e)
        {
            base.OnUnchecked(e);
            UpdateBackground();
        }

        private void UpdateBackground()
        {
            // Hover wins over checked, so a checked cell under the mouse rectangle shows
            // LightSkyBlue, not SteelBlue.
            if (IsHover)
                Background = Brushes.LightSkyBlue;
            else if (IsChecked == true)
                Background = Brushes.SteelBlue;
            else
                Background = Brushes.White;
        }
    }
}
