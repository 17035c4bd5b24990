/*
 * Draws a placeholder grid for a picture-matrix paragraph. PreviewData holds "columns,items" text,
 * and each change rebuilds the UniformGrid with that many columns and that many ColumnPreview
 * children. Text that is not two comma-separated integers yields the default of 3 columns and 6
 * items.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
namespace NGPluginParagraphPictureMatrixNS
{
    public class Preview : UniformGrid
    {
        /// <summary>
        /// The default is "", and the callback passes both old and new values so Update can skip
        /// unchanged data.
        /// </summary>
        public static readonly DependencyProperty PreviewDataProperty = DependencyProperty.Register("PreviewData", typeof(string), typeof(Preview), new UIPropertyMetadata("", new PropertyChangedCallback((s, e) => ((Preview)s).Update((string)e.OldValue, (string)e.NewValue))));

        public string PreviewData
        {
            get
            {
                return ((string)GetValue(PreviewDataProperty));
            }
            set
            {
                SetValue(PreviewDataProperty, value);
            }
        }

        struct MatrixSize
        {
            public int Columns;
            public int Items;
            public MatrixSize(int columns, int items)
            {
                Columns = columns;
                Items = items;
            }
            public static MatrixSize Default
            {
                get
                {
                    return (new MatrixSize(3, 6));
                }
            }
        }

        public Preview()
            : base()
        {
            // "3" has no comma, so this builds the default 3-by-6 grid until PreviewData is first
            // set.
            Update("10", "3");
        }
        private void Update(string oldData, string newData)
        {
            if (oldData != newData)
            {
                MatrixSize size = PreviewDataToMaxtrixSize(newData);
                // Old cells are removed first; without this the new items would be added after the
                // old ones.
                Children.Clear();
                Columns = size.Columns;
                for (int i = 0; i < size.Items; i++)
                {
                    Children.Add(new ColumnPreview());
                }
            }
        }
        private MatrixSize PreviewDataToMaxtrixSize(string previewData)
        {
            // "4,10" gives 4 columns and 10 items; "4" or "a,10" gives the default.
            string[] data = previewData.Split(new char[] { ',' });
            if (data.Length != 2)
            {
                return (MatrixSize.Default);
            }
            int columns;
            if (!Int32.TryParse(data[0], out columns))
            {
                return (MatrixSize.Default);
            }
            int items;
            if (!Int32.TryParse(data[1], out items))
            {
                return (MatrixSize.Default);
            }
            return (new MatrixSize(columns, items));
        }
    }
}
