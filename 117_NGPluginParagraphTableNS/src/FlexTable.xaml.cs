/*
 * Edits a rectangular table of FlexTableCell controls inside a WPF Grid. Each cell's Grid.Row and
 * Grid.Column are its address, and the grid's row and column definitions hold row heights and
 * per-column settings (width, sortable, filterable, searchable). The selection is the rectangle
 * between the active cell (currentRow/currentColumn) and a second corner
 * (advSelectionRow/advSelectionColumn); mouse, keyboard and command handlers move these fields and
 * then call UpdateSelection to repaint. Structural edits must keep rowCount/columnCount, the
 * definitions and every child's grid position in step. Copy and paste use a private clipboard
 * format plus tab-separated text, and TableErrors drives the warning panel.
 */
using ZalvaRo;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace NGPluginParagraphTableNS
{
	/// <summary>
	/// Interactionslogik für FlexTable.xaml
	/// </summary>
	public partial class FlexTable : UserControl
	{
		/// <summary>
		/// Changing Session runs UpdateShop on the owning control; the default is null, for which
		/// UpdateShop does nothing.
		/// </summary>
		static public readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(FlexTable), new UIPropertyMetadata(null, (s, e) => ((FlexTable)s).UpdateShop()));

		/// <summary>
		/// Name of the clipboard format that carries copied cell values as a string[,] indexed
		/// [column, row].
		/// </summary>
		private const string DataFormatParagraphTableCells = "w2dng.paragraphtable.cells";

		/// <summary>
		/// Must equal gridTable.ColumnDefinitions.Count; the starting 3 matches the InitTable(3, 3)
		/// call in the constructor.
		/// </summary>
		private int columnCount = 3;

		/// <summary>
		/// Must equal gridTable.RowDefinitions.Count, and is kept in step by every row insert or
		/// remove below.
		/// </summary>
		private int rowCount = 3;

		/// <summary>
		/// Column of the active cell; with currentRow it marks the cell that gets the selected
		/// brush and that Edit and Paste act on.
		/// </summary>
		private int currentColumn;

		private int currentRow;

		/// <summary>
		/// Second corner of the selection rectangle; it equals the active cell when only one cell
		/// is selected (see ClearAdvancedSelection).
		/// </summary>
		private int advSelectionColumn;

		private int advSelectionRow;

		/// <summary>
		/// When set, column 0 outside the selection is painted with the highlight brush; the setter
		/// repaints right away.
		/// </summary>
		private bool rowHeaders;

		/// <summary>
		/// When set, row 0 outside the selection is painted as a header; TableErrors also expects
		/// row 0 of flagged columns to hold text.
		/// </summary>
		private bool columnHeaders;

		public const int MaxColumn = 32;

		public const int MaxRow = 256;

		public int ColumnCount => columnCount;

		public int RowCount => rowCount;

		[Category("Common Properties")]
		public NGSession Session
		{
			get
			{
				return (NGSession)GetValue(SessionProperty);
			}
			set
			{
				SetValue(SessionProperty, value);
			}
		}

		public bool RowHeaders
		{
			get
			{
				return rowHeaders;
			}
			set
			{
				rowHeaders = value;
				UpdateSelection(bringActiveCellIntoView: false, bringAdvanceSelectionIntoView: false);
			}
		}

		public NGPluginParagraphTable.AltModes AltMode { get; set; }

		public string BulletStyle { get; set; }

		public string SortStyle { get; set; }

		public Color BulletColor { get; set; }

		public bool Pivot { get; set; }

		public bool ColumnHeaders
		{
			get
			{
				return columnHeaders;
			}
			set
			{
				columnHeaders = value;
				UpdateSelection(bringActiveCellIntoView: false, bringAdvanceSelectionIntoView: false);
			}
		}

		/// <summary>
		/// Linear scan of all children by their attached Grid position; returns null when no cell
		/// sits at that position, so callers that dereference the result need in-range coordinates.
		/// </summary>
		public FlexTableCell Cell(int row, int column)
		{
			foreach (FlexTableCell cell in gridTable.Children)
			{
				if (Grid.GetRow(cell) == row && Grid.GetColumn(cell) == column)
				{
					return cell;
				}
			}
			return null;
		}

		/// <summary>
		/// Collects every child whose row and column both fall inside the inclusive rectangle
		/// between the active cell and the second corner. The list follows the order of
		/// gridTable.Children, which is creation order rather than row-major order.
		/// </summary>
		public List<FlexTableCell> SelectedCells
		{
			get
			{
				List<FlexTableCell> list = new List<FlexTableCell>();
				foreach (FlexTableCell child in gridTable.Children)
				{
					if (IsBetween(Grid.GetColumn(child), currentColumn, advSelectionColumn) && IsBetween(Grid.GetRow(child), currentRow, advSelectionRow))
					{
						list.Add(child);
					}
				}
				return list;
			}
		}

		/// <summary>
		/// Returns the one cell type shared by all selected cells, or Undefined when the types
		/// differ or the selection is empty. For example, Int, Int gives Int, while Int, Text gives
		/// Undefined at the second cell.
		/// </summary>
		public CellTypes SelectedCellType
		{
			get
			{
				CellTypes result = CellTypes.Undefined;
				foreach (FlexTableCell selectedCell in SelectedCells)
				{
					if (result == CellTypes.Undefined)
					{
						result = selectedCell.CellType;
					}
					else if (selectedCell.CellType != result)
					{
						return CellTypes.Undefined;
					}
				}
				return result;
			}
		}

		/// <summary>
		/// Same agreement rule applied to the width setting of each selected column; a mix of
		/// widths yields ColumnWidths.Undefined.
		/// </summary>
		public ColumnWidths SelectedColumnWidth
		{
			get
			{
				int num = Math.Min(currentColumn, advSelectionColumn);
				int num2 = Math.Max(currentColumn, advSelectionColumn);
				ColumnWidths result = ColumnWidths.Undefined;
				for (int i = num; i <= num2; i++)
				{
					if (result == ColumnWidths.Undefined)
					{
						result = ((ColumnDefinitionEx)gridTable.ColumnDefinitions[i]).ColumnWidth;
					}
					else if (result != ((ColumnDefinitionEx)gridTable.ColumnDefinitions[i]).ColumnWidth)
					{
						return ColumnWidths.Undefined;
					}
				}
				return result;
			}
		}

		/// <summary>
		/// True only when every column in the selected column range is sortable; the toggle command
		/// uses this to decide between switching on and switching off.
		/// </summary>
		public bool SelectedSortable
		{
			get
			{
				int num = Math.Min(currentColumn, advSelectionColumn);
				int num2 = Math.Max(currentColumn, advSelectionColumn);
				for (int i = num; i <= num2; i++)
				{
					if (!((ColumnDefinitionEx)gridTable.ColumnDefinitions[i]).Sortable)
					{
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// All-columns test for the filterable flag, same shape as SelectedSortable.
		/// </summary>
		public bool SelectedFilterable
		{
			get
			{
				int num = Math.Min(currentColumn, advSelectionColumn);
				int num2 = Math.Max(currentColumn, advSelectionColumn);
				for (int i = num; i <= num2; i++)
				{
					if (!((ColumnDefinitionEx)gridTable.ColumnDefinitions[i]).Filterable)
					{
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// All-columns test for the searchable flag, same shape as SelectedSortable.
		/// </summary>
		public bool SelectedSearchable
		{
			get
			{
				int num = Math.Min(currentColumn, advSelectionColumn);
				int num2 = Math.Max(currentColumn, advSelectionColumn);
				for (int i = num; i <= num2; i++)
				{
					if (!((ColumnDefinitionEx)gridTable.ColumnDefinitions[i]).Searchable)
					{
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Drops the product entry from the cell-format menu when a non-shop session is set;
		/// nothing here puts it back if a shop session is assigned later.
		/// </summary>
		public void UpdateShop()
		{
			if (Session != null && !Session.IsShop)
			{
				contextMenuCellFormat.Items.Remove(menuFormatProduct);
			}
		}

		/// <summary>
		/// Cell at currentRow/currentColumn, or null if no child occupies that position.
		/// </summary>
		public FlexTableCell ActiveCell
		{
			get
			{
				foreach (FlexTableCell child in gridTable.Children)
				{
					if (Grid.GetColumn(child) == currentColumn && Grid.GetRow(child) == currentRow)
					{
						return child;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// InitializeComponent must run before InitTable because gridTable and the menus come from
		/// the XAML. The default table is 3x3 with the selection at (0,0). The cursor is loaded
		/// from a pack resource stream in this assembly.
		/// </summary>
		public FlexTable()
		{
			AltMode = NGPluginParagraphTable.AltModes.None;
			BulletStyle = "default";
			SortStyle = "default";
			BulletColor = Color.FromRgb(79, 129, 189);
			Pivot = false;
			InitializeComponent();
			InitTable(3, 3);
			UpdateSelection(bringActiveCellIntoView: false, bringAdvanceSelectionIntoView: false);
			gridTable.Cursor = new Cursor(Application.GetResourceStream(new Uri("pack://application:,,,/NGPluginParagraphTable;component/Images/Cursors/TableSelector.cur", UriKind.Absolute)).Stream, true);
		}

		/// <summary>
		/// Shows the waitPanel resource in place of the grid without discarding gridTable, so
		/// AttachTable can put back the same grid with its cells and selection.
		/// </summary>
		public void DetachTable()
		{
			scrollViewer.Content = (StackPanel)FindResource("waitPanel");
		}

		public void AttachTable()
		{
			scrollViewer.Content = gridTable;
		}

		/// <summary>
		/// Rebuilds definitions and cells from scratch with empty cells; the selection fields keep
		/// their values.
		/// </summary>
		public void InitTable(int columnCount, int rowCount)
		{
			this.columnCount = columnCount;
			this.rowCount = rowCount;
			CreateGrid();
			UpdateSelection(bringActiveCellIntoView: false, bringAdvanceSelectionIntoView: false);
		}

		/// <summary>
		/// Resizes in place. Trailing definitions and any cells outside the new bounds are removed
		/// first, then rows and columns are appended. Example growing 3x3 to 4 columns by 5 rows:
		/// rows 3 and 4 get cells for columns 0..2, then column 3 gets cells for rows 0..4, which
		/// gives 20 cells. The selection is clamped, but the control is not repainted here.
		/// </summary>
		public void SetTableDimensions(int newColumnCount, int newRowCount)
		{
			while (gridTable.ColumnDefinitions.Count > newColumnCount)
			{
				gridTable.ColumnDefinitions.RemoveAt(gridTable.ColumnDefinitions.Count - 1);
			}
			while (gridTable.RowDefinitions.Count > newRowCount)
			{
				gridTable.RowDefinitions.RemoveAt(gridTable.RowDefinitions.Count - 1);
			}
			List<FlexTableCell> list = new List<FlexTableCell>();
			// Cells to drop are gathered first and removed in a second loop, because removing from
			// Children while enumerating it would break the enumeration.
			foreach (FlexTableCell child in gridTable.Children)
			{
				if (Grid.GetColumn(child) > newColumnCount - 1 || Grid.GetRow(child) > newRowCount - 1)
				{
					list.Add(child);
				}
			}
			foreach (FlexTableCell item in list)
			{
				gridTable.Children.Remove(item);
			}
			// This loop runs before columnCount changes, so each new row is filled for the current
			// column count, and the column loop below fills the new columns over all rows.
			for (int i = rowCount; i < newRowCount; i++)
			{
				InsertRowDefinition(i);
				CreateRowCells(i);
			}
			rowCount = newRowCount;
			for (int j = columnCount; j < newColumnCount; j++)
			{
				InsertColumnDefinition(j);
				CreateColumnCells(j);
			}
			columnCount = newColumnCount;
			// Clamping keeps both selection corners inside the new bounds so later Cell lookups
			// find a cell.
			currentColumn = Math.Min(currentColumn, columnCount - 1);
			currentRow = Math.Min(currentRow, rowCount - 1);
			advSelectionColumn = Math.Min(advSelectionColumn, columnCount - 1);
			advSelectionRow = Math.Min(advSelectionRow, rowCount - 1);
		}

		/// <summary>
		/// Per-column settings are stored on the ColumnDefinitionEx objects, so these accessors
		/// need an index in 0..columnCount-1; the definitions collection throws on an out-of-range
		/// index.
		/// </summary>
		public ColumnWidths GetColumnWidth(int index)
		{
			return ((ColumnDefinitionEx)gridTable.ColumnDefinitions[index]).ColumnWidth;
		}

		public bool GetSortable(int index)
		{
			return ((ColumnDefinitionEx)gridTable.ColumnDefinitions[index]).Sortable;
		}

		public bool GetFilterable(int index)
		{
			return ((ColumnDefinitionEx)gridTable.ColumnDefinitions[index]).Filterable;
		}

		public bool GetSearchable(int index)
		{
			return ((ColumnDefinitionEx)gridTable.ColumnDefinitions[index]).Searchable;
		}

		public void SetColumnWidth(int index, ColumnWidths value)
		{
			((ColumnDefinitionEx)gridTable.ColumnDefinitions[index]).ColumnWidth = value;
		}

		public void SetSortable(int index, bool value)
		{
			((ColumnDefinitionEx)gridTable.ColumnDefinitions[index]).Sortable = value;
		}

		public void SetFilterable(int index, bool value)
		{
			((ColumnDefinitionEx)gridTable.ColumnDefinitions[index]).Filterable = value;
		}

		public void SetSearchable(int index, bool value)
		{
			((ColumnDefinitionEx)gridTable.ColumnDefinitions[index]).Searchable = value;
		}

		/// <summary>
		/// Collapses the selection rectangle to the single active cell.
		/// </summary>
		private void ClearAdvancedSelection()
		{
			advSelectionRow = currentRow;
			advSelectionColumn = currentColumn;
		}

		/// <summary>
		/// Clears everything, adds the column definitions, then for each row adds a definition and
		/// one Empty cell per column.
		/// </summary>
		private void CreateGrid()
		{
			gridTable.ColumnDefinitions.Clear();
			gridTable.RowDefinitions.Clear();
			gridTable.Children.Clear();
			for (int i = 0; i < columnCount; i++)
			{
				InsertColumnDefinition(i);
			}
			for (int j = 0; j < rowCount; j++)
			{
				InsertRowDefinition(j);
				CreateRowCells(j);
			}
		}

		/// <summary>
		/// A referenceRow of -1 means plain Empty cells. Otherwise each new cell copies only the
		/// cell type (not the value) of the same column in referenceRow, which must have a cell in
		/// every column.
		/// </summary>
		private void CreateRowCells(int row, int referenceRow)
		{
			for (int i = 0; i < columnCount; i++)
			{
				if (referenceRow != -1)
				{
					CreateCell(row, i, Cell(referenceRow, i).CellType);
				}
				else
				{
					CreateCell(row, i);
				}
			}
		}

		private void CreateRowCells(int row)
		{
			CreateRowCells(row, -1);
		}

		/// <summary>
		/// Adds one Empty cell per existing row for the given column index.
		/// </summary>
		private void CreateColumnCells(int column)
		{
			for (int i = 0; i < rowCount; i++)
			{
				CreateCell(i, column);
			}
		}

		/// <summary>
		/// Every cell is wired to the same mouse handlers and given this table as its owner. It is
		/// appended to the end of Children whatever its position, which is why Children is not in
		/// row-major order.
		/// </summary>
		private void CreateCell(int row, int column, CellTypes cellType)
		{
			FlexTableCell flexTableCell = new FlexTableCell();
			Grid.SetColumn(flexTableCell, column);
			Grid.SetRow(flexTableCell, row);
			flexTableCell.MouseDown += tableCell_MouseDown;
			flexTableCell.MouseMove += tableCell_MouseMove;
			flexTableCell.OwnerTable = this;
			flexTableCell.CellType = cellType;
			gridTable.Children.Add(flexTableCell);
		}

		private void CreateCell(int row, int column)
		{
			CreateCell(row, column, CellTypes.Empty);
		}

		/// <summary>
		/// Inserting a definition shifts the later definitions but not the cells; callers such as
		/// InsertColumns move the cells' Grid.Column themselves.
		/// </summary>
		private void InsertColumnDefinition(int column)
		{
			gridTable.ColumnDefinitions.Insert(column, new ColumnDefinitionEx());
		}

		/// <summary>
		/// Rows size to their content but never drop below 30 units high.
		/// </summary>
		private void InsertRowDefinition(int row)
		{
			RowDefinition rowDefinition = new RowDefinition();
			rowDefinition.Height = new GridLength(1.0, GridUnitType.Auto);
			rowDefinition.MinHeight = 30.0;
			gridTable.RowDefinitions.Insert(row, rowDefinition);
		}

		/// <summary>
		/// Repaints every cell and refreshes its typography on each call. The active cell always
		/// gets the selected brush; other cells inside the rectangle get the hover brush. Cells
		/// outside it get the highlight brush when they sit in column 0 with RowHeaders or in row 0
		/// with ColumnHeaders, and are transparent otherwise. The two flags scroll either the
		/// active cell or the second corner into view.
		/// </summary>
		private void UpdateSelection(bool bringActiveCellIntoView, bool bringAdvanceSelectionIntoView)
		{
			foreach (FlexTableCell child in gridTable.Children)
			{
				int column = Grid.GetColumn(child);
				int row = Grid.GetRow(child);
				child.UpdateTypography();
				if (column == currentColumn && row == currentRow)
				{
					child.Background = (Brush)FindResource("fadeSelectedBrush");
					if (bringActiveCellIntoView)
					{
						child.BringIntoView();
					}
					continue;
				}
				if (bringAdvanceSelectionIntoView && column == advSelectionColumn && row == advSelectionRow)
				{
					child.BringIntoView();
				}
				// Example with ColumnHeaders on, active (1,1) and corner (2,2): cell (2,2) gets
				// the hover brush, cell (0,1) the highlight brush, and cell (3,0) is transparent.
				child.Background = ((!IsBetween(column, currentColumn, advSelectionColumn) || !IsBetween(row, currentRow, advSelectionRow)) ? ((column == 0 && RowHeaders) ? ((Brush)FindResource("fadeHighlightBrush")) : ((row == 0 && ColumnHeaders) ? ((Brush)FindResource("fadeHighlightBrush")) : ((Brush)Brushes.Transparent))) : ((Brush)FindResource("fadeHoverBrush")));
			}
		}

		/// <summary>
		/// Inclusive range test that ignores the order of the bounds, so IsBetween(2, 3, 1) is
		/// true.
		/// </summary>
		private bool IsBetween(int value, int a, int b)
		{
			if (value >= Math.Min(a, b))
			{
				return value <= Math.Max(a, b);
			}
			return false;
		}

		/// <summary>
		/// Tab behaviour: moves right, wraps to column 0 of the next row, and past the last row
		/// appends a new row. The new row copies the cell types of the previous last row. Example
		/// in a 3x3 table at (2,2): rowCount becomes 4, row 3 takes row 2's types, and the active
		/// cell becomes (3,0).
		/// </summary>
		private void NextCell()
		{
			currentColumn++;
			if (currentColumn > columnCount - 1)
			{
				currentColumn = 0;
				currentRow++;
				if (currentRow > rowCount - 1)
				{
					rowCount++;
					InsertRowDefinition(rowCount - 1);
					CreateRowCells(rowCount - 1, rowCount - 2);
				}
			}
			ClearAdvancedSelection();
			UpdateSelection(bringActiveCellIntoView: true, bringAdvanceSelectionIntoView: false);
		}

		/// <summary>
		/// Shift+Tab behaviour: does nothing at (0,0), otherwise moves left and wraps to the last
		/// column of the previous row; rows are never removed here.
		/// </summary>
		private void PreviousCell()
		{
			if (currentRow != 0 || currentColumn != 0)
			{
				currentColumn--;
				if (currentColumn < 0)
				{
					currentColumn = columnCount - 1;
					currentRow--;
				}
				ClearAdvancedSelection();
				UpdateSelection(bringActiveCellIntoView: true, bringAdvanceSelectionIntoView: false);
			}
		}

		/// <summary>
		/// Selects from (0,0) to the last row and column, leaving the active cell at the top-left.
		/// </summary>
		private void SelectAll()
		{
			currentColumn = 0;
			currentRow = 0;
			advSelectionColumn = columnCount - 1;
			advSelectionRow = rowCount - 1;
			UpdateSelection(bringActiveCellIntoView: true, bringAdvanceSelectionIntoView: false);
		}

		/// <summary>
		/// Extends the selection to the whole column of the active cell, moving the active cell to
		/// row 0.
		/// </summary>
		private void SelectColumn()
		{
			currentRow = 0;
			advSelectionRow = rowCount - 1;
			advSelectionColumn = currentColumn;
			UpdateSelection(bringActiveCellIntoView: true, bringAdvanceSelectionIntoView: false);
		}

		/// <summary>
		/// Extends the selection to the whole row of the active cell, moving the active cell to
		/// column 0.
		/// </summary>
		private void SelectRow()
		{
			currentColumn = 0;
			advSelectionColumn = columnCount - 1;
			advSelectionRow = currentRow;
			UpdateSelection(bringActiveCellIntoView: true, bringAdvanceSelectionIntoView: false);
		}

		/// <summary>
		/// Opens the cell editor for the active cell, then re-runs the table check so the warning
		/// panel reflects the edit.
		/// </summary>
		private void EditCurrentCell()
		{
			FlexTableCell activeCell = ActiveCell;
			if (activeCell != null)
			{
				WindowEditCell.EditCell(activeCell, this);
				UpdateWarning();
			}
		}

		/// <summary>
		/// Clears the selected cells by setting their type to Empty; the warning panel is not
		/// refreshed here.
		/// </summary>
		private void DeleteCells()
		{
			foreach (FlexTableCell selectedCell in SelectedCells)
			{
				selectedCell.CellType = CellTypes.Empty;
			}
		}

		private void EditTableProperties()
		{
			WindowEditTableProperties.EditTableProperties(this, newTable: false, this);
			UpdateWarning();
		}

		/// <summary>
		/// First widens the selection to full rows. It refuses when every row is selected, so at
		/// least one row always remains, then asks for confirmation. Example in 5 rows with rows
		/// 1-2 selected: num=1, num2=2, count 2; cells in rows 3 and 4 move to rows 1 and 2, and
		/// rowCount ends at 3.
		/// </summary>
		private void RemoveRows()
		{
			currentColumn = 0;
			advSelectionColumn = columnCount - 1;
			UpdateSelection(bringActiveCellIntoView: true, bringAdvanceSelectionIntoView: false);
			int num = Math.Min(currentRow, advSelectionRow);
			int num2 = Math.Max(currentRow, advSelectionRow);
			int num3 = num2 - num + 1;
			if (num == 0 && num2 == rowCount - 1)
			{
				MessageBox.Show((string)FindResource("tooManyRowsSelected"), (string)FindResource("removeRows"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
				return;
			}
			if (MessageBox.Show(string.Format((string)FindResource((num3 == 1) ? "removeRowsConfirmOne" : "removeRowsConfirmMore"), num3), (string)FindResource("removeRows"), MessageBoxButton.OKCancel, MessageBoxImage.Question) != MessageBoxResult.OK)
			{
				return;
			}
			// Cells inside the range are only collected here and removed after the loop, while
			// cells below the range are moved up by the removed count.
			List<FlexTableCell> list = new List<FlexTableCell>();
			foreach (FlexTableCell child in gridTable.Children)
			{
				int row = Grid.GetRow(child);
				if (row >= num && row <= num2)
				{
					list.Add(child);
				}
				else if (row > num2)
				{
					Grid.SetRow(child, row - num3);
				}
			}
			foreach (FlexTableCell item in list)
			{
				gridTable.Children.Remove(item);
			}
			// Definitions are removed from the highest index down, so the lower indices still
			// point at the rows meant for removal.
			for (int num4 = num2; num4 >= num; num4--)
			{
				gridTable.RowDefinitions.RemoveAt(num4);
				rowCount--;
			}
			// If the active row now lies past the end it moves to the new last row, and the
			// selection collapses onto it.
			if (currentRow > rowCount - 1)
			{
				currentRow = rowCount - 1;
			}
			advSelectionRow = currentRow;
			UpdateSelection(bringActiveCellIntoView: true, bringAdvanceSelectionIntoView: false);
		}

		/// <summary>
		/// Column counterpart of RemoveRows: widens to full columns, keeps at least one column,
		/// shifts later cells left and removes definitions from the right end of the range.
		/// </summary>
		private void RemoveColumns()
		{
			currentRow = 0;
			advSelectionRow = rowCount - 1;
			UpdateSelection(bringActiveCellIntoView: true, bringAdvanceSelectionIntoView: false);
			int num = Math.Min(currentColumn, advSelectionColumn);
			int num2 = Math.Max(currentColumn, advSelectionColumn);
			int num3 = num2 - num + 1;
			if (num == 0 && num2 == columnCount - 1)
			{
				MessageBox.Show((string)FindResource("tooManyColumnsSelected"), (string)FindResource("removeColumns"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
				return;
			}
			if (MessageBox.Show(string.Format((string)FindResource((num3 == 1) ? "removeColumnsConfirmOne" : "removeColumnsConfirmMore"), num3), (string)FindResource("removeColumns"), MessageBoxButton.OKCancel, MessageBoxImage.Question) != MessageBoxResult.OK)
			{
				return;
			}
			List<FlexTableCell> list = new List<FlexTableCell>();
			foreach (FlexTableCell child in gridTable.Children)
			{
				int column = Grid.GetColumn(child);
				if (column >= num && column <= num2)
				{
					list.Add(child);
				}
				else if (column > num2)
				{
					Grid.SetColumn(child, column - num3);
				}
			}
			foreach (FlexTableCell item in list)
			{
				gridTable.Children.Remove(item);
			}
			for (int num4 = num2; num4 >= num; num4--)
			{
				gridTable.ColumnDefinitions.RemoveAt(num4);
				columnCount--;
			}
			if (currentColumn > columnCount - 1)
			{
				currentColumn = columnCount - 1;
			}
			advSelectionColumn = currentColumn;
			UpdateSelection(bringActiveCellIntoView: true, bringAdvanceSelectionIntoView: false);
		}

		/// <summary>
		/// Inserts as many empty rows as are selected, above the selection. Example in a 4-row
		/// table with rows 1-2 selected: cells in rows 1..3 move to rows 3..5, empty rows 1 and 2
		/// are created, and rowCount becomes 6. The selection indices stay put and now cover the
		/// new rows.
		/// </summary>
		private void InsertRows()
		{
			currentColumn = 0;
			advSelectionColumn = columnCount - 1;
			UpdateSelection(bringActiveCellIntoView: true, bringAdvanceSelectionIntoView: false);
			int num = Math.Min(currentRow, advSelectionRow);
			int num2 = Math.Max(currentRow, advSelectionRow);
			int num3 = num2 - num + 1;
			if (MessageBox.Show(string.Format((string)FindResource((num3 == 1) ? "insertRowsConfirmOne" : "insertRowsConfirmMore"), num3), (string)FindResource("insertRows"), MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
			{
				// Existing cells are shifted before the new definitions and cells are inserted, so
				// new cells never collide with old ones at the same position.
				foreach (FlexTableCell child in gridTable.Children)
				{
					int row = Grid.GetRow(child);
					if (row >= num)
					{
						Grid.SetRow(child, row + num3);
					}
				}
				for (int i = num; i <= num2; i++)
				{
					InsertRowDefinition(i);
					CreateRowCells(i);
					rowCount++;
				}
				UpdateSelection(bringActiveCellIntoView: true, bringAdvanceSelectionIntoView: false);
				UpdateWarning();
			}
		}

		/// <summary>
		/// Column counterpart of InsertRows: cells from the first selected column onward move right
		/// by the selected count, and empty columns fill the gap.
		/// </summary>
		private void InsertColumns()
		{
			currentRow = 0;
			advSelectionRow = rowCount - 1;
			UpdateSelection(bringActiveCellIntoView: true, bringAdvanceSelectionIntoView: false);
			int num = Math.Min(currentColumn, advSelectionColumn);
			int num2 = Math.Max(currentColumn, advSelectionColumn);
			int num3 = num2 - num + 1;
			if (MessageBox.Show(string.Format((string)FindResource((num3 == 1) ? "insertColumnsConfirmOne" : "insertColumnsConfirmMore"), num3), (string)FindResource("insertColumns"), MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
			{
				foreach (FlexTableCell child in gridTable.Children)
				{
					int column = Grid.GetColumn(child);
					if (column >= num)
					{
						Grid.SetColumn(child, column + num3);
					}
				}
				for (int i = num; i <= num2; i++)
				{
					InsertColumnDefinition(i);
					CreateColumnCells(i);
					columnCount++;
				}
				UpdateSelection(bringActiveCellIntoView: true, bringAdvanceSelectionIntoView: false);
			}
		}

		/// <summary>
		/// Builds two clipboard payloads from the selection. A string[,] indexed [column, row]
		/// holds each cell's Value for pasting back into a table, and text joins PlainText with
		/// tabs between columns and Environment.NewLine between rows. For a 2x2 selection holding
		/// a, b / c, d, the text is "a\tb", a newline, then "c\td". A cut empties the cells only
		/// after the clipboard has been set.
		/// </summary>
		private void CopyToClipboard(bool cut)
		{
			int num = Math.Min(currentColumn, advSelectionColumn);
			int num2 = Math.Max(currentColumn, advSelectionColumn);
			int num3 = Math.Min(currentRow, advSelectionRow);
			int num4 = Math.Max(currentRow, advSelectionRow);
			int num5 = num2 - num + 1;
			int num6 = num4 - num3 + 1;
			string[,] array = new string[num5, num6];
			StringBuilder stringBuilder = new StringBuilder();
			for (int j = 0; j < num6; j++)
			{
				if (j != 0)
				{
					stringBuilder.Append(Environment.NewLine);
				}
				for (int i = 0; i < num5; i++)
				{
					if (i != 0)
					{
						stringBuilder.Append("\t");
					}
					array[i, j] = Cell(j + num3, i + num).Value;
					stringBuilder.Append(Cell(j + num3, i + num).PlainText);
				}
			}
			Clipboard.Clear();
			DataObject dataObject = new DataObject();
			dataObject.SetData("w2dng.paragraphtable.cells", array);
			dataObject.SetText(stringBuilder.ToString(), TextDataFormat.UnicodeText);
			Clipboard.SetDataObject(dataObject);
			if (cut)
			{
				DeleteCells();
			}
		}

		/// <summary>
		/// Tries the private cell format first and falls back to Unicode text. Both paths anchor
		/// the paste at the active cell and refuse, without changing anything, when the block would
		/// run past the table edge; the table is never grown. Before writing, the target area
		/// becomes the selection so the user sees it.
		/// </summary>
		private void PasteFromClipboard()
		{
			if (!(Clipboard.GetDataObject() is DataObject dataObject))
			{
				return;
			}
			if (dataObject.GetDataPresent("w2dng.paragraphtable.cells"))
			{
				ClearAdvancedSelection();
				if (dataObject.GetData("w2dng.paragraphtable.cells") is string[,] array)
				{
					// Dimension 0 is columns and dimension 1 is rows, matching how CopyToClipboard
					// filled the array.
					int length = array.GetLength(0);
					int length2 = array.GetLength(1);
					int num = currentColumn + length - 1;
					int num2 = currentRow + length2 - 1;
					// Example: the active cell is in column 1 of a 3-column table and a 3-column
					// block is pasted; the last target column is 3, beyond the maximum of 2, so
					// the paste is refused.
					if (num > columnCount - 1 || num2 > rowCount - 1)
					{
						MessageBox.Show((string)FindResource("pasteCellsSizeMismatch"), (string)FindResource("pasteCells"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
						return;
					}
					advSelectionColumn = num;
					advSelectionRow = num2;
					UpdateSelection(bringActiveCellIntoView: true, bringAdvanceSelectionIntoView: false);
					// When SelectedCellType for the target area is non-zero, the user is asked
					// whether to overwrite; Cancel stops before any cell changes.
					if (SelectedCellType != 0 && MessageBox.Show((string)FindResource("pasteCellsOverwrite"), (string)FindResource("pasteCells"), MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel)
					{
						return;
					}
					for (int i = 0; i < length; i++)
					{
						for (int j = 0; j < length2; j++)
						{
							// Writes through Value, the same property CopyToClipboard read, so
							// content copied from a table is restored the way it was stored.
							Cell(j + currentRow, i + currentColumn).Value = array[i, j];
						}
					}
					UpdateWarning();
				}
				return;
			}
			if (dataObject.ContainsText(TextDataFormat.UnicodeText))
			{
				ClearAdvancedSelection();
				List<string[]> list = new List<string[]>();
				// Lines are split on CRLF, LF or CR, blank lines are skipped and each line is
				// split on tabs. The block height is the number of non-blank lines and its width
				// is the longest line. Example: text "a\tb", an empty line, then "c" gives 2 rows
				// by 2 columns, with the second row holding only c.
				string[] array2 = System.Text.RegularExpressions.Regex.Split(dataObject.GetText(TextDataFormat.UnicodeText), "\\r?\\n|\\r");
				foreach (string text in array2)
				{
					if (!(text == ""))
					{
						list.Add(text.Split('\t'));
					}
				}
				if (list.Count <= 0)
				{
					return;
				}
				int count = list.Count;
				int num3 = 0;
				foreach (string[] item in list)
				{
					num3 = Math.Max(num3, item.Length);
				}
				int num4 = currentColumn + num3 - 1;
				int num5 = currentRow + count - 1;
				if (num4 > columnCount - 1 || num5 > rowCount - 1)
				{
					MessageBox.Show((string)FindResource("pasteCellsSizeMismatch"), (string)FindResource("pasteCells"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
				}
				else
				{
					advSelectionColumn = num4;
					advSelectionRow = num5;
					UpdateSelection(bringActiveCellIntoView: true, bringAdvanceSelectionIntoView: false);
					if (SelectedCellType != 0 && MessageBox.Show((string)FindResource("pasteCellsOverwrite"), (string)FindResource("pasteCells"), MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel)
					{
						return;
					}
					for (int k = 0; k < num3; k++)
					{
						for (int l = 0; l < count; l++)
						{
							// Shorter lines leave the remaining cells of their row unchanged
							// instead of clearing them.
							if (k < list[l].Length)
							{
								Cell(l + currentRow, k + currentColumn).PlainText = list[l][k];
							}
						}
					}
					UpdateWarning();
				}
				return;
			}
		}

		/// <summary>
		/// Applies one width setting to every selected column; TableErrors does not look at widths,
		/// so the warning is not refreshed.
		/// </summary>
		private void SetColumnWidth(ColumnWidths width)
		{
			int num = Math.Min(currentColumn, advSelectionColumn);
			int num2 = Math.Max(currentColumn, advSelectionColumn);
			for (int i = num; i <= num2; i++)
			{
				((ColumnDefinitionEx)gridTable.ColumnDefinitions[i]).ColumnWidth = width;
			}
		}

		/// <summary>
		/// The warning is refreshed because TableErrors only checks columns that carry one of the
		/// three flags.
		/// </summary>
		private void SetSortable(bool sortable)
		{
			int num = Math.Min(currentColumn, advSelectionColumn);
			int num2 = Math.Max(currentColumn, advSelectionColumn);
			for (int i = num; i <= num2; i++)
			{
				((ColumnDefinitionEx)gridTable.ColumnDefinitions[i]).Sortable = sortable;
			}
			UpdateWarning();
		}

		private void SetFilterable(bool filterable)
		{
			int num = Math.Min(currentColumn, advSelectionColumn);
			int num2 = Math.Max(currentColumn, advSelectionColumn);
			for (int i = num; i <= num2; i++)
			{
				((ColumnDefinitionEx)gridTable.ColumnDefinitions[i]).Filterable = filterable;
			}
			UpdateWarning();
		}

		private void SetSearchable(bool searchable)
		{
			int num = Math.Min(currentColumn, advSelectionColumn);
			int num2 = Math.Max(currentColumn, advSelectionColumn);
			for (int i = num; i <= num2; i++)
			{
				((ColumnDefinitionEx)gridTable.ColumnDefinitions[i]).Searchable = searchable;
			}
			UpdateWarning();
		}

		/// <summary>
		/// Requires gridTable.LayoutTransform to be a ScaleTransform, since the cast throws
		/// otherwise. Zoom goes up in steps of 0.1 to at most 2.0, and Y always follows X so the
		/// aspect ratio stays 1:1.
		/// </summary>
		private void ZoomIn()
		{
			ScaleTransform obj = (ScaleTransform)gridTable.LayoutTransform;
			obj.ScaleX = Math.Min(2.0, obj.ScaleX + 0.1);
			obj.ScaleY = obj.ScaleX;
		}

		/// <summary>
		/// Zoom goes down in steps of 0.1 to no less than 0.5.
		/// </summary>
		private void ZoomOut()
		{
			ScaleTransform obj = (ScaleTransform)gridTable.LayoutTransform;
			obj.ScaleX = Math.Max(0.5, obj.ScaleX - 0.1);
			obj.ScaleY = obj.ScaleX;
		}

		private void ZoomReset()
		{
			ScaleTransform obj = (ScaleTransform)gridTable.LayoutTransform;
			obj.ScaleX = 1.0;
			obj.ScaleY = 1.0;
		}

		/// <summary>
		/// Acts only when all selected cells share one type: Boolean becomes true, Int gains 1,
		/// Double gains 0.1 and Date moves one day later. Mixed or other types leave the cells
		/// unchanged.
		/// </summary>
		private void Increase()
		{
			switch (SelectedCellType)
			{
			case CellTypes.Boolean:
				foreach (FlexTableCell selectedCell3 in SelectedCells)
				{
					selectedCell3.ValueBoolean = true;
				}
				break;
			case CellTypes.Int:
				foreach (FlexTableCell selectedCell2 in SelectedCells)
				{
					selectedCell2.ValueInt++;
				}
				break;
			case CellTypes.Double:
				foreach (FlexTableCell selectedCell4 in SelectedCells)
				{
					selectedCell4.ValueDouble += 0.1;
				}
				break;
			case CellTypes.Date:
				foreach (FlexTableCell selectedCell in SelectedCells)
				{
					selectedCell.ValueDate = selectedCell.ValueDate.AddDays(1.0);
				}
				break;
			}
		}

		/// <summary>
		/// Mirror of Increase: Boolean becomes false, Int loses 1, Double loses 0.1 and Date moves
		/// one day earlier.
		/// </summary>
		private void Decrease()
		{
			switch (SelectedCellType)
			{
			case CellTypes.Boolean:
				foreach (FlexTableCell selectedCell3 in SelectedCells)
				{
					selectedCell3.ValueBoolean = false;
				}
				break;
			case CellTypes.Int:
				foreach (FlexTableCell selectedCell2 in SelectedCells)
				{
					selectedCell2.ValueInt--;
				}
				break;
			case CellTypes.Double:
				foreach (FlexTableCell selectedCell4 in SelectedCells)
				{
					selectedCell4.ValueDouble -= 0.1;
				}
				break;
			case CellTypes.Date:
				foreach (FlexTableCell selectedCell in SelectedCells)
				{
					selectedCell.ValueDate = selectedCell.ValueDate.AddDays(-1.0);
				}
				break;
			}
		}

		/// <summary>
		/// Dragging with the left button held moves the second corner to the cell under the
		/// pointer, so the rectangle grows from the cell where the press started.
		/// </summary>
		private void tableCell_MouseMove(object sender, MouseEventArgs e)
		{
			if (e.LeftButton == MouseButtonState.Pressed)
			{
				int column = Grid.GetColumn((FlexTableCell)sender);
				int row = Grid.GetRow((FlexTableCell)sender);
				advSelectionColumn = column;
				advSelectionRow = row;
				UpdateSelection(bringActiveCellIntoView: false, bringAdvanceSelectionIntoView: false);
			}
		}

		/// <summary>
		/// A Shift-only click moves the second corner to extend the selection; any other left click
		/// moves the active cell there and collapses the selection. Shift combined with another
		/// modifier counts as a plain click.
		/// </summary>
		private void tableCell_MouseDown(object sender, MouseButtonEventArgs e)
		{
			if (e.LeftButton == MouseButtonState.Pressed)
			{
				bool flag = Keyboard.Modifiers == ModifierKeys.Shift;
				int column = Grid.GetColumn((FlexTableCell)sender);
				int row = Grid.GetRow((FlexTableCell)sender);
				if (flag)
				{
					advSelectionColumn = column;
					advSelectionRow = row;
				}
				else
				{
					currentColumn = column;
					currentRow = row;
					ClearAdvancedSelection();
				}
				UpdateSelection(bringActiveCellIntoView: false, bringAdvanceSelectionIntoView: false);
			}
		}

		/// <summary>
		/// Arrow keys clamp at the table edges, unlike Tab, which wraps and can add a row. With
		/// Shift, an arrow moves the second corner and scrolls it into view; without Shift, it
		/// moves the active cell and collapses the selection. Enter opens the editor. Marking these
		/// keys handled in the preview stops the ScrollViewer and focus navigation from acting on
		/// them as well.
		/// </summary>
		private void ScrollViewer_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			bool flag = Keyboard.Modifiers == ModifierKeys.Shift;
			switch (e.Key)
			{
			case Key.Down:
				if (flag)
				{
					advSelectionRow = Math.Min(advSelectionRow + 1, rowCount - 1);
					UpdateSelection(bringActiveCellIntoView: false, bringAdvanceSelectionIntoView: true);
				}
				else
				{
					currentRow = Math.Min(currentRow + 1, rowCount - 1);
					ClearAdvancedSelection();
					UpdateSelection(bringActiveCellIntoView: true, bringAdvanceSelectionIntoView: false);
				}
				e.Handled = true;
				break;
			case Key.Up:
				if (flag)
				{
					advSelectionRow = Math.Max(advSelectionRow - 1, 0);
					UpdateSelection(bringActiveCellIntoView: false, bringAdvanceSelectionIntoView: true);
				}
				else
				{
					currentRow = Math.Max(currentRow - 1, 0);
					ClearAdvancedSelection();
					UpdateSelection(bringActiveCellIntoView: true, bringAdvanceSelectionIntoView: false);
				}
				e.Handled = true;
				break;
			case Key.Right:
				if (flag)
				{
					advSelectionColumn = Math.Min(advSelectionColumn + 1, columnCount - 1);
					UpdateSelection(bringActiveCellIntoView: false, bringAdvanceSelectionIntoView: true);
				}
				else
				{
					currentColumn = Math.Min(currentColumn + 1, columnCount - 1);
					ClearAdvancedSelection();
					UpdateSelection(bringActiveCellIntoView: true, bringAdvanceSelectionIntoView: false);
				}
				e.Handled = true;
				break;
			case Key.Left:
				if (flag)
				{
					advSelectionColumn = Math.Max(advSelectionColumn - 1, 0);
					UpdateSelection(bringActiveCellIntoView: false, bringAdvanceSelectionIntoView: true);
				}
				else
				{
					currentColumn = Math.Max(currentColumn - 1, 0);
					ClearAdvancedSelection();
					UpdateSelection(bringActiveCellIntoView: true, bringAdvanceSelectionIntoView: false);
				}
				e.Handled = true;
				break;
			case Key.Return:
				EditCurrentCell();
				e.Handled = true;
				break;
			case Key.Tab:
				if (Keyboard.Modifiers == ModifierKeys.Shift)
				{
					PreviousCell();
					e.Handled = true;
				}
				else
				{
					NextCell();
					e.Handled = true;
				}
				break;
			}
		}

		private void CommandBindingSelectAll_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			SelectAll();
		}

		private void CommandBindingSelectColumn_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			SelectColumn();
		}

		private void CommandBindingSelectRow_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			SelectRow();
		}

		/// <summary>
		/// A double-click opens the editor for the active cell, which the first click of the pair
		/// has already moved to the clicked cell.
		/// </summary>
		private void gridTable_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (e.ClickCount == 2 && e.LeftButton == MouseButtonState.Pressed)
			{
				EditCurrentCell();
			}
		}

		private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			DeleteCells();
		}

		private void CommandBindingEditTableProperties_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			EditTableProperties();
		}

		/// <summary>
		/// The command parameter must be a CellTypes value; every selected cell takes that type and
		/// the warning is re-evaluated.
		/// </summary>
		private void CommandBindingSetCellFormat_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			foreach (FlexTableCell selectedCell in SelectedCells)
			{
				selectedCell.CellType = (CellTypes)e.Parameter;
			}
			UpdateWarning();
		}

		/// <summary>
		/// Syncs the context menu with the selection just before it shows. Every format and width
		/// item must carry a CellTypes or ColumnWidths CommandParameter for the casts to work. A
		/// mixed selection yields Undefined, which leaves the regular items unchecked. True/False
		/// are shown only for Boolean selections, and Increase/Decrease only for Int, Double or
		/// Date.
		/// </summary>
		private void ContextMenu_Opened(object sender, RoutedEventArgs e)
		{
			CellTypes selectedCellType = SelectedCellType;
			foreach (MenuItem item in contextMenuCellFormat.Items)
			{
				item.IsChecked = (CellTypes)item.CommandParameter == selectedCellType;
			}
			menuItemFalse.Visibility = ZalvaRo.UI.NGUI.BoolToVisibilty(selectedCellType == CellTypes.Boolean);
			menuItemTrue.Visibility = ZalvaRo.UI.NGUI.BoolToVisibilty(selectedCellType == CellTypes.Boolean);
			menuItemIncrease.Visibility = ZalvaRo.UI.NGUI.BoolToVisibilty(selectedCellType == CellTypes.Int || selectedCellType == CellTypes.Double || selectedCellType == CellTypes.Date);
			menuItemDecrease.Visibility = ZalvaRo.UI.NGUI.BoolToVisibilty(selectedCellType == CellTypes.Int || selectedCellType == CellTypes.Double || selectedCellType == CellTypes.Date);
			ColumnWidths selectedColumnWidth = SelectedColumnWidth;
			foreach (MenuItem item2 in contextMenuColumnWidth.Items)
			{
				item2.IsChecked = (ColumnWidths)item2.CommandParameter == selectedColumnWidth;
			}
			menuSortable.IsChecked = SelectedSortable;
			menuFilterable.IsChecked = SelectedFilterable;
			menuSearchable.IsChecked = SelectedSearchable;
		}

		private void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			EditCurrentCell();
		}

		private void CommandBindingRemoveRows_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			RemoveRows();
		}

		private void CommandBindingRemoveColumns_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			RemoveColumns();
		}

		private void CommandBindingInsertRows_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			InsertRows();
		}

		private void CommandBindingInsertColumns_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			InsertColumns();
		}

		private void CommandBindingCopyExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			CopyToClipboard(cut: false);
		}

		private void CommandBindingCutExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			CopyToClipboard(cut: true);
		}

		private void CommandBindingPasteExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			PasteFromClipboard();
		}

		/// <summary>
		/// Enables Paste only when the clipboard holds the private cell format or Unicode text;
		/// otherwise CanExecute is left false and the event is not marked handled.
		/// </summary>
		private void CommandBindingPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			if (Clipboard.GetDataObject() is DataObject dataObject && (dataObject.GetDataPresent("w2dng.paragraphtable.cells") || dataObject.ContainsText(TextDataFormat.UnicodeText)))
			{
				e.CanExecute = true;
				e.Handled = true;
			}
		}

		private void CommandBindingSetColumnWidth_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			SetColumnWidth((ColumnWidths)e.Parameter);
		}

		private void CommandBindingZoomIn_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			ZoomIn();
		}

		private void CommandBindingZoomOut_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			ZoomOut();
		}

		private void CommandBindingZoomReset_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			ZoomReset();
		}

		private void CommandBindingIncrease_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			Increase();
		}

		private void CommandBindingDecrease_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			Decrease();
		}

		/// <summary>
		/// Switches sortable off when every selected column already has it; otherwise switches it
		/// on. Without column headers the user is asked first: Yes also turns headers on, No
		/// enables the flag anyway, and Cancel does nothing. Literal backslash-n sequences in the
		/// resource text become line breaks in the message.
		/// </summary>
		private void CommandBindingToggleSortable_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			if (SelectedSortable)
			{
				SetSortable(sortable: false);
				return;
			}
			if (!ColumnHeaders)
			{
				switch (MessageBox.Show(((string)Resources["NoColumnHeaders"]).Replace("\\n", "\r\n"), (string)menuSortable.Header, MessageBoxButton.YesNoCancel, MessageBoxImage.Question))
				{
				case MessageBoxResult.Cancel:
					return;
				case MessageBoxResult.Yes:
					ColumnHeaders = true;
					break;
				}
			}
			SetSortable(sortable: true);
		}

		/// <summary>
		/// Same three-way flow as the sortable toggle, applied to the filterable flag.
		/// </summary>
		private void CommandBindingToggleFilterable_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			if (SelectedFilterable)
			{
				SetFilterable(filterable: false);
				return;
			}
			if (!ColumnHeaders)
			{
				switch (MessageBox.Show(((string)Resources["NoColumnHeaders"]).Replace("\\n", "\r\n"), (string)menuFilterable.Header, MessageBoxButton.YesNoCancel, MessageBoxImage.Question))
				{
				case MessageBoxResult.Cancel:
					return;
				case MessageBoxResult.Yes:
					ColumnHeaders = true;
					break;
				}
			}
			SetFilterable(filterable: true);
		}

		/// <summary>
		/// Same three-way flow as the sortable toggle, applied to the searchable flag.
		/// </summary>
		private void CommandBindingToggleSearchable_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			if (SelectedSearchable)
			{
				SetSearchable(searchable: false);
				return;
			}
			if (!ColumnHeaders)
			{
				switch (MessageBox.Show(((string)Resources["NoColumnHeaders"]).Replace("\\n", "\r\n"), (string)menuSearchable.Header, MessageBoxButton.YesNoCancel, MessageBoxImage.Question))
				{
				case MessageBoxResult.Cancel:
					return;
				case MessageBoxResult.Yes:
					ColumnHeaders = true;
					break;
				}
			}
			SetSearchable(searchable: true);
		}

		/// <summary>
		/// Shows the warning panel while TableErrors finds a problem, without moving the selection.
		/// </summary>
		public void UpdateWarning()
		{
			panelWarning.Visibility = (TableErrors(markProblem: false) ? Visibility.Visible : Visibility.Collapsed);
		}

		/// <summary>
		/// Checks only columns that are sortable, filterable or searchable, and stops at the first
		/// problem. Row 0 must be Text, and rows 1 and below must share row 1's type, which may not
		/// be zero or Undefined. Filterable columns reject Icon, List, Picture and Product, and
		/// searchable columns also reject Boolean. Example: a sortable column with Text, Int, Int,
		/// Double fails at row 3. With markProblem set, the failing cell is selected.
		/// </summary>
		private bool TableErrors(bool markProblem)
		{
			for (int i = 0; i < columnCount; i++)
			{
				if (!GetFilterable(i) && !GetSortable(i) && !GetSearchable(i))
				{
					continue;
				}
				if (Cell(0, i).CellType != CellTypes.Text)
				{
					if (markProblem)
					{
						MarkCell(0, i);
					}
					return true;
				}
				CellTypes cellTypes = CellTypes.Undefined;
				for (int j = 1; j < rowCount; j++)
				{
					// Row 1 records the reference type and later rows are compared against it, so
					// the type checks below always test row 1's type.
					if (j > 1)
					{
						if (cellTypes != Cell(j, i).CellType)
						{
							if (markProblem)
							{
								MarkCell(j, i);
							}
							return true;
						}
					}
					else
					{
						cellTypes = Cell(j, i).CellType;
					}
					if (cellTypes == 0 || cellTypes == CellTypes.Undefined)
					{
						if (markProblem)
						{
							MarkCell(j, i);
						}
						return true;
					}
					if (GetFilterable(i))
					{
						switch (cellTypes)
						{
						case CellTypes.Icon:
						case CellTypes.List:
						case CellTypes.Picture:
						case CellTypes.Product:
							if (markProblem)
							{
								MarkCell(j, i);
							}
							return true;
						}
					}
					if (GetSearchable(i))
					{
						switch (cellTypes)
						{
						case CellTypes.Icon:
						case CellTypes.List:
						case CellTypes.Picture:
						case CellTypes.Boolean:
						case CellTypes.Product:
							if (markProblem)
							{
								MarkCell(j, i);
							}
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Selects exactly one cell and scrolls it into view; used to point the user at the cell
		/// TableErrors rejected.
		/// </summary>
		private void MarkCell(int row, int col)
		{
			currentRow = row;
			currentColumn = col;
			ClearAdvancedSelection();
			UpdateSelection(bringActiveCellIntoView: true, bringAdvanceSelectionIntoView: false);
		}

		/// <summary>
		/// Opens the help topic on sorting through the factory's help file helper.
		/// </summary>
		private void Hyperlink_Click(object sender, RoutedEventArgs e)
		{
			ZalvaRo.UI.HTMLHelp.DisplayTopic(NGPluginParagraphFactoryTable.HelpFileHelper, "Common/Sort.html");
		}

		/// <summary>
		/// Runs the check with marking on, so the link in the warning panel jumps to the first
		/// offending cell.
		/// </summary>
		private void Hyperlink_Click_Problem(object sender, RoutedEventArgs e)
		{
			TableErrors(markProblem: true);
		}
	}
}
