using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    /// <summary>
    /// A ListBox Item to set default style.
    /// </summary>
    public class ListBoxItemEx : ListBoxItem
    {
        private bool mouseDown;
        /// <summary>
        /// Pressing an already selected item without Shift or Ctrl skips the base selection
        /// handling, so a drag can start with the whole selection.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Item Mousedown if not selected, or shift or ctrl is active : prevent if item selected and clicked only
            if (!IsSelected || Keyboard.Modifiers == ModifierKeys.Shift || Keyboard.Modifiers == ModifierKeys.Control)
                base.OnMouseLeftButtonDown(e);
            mouseDown = true;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            // Mouse release - Do real Mousedown if mousedown event was register before (deselect items but current)
            if (mouseDown && Keyboard.Modifiers == ModifierKeys.None)
                base.OnMouseLeftButtonDown(e);
            mouseDown = false;
        }
        /// <summary>
        /// A null style is replaced by one based on the current ListBoxItem style, so items follow
        /// the application's default look.
        /// </summary>
        public ListBoxItemEx(Style style) : base()
        {
            if (style == null)
                Style = new Style(typeof(ListBoxItem), (Style)FindResource(typeof(ListBoxItem)));
            else
                Style = style;
        }
        public ListBoxItemEx() : this(null) {}
    }
}
