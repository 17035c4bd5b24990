/*
 * A draggable list box that changes how its items are presented through the ViewMode dependency
 * property. Each mode picks an item template from resources. The grid and picture modes also pick
 * an items panel and disable horizontal scrolling, so items are laid out within the visible width.
 * ColCount is a plain integer dependency property with a default of 4.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaktionslogik für ListBoxBouquet.xaml
    /// </summary>
    public partial class ListBoxBouquet : ListBoxDraggable
    {
        public static readonly DependencyProperty ColCountProperty = DependencyProperty.Register("ColCount", typeof(int), typeof(ListBoxBouquet), new UIPropertyMetadata(4));

        [System.ComponentModel.Category("Common Properties")]
        public int ColCount
        {
            get => (int)GetValue(ColCountProperty);
            set => SetValue(ColCountProperty, value);
        }


        public enum ViewModes
        {
            Details = 1,
            UniformGrid = 2,
            Pictures = 3,
        }

        /// <summary>
        /// The default is Details, and the callback runs only on a change, so the constructor
        /// applies the details template itself. Switching back to Details later runs the callback
        /// and restores the panel defaults.
        /// </summary>
        public static readonly DependencyProperty ViewModeProperty = DependencyProperty.Register("ViewMode", typeof(ViewModes), typeof(ListBoxBouquet), new UIPropertyMetadata(ViewModes.Details, (s, e) => ((ListBoxBouquet)s).SetViewMode((ViewModes)e.NewValue)));

        [System.ComponentModel.Category("Common Properties")]
        public ViewModes ViewMode
        {
            get => (ViewModes)GetValue(ViewModeProperty);
            set => SetValue(ViewModeProperty, value);
        }

        private void SetViewMode(ViewModes newMode)
        {
            switch (newMode)
            {
                // A value outside the enum leaves the template, the panel and the scrolling
                // unchanged.
                default: break;
                case ViewModes.Details:
                    // This mode clears the panel and scrollbar values set by the other two modes
                    // instead of assigning new ones.
                    ItemTemplate = (DataTemplate)FindResource("templateDetails"); ;
                    // Clearing falls back to the ListBox default panel.
                    ClearValue(ItemsPanelProperty);
                    ClearValue(ScrollViewer.HorizontalScrollBarVisibilityProperty);
                    break;
                case ViewModes.UniformGrid:
                    ItemTemplate = (DataTemplate)FindResource("templatePicture"); ;
                    ItemsPanel = (ItemsPanelTemplate)FindResource("templateUniformGrid");
                    // With the horizontal scrollbar disabled, the panel is limited to the visible
                    // width. A wrap panel then starts new lines instead of growing sideways.
                    ScrollViewer.SetHorizontalScrollBarVisibility(this, ScrollBarVisibility.Disabled);
                    break;
                case ViewModes.Pictures:
                    ItemTemplate = (DataTemplate)FindResource("templatePictureSimple"); ;
                    ItemsPanel = (ItemsPanelTemplate)FindResource("templateWrapPanel");
                    ScrollViewer.SetHorizontalScrollBarVisibility(this, ScrollBarVisibility.Disabled);
                    break;
            }
        }

        public ListBoxBouquet()
        {
            InitializeComponent();
            // This is needed because the ViewMode default does not trigger the change callback;
            // without it the list would start without the details template.
            this.ItemTemplate = (DataTemplate)FindResource("templateDetails");
        }
    }
}
