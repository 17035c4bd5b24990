/*
 * Builds a collage tile editor in code: a mode combo box docked above a TilePanel that holds four
 * buttons, each showing a CroppedPictureViewer bound to one TileItem. The arrays items, buttons
 * and viewers share indexes, and each button's Tag holds its index so that a click finds its
 * TileItem. A mode change, from the combo box or through TileMode, updates the panel, the combo
 * box and the crop ratio of every viewer together.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphCollageNS
{
    /// <summary>
    /// Editor view of one collage tile: a mode chooser above a TilePanel with four slots. Slots the
    /// current mode hides keep their content, so switching back restores it. A click on a slot
    /// opens WindowEditTileItem for it.
    /// </summary>
    public class TileDisplay : UserControl
    {
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(TileDisplay), new UIPropertyMetadata(null));
        public NGSession Session { get { return (NGSession)GetValue(SessionProperty); } set { SetValue(SessionProperty, value); } }

        /// <summary>
        /// Four slots are created, since the Four mode needs all of them; the other modes show only
        /// the first ones.
        /// </summary>
        private const int MaxItems = 4;
        private readonly TileItem[] items = new TileItem[MaxItems];
        private readonly Button[] buttons = new Button[MaxItems];
        private readonly CroppedPictureViewer[] viewers = new CroppedPictureViewer[MaxItems];
        private readonly TilePanel panel = new TilePanel();
        private readonly ComboBox comboBoxMode = new ComboBox();

        public TileDisplay()
        {
            Height = 160;
            Margin = new Thickness(2);

            comboBoxMode.ItemsSource = new[] { TilePanel.TileModes.One, TilePanel.TileModes.Vertical, TilePanel.TileModes.Horizontal, TilePanel.TileModes.Four };
            comboBoxMode.SelectedItem = TilePanel.TileModes.One;
            comboBoxMode.Margin = new Thickness(0, 0, 0, 2);
            // The null check skips changes that leave nothing selected. When TileMode writes
            // SelectedItem back, the value is already selected, so the handler does not run in a
            // loop.
            comboBoxMode.SelectionChanged += (s, e) => { if (comboBoxMode.SelectedItem != null) TileMode = (TilePanel.TileModes)comboBoxMode.SelectedItem; };

            for (int i = 0; i < MaxItems; i++)
            {
                items[i] = new TileItem();
                viewers[i] = new CroppedPictureViewer() { Stretch = Stretch.UniformToFill };
                // Session is bound to this control as Source, because the viewer's DataContext is
                // its slot's TileItem and not the control.
                viewers[i].SetBinding(CroppedPictureViewer.SessionProperty, new Binding("Session") { Source = this });
                // PictureUID is read from the DataContext, i.e. the TileItem set on the button.
                viewers[i].SetBinding(CroppedPictureViewer.PictureUIDProperty, new Binding("PictureUID"));
                // Tag keeps the slot index for buttonItem_Click.
                buttons[i] = new Button() { Content = viewers[i], Margin = new Thickness(1), DataContext = items[i], Tag = i };
                buttons[i].Click += buttonItem_Click;
                panel.Children.Add(buttons[i]);
            }

            DockPanel dock = new DockPanel();
            DockPanel.SetDock(comboBoxMode, Dock.Top);
            dock.Children.Add(comboBoxMode);
            dock.Children.Add(panel);
            Content = dock;
            // Sets the ratio for the starting One mode, since no mode change has run yet.
            UpdateCropRatio();
        }

        public TilePanel.TileModes TileMode
        {
            get { return panel.TileMode; }
            set
            {
                // The panel is set first because CropRatio reads TileMode from the panel, so
                // UpdateCropRatio sees the new mode.
                panel.TileMode = value;
                comboBoxMode.SelectedItem = value;
                UpdateCropRatio();
            }
        }

        /// <summary>
        /// Number of slots the current mode shows; only these are saved.
        /// </summary>
        public int ItemCount { get { return TilePanel.GetItemCount(TileMode); } }

        /// <summary>
        /// index must be 0 to 3; setting a slot also replaces the button's DataContext, so its
        /// viewer shows the new item's picture.
        /// </summary>
        public TileItem this[int index]
        {
            get { return items[index]; }
            set
            {
                items[index] = value;
                buttons[index].DataContext = value;
            }
        }

        /// <summary>
        /// Slots of a Vertical tile are tall halves, of a Horizontal tile wide halves, otherwise
        /// square.
        /// </summary>
        private NGPicture.CropSetting.CropRatios CropRatio
        {
            get
            {
                switch (TileMode)
                {
                    case TilePanel.TileModes.Vertical: return NGPicture.CropSetting.CropRatios.Ratio1by2;
                    case TilePanel.TileModes.Horizontal: return NGPicture.CropSetting.CropRatios.Ratio2by1;
                    default: return NGPicture.CropSetting.CropRatios.Ratio1by1;
                }
            }
        }

        private void UpdateCropRatio()
        {
            // Every viewer is updated, hidden ones too, so a slot that a later mode shows already
            // has the right ratio.
            foreach (CroppedPictureViewer viewer in viewers)
            {
                viewer.CropRatio = CropRatio;
            }
        }

        private void buttonItem_Click(object sender, RoutedEventArgs e)
        {
            int index = (int)((Button)sender).Tag;
            // The dialog gets the ratio of the current mode, e.g. Ratio1by2 while the tile is
            // Vertical.
            WindowEditTileItem.Show(items[index], CropRatio, Session, this);
        }
    }
}
