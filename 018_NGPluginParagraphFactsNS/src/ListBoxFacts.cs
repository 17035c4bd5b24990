using ZalvaRo.UI;

namespace NGPluginParagraphFactsNS
{
  /// <summary>
  /// The list of facts inside ListBoxFactsEditable: a draggable list box, so the facts can be
  /// reordered by drag and drop (Drag event, DragIndex and Dragging come from ListBoxDraggable).
  /// </summary>
  public class ListBoxFacts : ListBoxDraggable
  {
  }
}
