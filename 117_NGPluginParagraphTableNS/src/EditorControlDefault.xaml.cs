/*
 * Moves a table paragraph's data between the stored NGPluginParagraphTable and the flexTable grid
 * in the editor. ReadFromControls rebuilds the paragraph's cell dictionary and per-column lists
 * from the grid. It keys each non-empty cell as "column:row" and stores widths as -3..3 offsets.
 * WriteToControls does the reverse on the dispatcher at ContextIdle: it rebuilds the grid with
 * InitTable, then fills widths, flags and cells by the same keys. Both methods cast the paragraph
 * to NGPluginParagraphTable with "as".
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalvaRo;
using ZalvaRo.UI;
using System.Windows.Threading;

namespace NGPluginParagraphTableNS

{
	/// <summary>
	/// Interaction logic for EditorControlDefault.xaml
	/// </summary>
	public partial class EditorControlDefault : NGPluginParagraphEditorControl
	{
		public EditorControlDefault(NGSession session)
		{
			InitializeComponent();
			// The factory passes its own Session here when it creates the editor.
			this.Session = session;
		}

		public override void ReadFromControls(NGPluginParagraph paragraph)
		{
            
            
			base.ReadFromControls(paragraph);

            NGPluginParagraphTable paragraphTable = paragraph as NGPluginParagraphTable;

			paragraphTable.Columns = flexTable.ColumnCount;
			paragraphTable.Rows = flexTable.RowCount;
			paragraphTable.AltMode = flexTable.AltMode;
			paragraphTable.Pivot = flexTable.Pivot;
			paragraphTable.BulletStyle = flexTable.BulletStyle;
			paragraphTable.BulletColor = flexTable.BulletColor;
			paragraphTable.SortStyle = flexTable.SortStyle;

			// Clears before refilling, so repeated reads replace the data rather than append to
			// it. Afterwards every per-column list has exactly ColumnCount entries, in column
			// order.
			paragraphTable.Cells.Clear();
			paragraphTable.ColumnWidth.Clear();
			paragraphTable.ColumnSortable.Clear();
            paragraphTable.ColumnFilterable.Clear();
            paragraphTable.ColumnSearchable.Clear();

            for (int i = 0; i < flexTable.ColumnCount; i++)
            {
                paragraphTable.ColumnWidth.Add(ColumnDefinitionEx.ColumnWidthToValue(flexTable.GetColumnWidth(i)));
                paragraphTable.ColumnSortable.Add(flexTable.GetSortable(i));
                paragraphTable.ColumnFilterable.Add(flexTable.GetFilterable(i));
                paragraphTable.ColumnSearchable.Add(flexTable.GetSearchable(i));

                for (int j = 0; j < flexTable.RowCount; j++)
                {
                    // Cell takes the row first, while CreateCellDescriptor takes the column first.
                    FlexTableCell cell =  flexTable.Cell(j, i);

                    // Empty cells get no dictionary entry. WriteToControls leaves cells without a
                    // key as InitTable created them.
                    if (cell.CellType != CellTypes.Empty)
                    {
                        paragraphTable.Cells.Add(CreateCellDescriptor(i, j), cell.Value);
                    }
                }
            }


			paragraphTable.ColumnHeaders = flexTable.ColumnHeaders;
			paragraphTable.RowHeaders = flexTable.RowHeaders;

			// Builds the preview string: columns, rows capped at 16, then the two header flags.
			// For example, a 4 by 20 table gives "4,16," followed by the two flag strings.
			paragraphTable.PreviewData = string.Format("{0},{1},{2},{3}", flexTable.ColumnCount, Math.Min(16, flexTable.RowCount), NG.BoolToString(flexTable.ColumnHeaders), NG.BoolToString(flexTable.RowHeaders));
		}

		/// <summary>
		/// For example, column 2, row 5 gives "2:5". Reading and writing must both use this method
		/// to address the same cell.
		/// </summary>
		static string CreateCellDescriptor(int column, int row)
		{
			return column.ToString() + ":" + row.ToString();
		}

		public override void WriteToControls(NGPluginParagraph paragraph)
		{

            NGPluginParagraphTable paragraphTable = paragraph as NGPluginParagraphTable;
            
			// The wait cursor is cleared only at the end of the queued callback below.
			Mouse.OverrideCursor = Cursors.Wait;

            // More than 50 cells counts as a bulk load. For example, 8 columns by 7 rows (56)
            // detaches the grid first, while 7 by 7 (49) does not.
            bool bulkload = (paragraphTable.Rows * paragraphTable.Columns > 50);

            if (bulkload) { 
                flexTable.DetachTable();
        }

            // Queued at ContextIdle, so the method returns before the grid is rebuilt and filled.
            this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(()=>{
                base.WriteToControls(paragraph);

                flexTable.InitTable(paragraphTable.Columns, paragraphTable.Rows);

                for (int i = 0; i < flexTable.ColumnCount; i++)
                {
                    // Each list is checked against its own length. Shorter stored lists leave the
                    // remaining columns at whatever InitTable set.
                    if (i < paragraphTable.ColumnWidth.Count)
                    {
                        flexTable.SetColumnWidth(i, ColumnDefinitionEx.ValueToColumnWidth(paragraphTable.ColumnWidth[i]));
                    }

                    if (i < paragraphTable.ColumnSortable.Count)
                    {
                        flexTable.SetSortable(i, paragraphTable.ColumnSortable[i]);
                    }

                    if (i < paragraphTable.ColumnFilterable.Count)
                    {
                        flexTable.SetFilterable(i, paragraphTable.ColumnFilterable[i]);
                    }

                    if (i < paragraphTable.ColumnSearchable.Count)
                    {
                        flexTable.SetSearchable(i, paragraphTable.ColumnSearchable[i]);
                    }

                    for (int j = 0; j < flexTable.RowCount; j++)
                    {
                        String cellDesc = CreateCellDescriptor(i, j);

                        if (paragraphTable.Cells.ContainsKey(cellDesc))
                        {
                            flexTable.Cell(j, i).Value = paragraphTable.Cells[cellDesc];
                        }
                    }
                }

                flexTable.ColumnHeaders = paragraphTable.ColumnHeaders;
                flexTable.RowHeaders = paragraphTable.RowHeaders;
                flexTable.AltMode = paragraphTable.AltMode;
                flexTable.Pivot = paragraphTable.Pivot;
                flexTable.BulletStyle = paragraphTable.BulletStyle;
                flexTable.BulletColor = paragraphTable.BulletColor;
                flexTable.SortStyle = paragraphTable.SortStyle;
                
                // Called whether or not the grid was detached above.
                flexTable.AttachTable();
                
                flexTable.UpdateWarning();

                Mouse.OverrideCursor = null;
            }));
        }
    }
}
