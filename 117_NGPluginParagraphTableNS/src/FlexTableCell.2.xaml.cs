/*
 * Lets a table cell accept dragged picture links and refresh the typography of its text views when
 * header status may have changed.
 */
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphTableNS
{
	/// <summary>
	/// Interaction logic for FlexTableCell.xaml
	/// </summary>
	public partial class FlexTableCell : UserControl
	{
		public FlexTableCell()
		{
			InitializeComponent();
			CellType = CellTypes.Empty;
		}
		/// <summary>
		/// Marked handled with no effect by default, so other elements never see this drag; the
		/// link effect is allowed only for DragDataLink data whose linked object class is
		/// NGPicture.
		/// </summary>
		private void UserControl_DragOver(object sender, DragEventArgs e)
		{
			e.Handled = true;
			e.Effects = DragDropEffects.None;
			ZalvaRo.UI.DragDataLink ddl = e.Data.GetData(typeof(ZalvaRo.UI.DragDataLink)) as ZalvaRo.UI.DragDataLink;
			if(ddl != null && ddl.LinkedObject.ObjectClass == "NGPicture")
				e.Effects = DragDropEffects.Link;
		}

		private void UserControl_Drop(object sender, DragEventArgs e)
		{
			ZalvaRo.UI.DragDataLink ddl = e.Data.GetData(typeof(ZalvaRo.UI.DragDataLink)) as ZalvaRo.UI.DragDataLink;
			if(ddl != null && ddl.LinkedObject.ObjectClass == "NGPicture")
			{
				CellType = CellTypes.Picture;
				ValuePictureUID = new NGPictureCell(ddl.LinkedObject.ObjectUID);
				UpdateCell();
			}
		}
		/// <summary>
		/// Only touches views that already exist, so it never forces lazy creation; views created
		/// later read IsHeader themselves.
		/// </summary>
		internal void UpdateTypography()
		{
			if(htmlViewerText != null)
				htmlViewerText.TypographyContext = IsHeader ? ZalvaRo.UI.HTMLEditor.TypographyContexts.TableHeader : ZalvaRo.UI.HTMLEditor.TypographyContexts.TableCell;
			if(stackPanelList != null)
				stackPanelList.TypographyContext = IsHeader ? ZalvaRo.UI.HTMLEditor.TypographyContexts.TableHeader : ZalvaRo.UI.HTMLEditor.TypographyContexts.TableCell;
		}
	}
}
