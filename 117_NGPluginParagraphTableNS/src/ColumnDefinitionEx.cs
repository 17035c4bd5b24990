/*
 * Maps column widths between three forms: the ColumnWidths enum, a pixel width in 30-pixel steps
 * from 160 to 340, and a stored offset from -3 to 3 where 0 is Default. ColumnDefinitionEx is a
 * grid column whose ColumnWidth property reads and writes its pixel Width through these tables.
 * Only the seven listed pixel sizes round-trip, and any other width reads back as Default. The
 * Value conversions give what the paragraph stores per column, and the Display conversions give
 * what the grid shows.
 */
using System.Windows.Controls;

namespace NGPluginParagraphTableNS
{
    /// <summary>
    /// Adds three per-column flags alongside the width preset. The flags start false, and only
    /// callers read or set them.
    /// </summary>
    public class ColumnDefinitionEx : ColumnDefinition
    {
        /// <summary>
        /// Pixel widths for the seven presets, 30 pixels apart. DisplayWidthToColumnWidth needs an
        /// exact match, so changing one of these changes which existing widths are recognised.
        /// </summary>
        private const int WidthSmallest = 160;
        private const int WidthSmaller = 190;
        private const int WidthSmall = 220;
        private const int WidthDefault = 250;
        private const int WidthLarge = 280;
        private const int WidthLarger = 310;
        private const int WidthLargest = 340;

        public ColumnDefinitionEx()
            : base()
        {
			// Goes through the ColumnWidth setter, so a new column starts at 250 pixels on the
			// Default preset.
			this.ColumnWidth = ColumnWidths.Default;
            this.Sortable = false;
            this.Filterable = false;
            this.Searchable = false;
        }

		public ColumnWidths ColumnWidth
		{
			get
			{
				// Truncates the pixel value to int before matching. For example, a column resized
				// to 265.7 gives 265, which matches no preset and reads as Default.
				return DisplayWidthToColumnWidth((int)this.Width.Value);
			}
			set
			{
				// Always writes a fixed Pixel width, replacing any star or auto sizing the column
				// had.
				this.Width = new System.Windows.GridLength(ColumnWidthToDisplayWidth(value), System.Windows.GridUnitType.Pixel);
			}
		}

        public bool Sortable { get; set; }

        public bool Filterable { get; set; }

        public bool Searchable { get; set; }

        /// <summary>
        /// Matches exact values only: 220 gives Small, while 221 falls to the default branch and
        /// gives Default.
        /// </summary>
        public static ColumnWidths DisplayWidthToColumnWidth(int width)
        {
            switch (width)
            {
                case WidthSmallest:

                   return ColumnWidths.Smallest;

                case WidthSmaller:

                    return ColumnWidths.Smaller;

                case WidthSmall:

                    return ColumnWidths.Small;

                case WidthDefault:

                    return ColumnWidths.Default;

                case WidthLarge:

                    return ColumnWidths.Large;

                case WidthLarger:

                    return ColumnWidths.Larger;

                case WidthLargest:

                    return ColumnWidths.Largest;

                default:

                    return ColumnWidths.Default;
            }
        }

        public static int ColumnWidthToDisplayWidth(ColumnWidths width)
        {
            switch (width)
            {
                case ColumnWidths.Smallest:

                    return WidthSmallest;

                case ColumnWidths.Smaller:

                    return WidthSmaller;

                case ColumnWidths.Small:

                    return WidthSmall;

                case ColumnWidths.Default:

                    return WidthDefault;

                case ColumnWidths.Large:

                    return WidthLarge;

                case ColumnWidths.Larger:

                    return WidthLarger;

                case ColumnWidths.Largest:

                    return WidthLargest;

                default:

                    return WidthDefault;
            }
        }


        /// <summary>
        /// Turns a stored offset into a preset. For example, 2 gives Larger, which
        /// ColumnWidthToDisplayWidth turns into 310 pixels. Offsets outside -3..3 give Default.
        /// </summary>
        public static ColumnWidths ValueToColumnWidth(int value)
        {
            switch (value)
            {
                case -3:

                    return ColumnWidths.Smallest;

                case -2:

                    return ColumnWidths.Smaller;

                case -1:

                    return ColumnWidths.Small;

                case 0:

                    return ColumnWidths.Default;

                case 1:

                    return ColumnWidths.Large;

                case 2:

                    return ColumnWidths.Larger;

                case 3:

                    return ColumnWidths.Largest;

                default:

                    return ColumnWidths.Default;
            }
        }

        /// <summary>
        /// Inverse of ValueToColumnWidth for the seven presets; for example, Smallest gives -3 and
        /// Default gives 0.
        /// </summary>
        public static int ColumnWidthToValue(ColumnWidths width)
        {
            switch (width)
            {
                case ColumnWidths.Smallest:

                    return -3;

                case ColumnWidths.Smaller:

                    return -2;

                case ColumnWidths.Small:

                    return -1;

                case ColumnWidths.Default:

                    return 0;

                case ColumnWidths.Large:

                    return 1;

                case ColumnWidths.Larger:

                    return 2;

                case ColumnWidths.Largest:

                    return 3;

                default:

                    return WidthDefault;
            }
        }

    }
}
