/*
 * A picture list with four view modes, each mapped to an item template from resources, and a
 * ShowCaptions flag that defaults to true. The ViewMode default is MediumPictures, and the change
 * callback does not run for defaults, so the constructor sets the medium template itself. A left
 * press on an image finds the picture behind its list box item and passes its
 * LoadExceptionPictures to NGUI.HandleException.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalvaRo;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaktionslogik für ListBoxPicture.xaml
    /// </summary>
    public partial class ListBoxPicture : ListBoxDraggable
    {
        public static readonly DependencyProperty ShowCaptionsProperty = DependencyProperty.Register("ShowCaptions", typeof(bool), typeof(ListBoxPicture), new UIPropertyMetadata(true));
        /// <summary>
        /// Only the item template changes; the panel and scrolling are not touched. A value outside
        /// the enum reaches the default branch and keeps the current template.
        /// </summary>
        public static readonly DependencyProperty ViewModeProperty = DependencyProperty.Register("ViewMode", typeof(ViewModes), typeof(ListBoxPicture), new UIPropertyMetadata(ViewModes.MediumPictures, (s, e) => {
            var c = (ListBoxPicture)s;
            switch ((ViewModes)e.NewValue)
            {
                default: break;
                case ViewModes.SmallPictures: c.ItemTemplate = (DataTemplate)c.FindResource("templateSmallPicture"); break;
                case ViewModes.BigPictures: c.ItemTemplate = (DataTemplate)c.FindResource("templateBigPicture"); break;
                case ViewModes.MediumPictures: c.ItemTemplate = (DataTemplate)c.FindResource("templateMediumPicture"); break;
                case ViewModes.Details: c.ItemTemplate = (DataTemplate)c.FindResource("templateDetails"); break;
            }
        }));

        public bool ShowCaptions
        {
            get => (bool)GetValue(ShowCaptionsProperty);
            set => SetValue(ShowCaptionsProperty, value);
        }

        public enum ViewModes
        {
            SmallPictures = 1,
            MediumPictures = 2,
            BigPictures = 3,
            Details = 4,
        }

        public ViewModes ViewMode
        {
            get => (ViewModes)GetValue(ViewModeProperty);
            set => SetValue(ViewModeProperty, value);
        }

        public ListBoxPicture() : base()
        {
            InitializeComponent();
            ItemTemplate = (DataTemplate)FindResource("templateMediumPicture");
        }

        protected override DependencyObject GetContainerForItemOverride() => new ListBoxItemEx();

        private void Image_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The nearest ListBoxItem above the sender is found, and ItemContainerGenerator maps
            // it back to its bound item. If that item is not an NGPicture, nothing happens.
            var lbItem = NGUI.GetParent<ListBoxItem>((DependencyObject)sender);
            if (lbItem != null)
            {
                NGPicture pDataContext = ItemContainerGenerator.ItemFromContainer(lbItem) as NGPicture;
                if (pDataContext != null)
                    NGUI.HandleException(pDataContext.LoadExceptionPictures);
            }
        }
    }
}
