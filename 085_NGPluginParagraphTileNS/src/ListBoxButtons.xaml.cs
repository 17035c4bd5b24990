/*
 * Edits the button list of one tile in place: every click handler changes the shared Items
 * collection directly, and the list box's selection decides where a new button goes and which
 * button is edited, removed or moved. Adding and editing both open WindowEditButton.Show with the
 * control's Session, and an added button is kept only when that dialog returns true.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTileNS
{
    /// <summary>
    /// The buttons of one tile: a list with add, edit, delete and move. The editors read and write
    /// the list through Items (Items.ToString / Items.ParseString); each button is edited in
    /// WindowEditButton.
    /// </summary>
    public partial class ListBoxButtons : UserControl
    {
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(ListBoxButtons), new UIPropertyMetadata(null));

        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// The buttons shown; the same collection for the control's lifetime, refilled by ParseString.
        /// </summary>
        public TileButtons Items { get; } = new TileButtons();

        public ListBoxButtons()
        {
            InitializeComponent();
        }

        private void buttonAdd_Click(object sender, RoutedEventArgs e)
        {
            TileButton button = new TileButton();
            if (WindowEditButton.Show(Session, button, this))
            {
                // SelectedIndex is -1 when nothing is selected, so the new button goes first;
                // otherwise it goes right after the selection, e.g. a selection at 2 inserts at 3.
                Items.Insert(listBox.SelectedIndex + 1, button);
                // Selecting the new button makes the next Add land right after it.
                listBox.SelectedItem = button;
            }
        }

        private void buttonEdit_Click(object sender, RoutedEventArgs e)
        {
            EditSelected();
        }

        private void listBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double click edits only when GetParent returns a ListBoxItem for the clicked
            // element; otherwise it does nothing.
            if (NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject) != null)
                EditSelected();
        }

        private void EditSelected()
        {
            // Nothing happens when no button is selected.
            if (listBox.SelectedItem is TileButton button)
                WindowEditButton.Show(Session, button, this);
        }

        private void buttonDelete_Click(object sender, RoutedEventArgs e)
        {
            if (listBox.SelectedItem is TileButton button)
                Items.Remove(button);
        }

        private void buttonUp_Click(object sender, RoutedEventArgs e)
        {
            int index = listBox.SelectedIndex;
            // Index 0 cannot move up and -1 means no selection, so both are skipped.
            if (index > 0)
                Items.Move(index, index - 1);
        }

        private void buttonDown_Click(object sender, RoutedEventArgs e)
        {
            int index = listBox.SelectedIndex;
            // The last button cannot move down, e.g. with three buttons only indexes 0 and 1 move.
            if (index >= 0 && index < Items.Count - 1)
                Items.Move(index, index + 1);
        }
    }
}
