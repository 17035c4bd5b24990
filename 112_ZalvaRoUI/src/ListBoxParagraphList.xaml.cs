/*
 * A draggable paragraph list whose item containers use the "listBoxItemParagraph" style, with a
 * ShowPluginCaptions flag that defaults to false. A template selector picks a template for each
 * item: ContainerTemplate for NGParagraphContainerContainer items and ParagraphTemplate for every
 * other item.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaktionslogik für ListBoxParagraphList.xaml
    /// </summary>
    public partial class ListBoxParagraphs : ListBoxDraggable
    {
        public ListBoxParagraphs() : base() => InitializeComponent();
        protected override DependencyObject GetContainerForItemOverride() => new ListBoxItemEx((Style)FindResource("listBoxItemParagraph"));

        public static readonly DependencyProperty ShowPluginCaptionsProperty = DependencyProperty.Register("ShowPluginCaptions", typeof(bool), typeof(ListBoxParagraphs), new PropertyMetadata(false));

        public bool ShowPluginCaptions
        {
            get => (bool)GetValue(ShowPluginCaptionsProperty);
            set => SetValue(ShowPluginCaptionsProperty, value);
        }
    }

    public class ParagraphTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ParagraphTemplate { get; set; }
        public DataTemplate ContainerTemplate { get; set; }
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // "is" returns false for null, so a null item also gets ParagraphTemplate. Either
            // template can be null if it was never assigned.
            if (item is NGParagraphContainerContainer)
                return ContainerTemplate;
            return ParagraphTemplate;
        }
    }
}
