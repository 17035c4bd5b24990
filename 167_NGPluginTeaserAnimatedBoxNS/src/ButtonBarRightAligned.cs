using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginTeaserAnimatedBoxNS
{
    /// <summary>
    /// Bar at the bottom of a dialog that lines up its Buttons side by side at the right edge.
    /// </summary>
    public class ButtonBarRightAligned : Border
    {
        private readonly StackPanel panel;
        private readonly ObservableCollection<Button> buttons = new ObservableCollection<Button>();

        public ButtonBarRightAligned()
        {
            Padding = new Thickness(10);
            panel = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            Child = panel;
            buttons.CollectionChanged += Buttons_CollectionChanged;
        }

        /// <summary>
        /// The buttons, in the order they are shown from left to right.
        /// </summary>
        public ObservableCollection<Button> Buttons
        {
            get { return buttons; }
        }

        private void Buttons_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            panel.Children.Clear();
            foreach (Button button in buttons)
            {
                button.MinWidth = 80;
                button.Margin = new Thickness(6, 0, 0, 0);
                panel.Children.Add(button);
            }
        }
    }
}
