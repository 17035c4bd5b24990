/*
 * A draggable list box with a bindable Orientation that defaults to Vertical. Its items are
 * wrapped in ListBoxItemEx containers styled with the "listBoxItemParagraph" resource.
 */
using System.Windows;
using System.Windows.Controls;
namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaktionslogik für ListBoxParagraphContainerContainer.xaml
    /// </summary>
    public partial class ListBoxParagraphContainerContainer : ListBoxDraggable
    {
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(ListBoxParagraphContainerContainer), new UIPropertyMetadata(Orientation.Vertical));

        [System.ComponentModel.Category("Common Properties")]
        public Orientation Orientation
        {
            get => (Orientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }

        public ListBoxParagraphContainerContainer() : base() => InitializeComponent();

        /// <summary>
        /// The style is looked up each time a container is created. FindResource throws if the key
        /// cannot be resolved.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride() => new ListBoxItemEx((Style)FindResource("listBoxItemParagraph"));
    }
}
