/*
 * Holds an NGParagraphStream, an ObservableCollection<object> named Root and a list of
 * NGPluginParagraph items. Unlike the other paragraph holders it carries no index, and its
 * constructor takes root before draggedItems.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace ZalvaRo.UI
{
    public class DragDataParagraphFromRoot
    {
        public NGParagraphStream ParagraphStream;
        public List<NGPluginParagraph> DraggedItems;
        public ObservableCollection<object> Root;

        public DragDataParagraphFromRoot(NGParagraphStream paragraphStream, ObservableCollection<object> root, List<NGPluginParagraph> draggedItems)
        {
            this.ParagraphStream = paragraphStream;
            this.DraggedItems = draggedItems;
            this.Root = root;
        }
    }
}
