/*
 * A list view item that holds back selection when a plain press lands on an already selected item,
 * and applies it on release. A multi-item selection therefore survives the start of a drag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    public class ListViewItemEx : ListViewItem
    {
        bool mouseDown = false;
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Shift or Control count only when held alone; with both held, neither test is true
            // and the press is held back.
            if (!IsSelected || Keyboard.Modifiers == ModifierKeys.Shift || Keyboard.Modifiers == ModifierKeys.Control)
            {
                base.OnMouseLeftButtonDown(e);
            }
            mouseDown = true;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            // Release runs the base press handling, so a plain click on an unselected item runs it
            // twice.
            if (mouseDown && Keyboard.Modifiers == ModifierKeys.None)
            {
                base.OnMouseLeftButtonDown(e);
            }
            mouseDown = false;
        }

        public ListViewItemEx()
            : base()
        {
            // Implicit styles match only their exact type, so the ListViewItem style is named here
            // as the base.
            Style = new Style(typeof(ListViewItem), (Style)FindResource(typeof(ListViewItem)));
        }
    }
}
