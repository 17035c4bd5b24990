/*
 * List box that only runs its markup initialization on top of ListBoxDraggable.
 */
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTableNS
{
	public partial class ListBoxList : ListBoxDraggable
	{
		public ListBoxList ()
		{
			InitializeComponent();
		}

	}
}
