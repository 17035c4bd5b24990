/*
 * Draws a schematic preview of a paragraph layout as gray placeholder bars inside a Grid. A
 * comma-separated PreviewData string is parsed into a TextFormat holding a row count and the
 * sidebar mode, placement and width. Each change of that string rebuilds the grid's children and
 * columns from scratch through the property's change callback. The main text becomes a stack of
 * bars, and a picture or text sidebar is placed beside it in a second star-sized column whose
 * share comes from the width setting.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace NGPluginParagraphTextNS
{
    public class Preview : Grid
    {
        /// <summary>
        /// Parsed preview settings, produced by PreviewDataToTextFormat and consumed by Update to
        /// lay out the grid.
        /// </summary>
        private struct TextFormat
        {
            public int Rows;
            public NGPluginParagraphText.SidebarModes SidebarMode;
            public NGPluginParagraphText.SidebarPlacements SidebarPlacement;
            public NGPluginParagraphText.SidebarWidths SidebarWidth;

            public TextFormat(int rows, NGPluginParagraphText.SidebarModes sidebarMode, NGPluginParagraphText.SidebarPlacements sidebarPlacement, NGPluginParagraphText.SidebarWidths sidebarWidth)
            {
                Rows = rows;
                SidebarMode = sidebarMode;
                SidebarPlacement = sidebarPlacement;
                SidebarWidth = sidebarWidth;
            }

            /// <summary>
            /// Fallback used whenever the data string is malformed: one bar, no sidebar, and the
            /// same placement and width defaults that are passed to StringToEnum during parsing.
            /// </summary>
            public static TextFormat Default { get { return new TextFormat(1, NGPluginParagraphText.SidebarModes.None, NGPluginParagraphText.SidebarPlacements.Right, NGPluginParagraphText.SidebarWidths.Medium); } }
        }

        /// <summary>
        /// The change callback forwards both the old and the new string to Update, which does the
        /// rebuild; the registered default value is the empty string.
        /// </summary>
        public static readonly DependencyProperty PreviewDataProperty = DependencyProperty.Register("PreviewData", typeof(string), typeof(Preview), new UIPropertyMetadata("", (s, e) => {
            ((Preview) s).Update((string) e.OldValue, (string) e.NewValue);
        }));
        public string PreviewData
        {
            get { return (string) GetValue(PreviewDataProperty); }
            set { SetValue(PreviewDataProperty, value); }
        }

        /// <summary>
        /// Rebuilds everything for each distinct value, clearing children and columns first so that
        /// no element or column from the previous layout survives.
        /// </summary>
        private void Update(string oldData, string newData)
        {
            if (oldData != newData)
            {
                // Create preview parameters from text string
                TextFormat textFormat = PreviewDataToTextFormat(newData);
                // Clear grid
                Children.Clear();
                ColumnDefinitions.Clear();
                // Create main text preview
                UIElement mainText = CreateMainTextPreview(textFormat.Rows);
                Children.Add(mainText);
                // Create sidebar preview
                UIElement sidebar = null;
                // Only Picture and Text produce a sidebar; None or any other mode leaves just the
                // main text, which fills the whole grid because the columns were cleared.
                switch (textFormat.SidebarMode)
                {
                    case NGPluginParagraphText.SidebarModes.Picture:
                        sidebar = new SidebarPicturePreview();
                        Children.Add(sidebar);
                        break;

                    case NGPluginParagraphText.SidebarModes.Text:
                        sidebar = CreateTextSidebar(textFormat.SidebarMode, textFormat.SidebarWidth);
                        Children.Add(sidebar);
                        break;
                }
                // Place columns
                if (sidebar != null)
                {
                    // The main text column is fixed at 4 stars and the sidebar column gets 1 to 4
                    // stars. For example, Medium gives 2, so the sidebar takes 2 of 6 parts, one
                    // third of the width. Left mirrors Right by swapping the column order and the
                    // indexes.
                    switch (textFormat.SidebarPlacement)
                    {
                        case NGPluginParagraphText.SidebarPlacements.Right:
                            ColumnDefinition dummyColumnRight = new ColumnDefinition();
                            dummyColumnRight.Width = new GridLength(4, GridUnitType.Star);
                            ColumnDefinition sidebarColumnRight = new ColumnDefinition();
                            sidebarColumnRight.Width = new GridLength(SidebarWidthToInt(textFormat.SidebarWidth), GridUnitType.Star);
                            ColumnDefinitions.Add(dummyColumnRight);
                            ColumnDefinitions.Add(sidebarColumnRight);
                            // These column indexes must match the order in which the definitions
                            // were added just above.
                            SetColumn(sidebar, 1);
                            SetColumn(mainText, 0);
                            break;

                        case NGPluginParagraphText.SidebarPlacements.Left:
                            ColumnDefinition sidebarColumnLeft = new ColumnDefinition();
                            sidebarColumnLeft.Width = new GridLength(SidebarWidthToInt(textFormat.SidebarWidth), GridUnitType.Star);
                            ColumnDefinition dummyColumnLeft = new ColumnDefinition();
                            dummyColumnLeft.Width = new GridLength(4, GridUnitType.Star);
                            ColumnDefinitions.Add(sidebarColumnLeft);
                            ColumnDefinitions.Add(dummyColumnLeft);
                            SetColumn(sidebar, 0);
                            SetColumn(mainText, 1);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a fixed three-bar placeholder. The bars stretch to the column width, so the width
        /// setting shows only through the column's star share.
        /// </summary>
        private StackPanel CreateTextSidebar(NGPluginParagraphText.SidebarModes sidebarMode, NGPluginParagraphText.SidebarWidths sidebarWidth)
        {
            StackPanel stackPanelSidebar = new StackPanel();
            stackPanelSidebar.Margin = new Thickness(3, 0, 0, 3);
            for (int I = 0; I < 3; I++)
            {
                Rectangle rectangle = new Rectangle();
                // FindResource throws if the key cannot be resolved, so this brush resource must
                // be reachable from wherever the preview is hosted.
                rectangle.Fill = (Brush) FindResource("genericGrayLight");
                rectangle.Margin = new Thickness(2);
                rectangle.Height = 12;
                stackPanelSidebar.Children.Add(rectangle);
            }
            return stackPanelSidebar;
        }

        /// <summary>
        /// Converts the width setting into the star weight of the sidebar column, measured against
        /// the main column's fixed weight of 4; unrecognised values fall back to Medium's weight of
        /// 2.
        /// </summary>
        private int SidebarWidthToInt(NGPluginParagraphText.SidebarWidths sidebarWidth)
        {
            switch (sidebarWidth)
            {
                case NGPluginParagraphText.SidebarWidths.Small:
                    return 1;

                case NGPluginParagraphText.SidebarWidths.Medium:
                    return 2;

                case NGPluginParagraphText.SidebarWidths.Large:
                    return 3;

                case NGPluginParagraphText.SidebarWidths.VeryLarge:
                    return 4;

                default:
                    return 2;
            }
        }

        /// <summary>
        /// Adds one 12-pixel bar per row; a zero or negative row count leaves the panel empty.
        /// </summary>
        private StackPanel CreateMainTextPreview(int rows)
        {
            StackPanel stackPanelMainText = new StackPanel();
            for (int I = 0; I < rows; I++)
            {
                Rectangle rectangle = new Rectangle();
                rectangle.Fill = (Brush) FindResource("genericGrayLight");
                rectangle.Margin = new Thickness(2);
                rectangle.Height = 12;
                stackPanelMainText.Children.Add(rectangle);
            }
            return stackPanelMainText;
        }

        /// <summary>
        /// Expects exactly four comma-separated fields: row count, sidebar mode, placement and
        /// width. For example, "3,Text,Left,Large" yields three rows with a text sidebar on the
        /// left weighted 3. A wrong field count or a non-numeric row count returns Default as a
        /// whole, while each enum field is converted on its own with its own default as the
        /// fallback.
        /// </summary>
        private TextFormat PreviewDataToTextFormat(string previewData)
        {
            string[] parameters = previewData.Split(',');
            if (parameters.Length != 4) return TextFormat.Default;
            int rows;
            if (!int.TryParse(parameters[0], out rows)) return TextFormat.Default;
            NGPluginParagraphText.SidebarModes sidebarMode = ZalvaRo.NG.StringToEnum(parameters[1], NGPluginParagraphText.SidebarModes.None);
            NGPluginParagraphText.SidebarPlacements sidebarPlacement = ZalvaRo.NG.StringToEnum(parameters[2], NGPluginParagraphText.SidebarPlacements.Right);
            NGPluginParagraphText.SidebarWidths sidebarWidth = ZalvaRo.NG.StringToEnum(parameters[3], NGPluginParagraphText.SidebarWidths.Medium);

            return new TextFormat(rows, sidebarMode, sidebarPlacement, sidebarWidth);
        }

        public Preview()
        {
            // The old value "*" differs from the empty string, so the equality check in Update
            // passes and the grid is built once at construction. The empty data splits into a
            // single field and so yields the Default layout. This is needed because assigning
            // PreviewData its default value would not raise the change callback.
            Update("*", "");
        }
    }
}
