/*
 * Draws a small table-shaped thumbnail as a uniform grid of rectangles, described by a
 * "columns,rows,columnHeaders,rowHeaders" string in PreviewData. A change to the property rebuilds
 * every cell through Update, and cells in a header row or header column get the darker fill.
 */
using ZalvaRo;
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Shapes;

namespace NGPluginParagraphTableNS
{
	public class Preview : UniformGrid
	{
		private struct TableSize
		{
			public int Columns;
			public int Rows;
			public bool ColumnHeaders;
			public bool RowHeaders;

			public static TableSize Default {
				// Fallback for any malformed string: three by three with no headers.
				get { return new TableSize(3, 3, false, false); }
			}

			public TableSize (int columns, int rows, bool columnHeaders, bool rowHeaders)
			{
				this.Columns = columns;
				this.Rows = rows;
				this.ColumnHeaders = columnHeaders;
				this.RowHeaders = rowHeaders;
			}
		}

		public static readonly DependencyProperty PreviewDataProperty =
			DependencyProperty.Register("PreviewData", typeof(string), typeof(Preview),
			new UIPropertyMetadata("", (s, e) => ((Preview)s).Update((string)e.OldValue, (string)e.NewValue))
		);

		public string PreviewData {
			get { return (string)GetValue(PreviewDataProperty); }
			set { SetValue(PreviewDataProperty, value); }
		}


		public Preview ()
		{
			// "3,3" has only two fields, so the preview starts from the default three by three
			// grid.
			this.Update("", "3,3");
		}

		private void Update (string oldData, string newData)
		{
			if (oldData != newData) {
				var ts = this.PreviewDataToTableSize(newData);
				this.Children.Clear();
				this.Columns = ts.Columns;
				this.Rows = ts.Rows;

				for (int r = 0; r < ts.Rows; ++r) {
					for (int c = 0; c < ts.Columns; ++c) {
						var cell = new Rectangle();
						// The first row is dark when ColumnHeaders is set and the first column is
						// dark when RowHeaders is set, so the corner cell is dark if either is
						// set. FindResource throws if a brush key is missing.
						if ((ts.ColumnHeaders && r == 0) || (ts.RowHeaders && c == 0))
							cell.Fill = (Brush)this.FindResource("genericGrayDark");
						else
							cell.Fill = (Brush)this.FindResource("genericGrayLight");
						cell.Margin = new Thickness(2);
						cell.Height = 12;
						this.Children.Add(cell);
					}
				}
			}
		}

		private TableSize PreviewDataToTableSize (string previewData)
		{
			var info = previewData.Split(',');
			// Exactly four comma-separated fields are required; for example "5,2,a,b" gives 5
			// columns and 2 rows, ten cells in all, and the last two fields go through
			// NG.StringToBool.
			if (info.Length != 4)
				return TableSize.Default;

			if (!int.TryParse(info[0], out int columns))
				return TableSize.Default;

			if (!int.TryParse(info[1], out int rows))
				return TableSize.Default;

			return new TableSize(columns, rows, NG.StringToBool(info[2]), NG.StringToBool(info[3]));
		}
	}
}
