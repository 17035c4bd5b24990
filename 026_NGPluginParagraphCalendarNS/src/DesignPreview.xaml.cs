/*
 * Draws a fixed sample month on a 7×7 grid so that the calendar's colour settings can be
 * previewed. Each colour is a Color dependency property. The constructor builds the grid
 * definitions, the weekday headers, 31 numbered day cells and the separator lines, and binds every
 * background, foreground and border to one of those properties through one shared converter.
 * Because of these bindings, a change to a property repaints the matching parts at once. The
 * cell's position decides which cells show the event, green, orange, red and selected colours; no
 * real date does.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace NGPluginParagraphCalendarNS
{
    /// <summary>
    /// Interaktionslogik für DesignPreview.xaml
    /// </summary>
    public partial class DesignPreview : UserControl
    {
        #region Properties

        /// <summary>
        /// Default is white. It is the background of every day cell outside the special positions
        /// and of every weekday header cell. The Category attribute groups the property under that
        /// heading in a designer's property grid.
        /// </summary>
        public static readonly DependencyProperty BackColorDayProperty = DependencyProperty.Register(nameof(BackColorDay), typeof(Color), typeof(DesignPreview), new UIPropertyMetadata(Color.FromRgb(255, 255, 255)));
        [System.ComponentModel.Category("Common Properties")]
        public Color BackColorDay
        {
            get { return (Color)GetValue(BackColorDayProperty); }
            set { SetValue(BackColorDayProperty, value); }
        }

        /// <summary>
        /// Default is dark gray (68,68,68). It is the text colour of ordinary day cells and of the
        /// weekday header labels.
        /// </summary>
        public static readonly DependencyProperty FontColorDayProperty = DependencyProperty.Register(nameof(FontColorDay), typeof(Color), typeof(DesignPreview), new UIPropertyMetadata(Color.FromRgb(68, 68, 68)));
        [System.ComponentModel.Category("Common Properties")]
        public Color FontColorDay
        {
            get { return (Color)GetValue(FontColorDayProperty); }
            set { SetValue(FontColorDayProperty, value); }
        }

        /// <summary>
        /// Background of the six event cells, which are days 4, 13, 14, 15, 24 and 26 in
        /// CreateCells.
        /// </summary>
        public static readonly DependencyProperty BackColorEventProperty = DependencyProperty.Register(nameof(BackColorEvent), typeof(Color), typeof(DesignPreview), new UIPropertyMetadata(Color.FromRgb(68, 68, 68)));
        [System.ComponentModel.Category("Common Properties")]
        public Color BackColorEvent
        {
            get { return (Color)GetValue(BackColorEventProperty); }
            set { SetValue(BackColorEventProperty, value); }
        }

        public static readonly DependencyProperty FontColorEventProperty = DependencyProperty.Register(nameof(FontColorEvent), typeof(Color), typeof(DesignPreview), new UIPropertyMetadata(Color.FromRgb(255, 255, 255)));
        [System.ComponentModel.Category("Common Properties")]
        public Color FontColorEvent
        {
            get { return (Color)GetValue(FontColorEventProperty); }
            set { SetValue(FontColorEventProperty, value); }
        }

        /// <summary>
        /// Background of the single green cell, day 20.
        /// </summary>
        public static readonly DependencyProperty BackColorGreenProperty = DependencyProperty.Register(nameof(BackColorGreen), typeof(Color), typeof(DesignPreview), new UIPropertyMetadata(Color.FromRgb(77, 186, 29)));
        [System.ComponentModel.Category("Common Properties")]
        public Color BackColorGreen
        {
            get { return (Color)GetValue(BackColorGreenProperty); }
            set { SetValue(BackColorGreenProperty, value); }
        }

        public static readonly DependencyProperty FontColorGreenProperty = DependencyProperty.Register(nameof(FontColorGreen), typeof(Color), typeof(DesignPreview), new UIPropertyMetadata(Color.FromRgb(255, 255, 255)));
        [System.ComponentModel.Category("Common Properties")]
        public Color FontColorGreen
        {
            get { return (Color)GetValue(FontColorGreenProperty); }
            set { SetValue(FontColorGreenProperty, value); }
        }

        /// <summary>
        /// Background of the single orange cell, day 18.
        /// </summary>
        public static readonly DependencyProperty BackColorOrangeProperty = DependencyProperty.Register(nameof(BackColorOrange), typeof(Color), typeof(DesignPreview), new UIPropertyMetadata(Color.FromRgb(77, 186, 29)));
        [System.ComponentModel.Category("Common Properties")]
        public Color BackColorOrange
        {
            get { return (Color)GetValue(BackColorOrangeProperty); }
            set { SetValue(BackColorOrangeProperty, value); }
        }

        public static readonly DependencyProperty FontColorOrangeProperty = DependencyProperty.Register(nameof(FontColorOrange), typeof(Color), typeof(DesignPreview), new UIPropertyMetadata(Color.FromRgb(255, 255, 255)));
        [System.ComponentModel.Category("Common Properties")]
        public Color FontColorOrange
        {
            get { return (Color)GetValue(FontColorOrangeProperty); }
            set { SetValue(FontColorOrangeProperty, value); }
        }

        /// <summary>
        /// Background of the single red cell, day 21.
        /// </summary>
        public static readonly DependencyProperty BackColorRedProperty = DependencyProperty.Register(nameof(BackColorRed), typeof(Color), typeof(DesignPreview), new UIPropertyMetadata(Color.FromRgb(77, 186, 29)));
        [System.ComponentModel.Category("Common Properties")]
        public Color BackColorRed
        {
            get { return (Color)GetValue(BackColorRedProperty); }
            set { SetValue(BackColorRedProperty, value); }
        }

        public static readonly DependencyProperty FontColorRedProperty = DependencyProperty.Register(nameof(FontColorRed), typeof(Color), typeof(DesignPreview), new UIPropertyMetadata(Color.FromRgb(255, 255, 255)));
        [System.ComponentModel.Category("Common Properties")]
        public Color FontColorRed
        {
            get { return (Color)GetValue(FontColorRedProperty); }
            set { SetValue(FontColorRedProperty, value); }
        }

        /// <summary>
        /// Default is black. It is the background of the cell drawn as the selected day, day 8.
        /// </summary>
        public static readonly DependencyProperty BackColorSelectedProperty = DependencyProperty.Register(nameof(BackColorSelected), typeof(Color), typeof(DesignPreview), new UIPropertyMetadata(Color.FromRgb(0, 0, 0)));
        [System.ComponentModel.Category("Common Properties")]
        public Color BackColorSelected
        {
            get { return (Color)GetValue(BackColorSelectedProperty); }
            set { SetValue(BackColorSelectedProperty, value); }
        }

        public static readonly DependencyProperty FontColorSelectedProperty = DependencyProperty.Register(nameof(FontColorSelected), typeof(Color), typeof(DesignPreview), new UIPropertyMetadata(Color.FromRgb(255, 255, 255)));
        [System.ComponentModel.Category("Common Properties")]
        public Color FontColorSelected
        {
            get { return (Color)GetValue(FontColorSelectedProperty); }
            set { SetValue(FontColorSelectedProperty, value); }
        }



        /// <summary>
        /// Colour source for all vertical and horizontal separator lines. Default is light gray
        /// (211,211,211).
        /// </summary>
        public static readonly DependencyProperty CalendarBorderColorProperty = DependencyProperty.Register(nameof(CalendarBorderColor), typeof(Color), typeof(DesignPreview), new UIPropertyMetadata(Color.FromRgb(211, 211, 211)));
        [System.ComponentModel.Category("Common Properties")]
        public Color CalendarBorderColor
        {
            get { return (Color)GetValue(CalendarBorderColorProperty); }
            set { SetValue(CalendarBorderColorProperty, value); }
        }



        public static readonly DependencyProperty ColorInactiveProperty = DependencyProperty.Register(nameof(ColorInactive), typeof(Color), typeof(DesignPreview), new UIPropertyMetadata(Color.FromRgb(238, 238, 238)));
        [System.ComponentModel.Category("Common Properties")]
        public Color ColorInactive
        {
            get { return (Color)GetValue(ColorInactiveProperty); }
            set { SetValue(ColorInactiveProperty, value); }
        }
        #endregion

        /// <summary>
        /// One converter instance shared by every binding this control creates.
        /// </summary>
        ColorToSolidColorBrushConverter brushConverter;

        public DesignPreview()
        {
            InitializeComponent();
            // Must run before the Create calls, because each binding made there captures
            // brushConverter when it is created. A null converter would leave the Color values
            // unconverted for the Brush properties.
            brushConverter = new ColorToSolidColorBrushConverter();

            CreateColumns();
            CreateRows();
            CreateWeekDayHeaders();
            CreateCells();
            // The separators are added last. They share cells with the day borders, so they come
            // later in Children and are drawn on top of the cell backgrounds.
            CreateVerticalSeparators();
            CreateHorizontalSeparators();
        }

        /// <summary>
        /// Walks the 42 cells of rows 1–6 in reading order. cellCounter is the 1-based cell index,
        /// and only cells 7 to 37 get a Border, which gives 31 days with day = cellCounter − 6.
        /// </summary>
        private void CreateCells()
        {
            int dayCounter = 1;
            int cellCounter = 0;
            for (int row = 1; row < 7; row++)
            {
                for (int column = 0; column < 7; column++)
                {
                    cellCounter++;
                    // Example: cell 7 is row 1, column 6, so day 1 falls in the last column. Cell
                    // 37 is row 6, column 1, which is day 31. Cells 38–42 stay empty.
                    if (cellCounter > 6 && cellCounter < 38) //Create cells only if they are needed
                    {
                        Border b = new Border();
                        TextBlock textBlock = new TextBlock();
                        textBlock.Text = dayCounter.ToString();
                        textBlock.HorizontalAlignment = HorizontalAlignment.Center;
                        textBlock.VerticalAlignment = VerticalAlignment.Center;
                        dayCounter++;
                        b.Child = textBlock;

                        // The cases are cell numbers, not days; subtract 6 to get the day shown.
                        // So 10, 19, 20, 21, 30 and 32 are days 4, 13, 14, 15, 24 and 26.
                        switch (cellCounter) //Background color for event cells
                        {
                            case 10:
                            case 19:
                            case 20:
                            case 21:
                            case 30:
                            case 32:
                                // Source = this makes the binding follow this control's own
                                // property. A later change of BackColorEvent therefore repaints
                                // these cells without rebuilding the grid.
                                b.SetBinding(BackgroundProperty, new Binding(nameof(BackColorEvent)) { Source = this, Converter = brushConverter });
                                textBlock.SetBinding(ForegroundProperty, new Binding(nameof(FontColorEvent)) { Source = this, Converter = brushConverter });
                                break;
                            // Cell 26 is day 20. Below, cell 24 is day 18, cell 27 is day 21 and
                            // cell 14 is day 8.
                            case 26:
                                b.SetBinding(BackgroundProperty, new Binding(nameof(BackColorGreen)) { Source = this, Converter = brushConverter });
                                textBlock.SetBinding(ForegroundProperty, new Binding(nameof(FontColorGreen)) { Source = this, Converter = brushConverter });
                                break;
                            case 24:
                                b.SetBinding(BackgroundProperty, new Binding(nameof(BackColorOrange)) { Source = this, Converter = brushConverter });
                                textBlock.SetBinding(ForegroundProperty, new Binding(nameof(FontColorOrange)) { Source = this, Converter = brushConverter });
                                break;
                            case 27:
                                b.SetBinding(BackgroundProperty, new Binding(nameof(BackColorRed)) { Source = this, Converter = brushConverter });
                                textBlock.SetBinding(ForegroundProperty, new Binding(nameof(FontColorRed)) { Source = this, Converter = brushConverter });
                                break;
                            case 14:
                                b.SetBinding(BackgroundProperty, new Binding(nameof(BackColorSelected)) { Source = this, Converter = brushConverter });
                                textBlock.SetBinding(ForegroundProperty, new Binding(nameof(FontColorSelected)) { Source = this, Converter = brushConverter });
                                break;
                            default:
                                b.SetBinding(BackgroundProperty, new Binding(nameof(BackColorDay)) { Source = this, Converter = brushConverter });
                                textBlock.SetBinding(ForegroundProperty, new Binding(nameof(FontColorDay)) { Source = this, Converter = brushConverter });
                                break;
                        }
                        Grid.SetColumn(b, column);
                        // The row comes from the loop (1–6), which leaves row 0 to the weekday
                        // headers.
                        Grid.SetRow(b, row);
                        calendarGrid.Children.Add(b);
                    }
                }
            }
        }

        /// <summary>
        /// Seven equal star rows: row 0 holds the weekday headers and rows 1–6 hold the day cells,
        /// so the header row is as tall as a day row.
        /// </summary>
        private void CreateRows()
        {
            for (int c = 0; c < 7; c++)
            {
                calendarGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            }
        }

        /// <summary>
        /// Seven equal star columns, one per weekday.
        /// </summary>
        private void CreateColumns()
        {
            for (int c = 0; c < 7; c++)
            {
                calendarGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            }
        }

        /// <summary>
        /// Draws a 1-pixel right edge on columns 0–5 only, so no line sits on the outer right side.
        /// Each line starts at row 1 and spans the six day rows, which leaves the header row
        /// without vertical lines.
        /// </summary>
        private void CreateVerticalSeparators()
        {
            for (int i = 0; i < 6; i++)
            {
                Border separator = new Border() { BorderThickness = new Thickness(0, 0, 1, 0) };
                separator.SetBinding(BorderBrushProperty, new Binding(nameof(CalendarBorderColor)) { Source = this, Converter = brushConverter });
                Grid.SetRowSpan(separator, 6);
                Grid.SetColumn(separator, i);
                Grid.SetRow(separator, 1);
                calendarGrid.Children.Add(separator);

            }
        }

        /// <summary>
        /// Draws a bottom edge on rows 0–5 across all seven columns. The first line separates the
        /// headers from the days, and no line is drawn under row 6.
        /// </summary>
        private void CreateHorizontalSeparators()
        {
            for (int i = 0; i < 6; i++)
            {
                Border separator = new Border() { BorderThickness = new Thickness(0, 0, 0, 1), BorderBrush = Brushes.LightGray };
                // SetBinding replaces the LightGray local value set on the line above, so the line
                // colour follows CalendarBorderColor.
                separator.SetBinding(BorderBrushProperty, new Binding(nameof(CalendarBorderColor)) { Source = this, Converter = brushConverter });
                Grid.SetColumnSpan(separator, 7);
                Grid.SetRow(separator, i);
                calendarGrid.Children.Add(separator);
            }
        }

        /// <summary>
        /// Fills row 0 (the default Grid.Row) with one label per column, reading DaysShort at
        /// indexes 0 to 6. Each label sits in a Border whose background follows BackColorDay, so
        /// the header row takes the day colours.
        /// </summary>
        private void CreateWeekDayHeaders()
        {
            for (int i = 0; i < 7; i++)
            {
                Border placeholder = new Border();
                TextBlock weekDayHeader = new TextBlock() { Text = PluginResources.Instance.DaysShort[i], Margin = new Thickness(0, 12, 0, 12), HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
                weekDayHeader.SetBinding(ForegroundProperty, new Binding(nameof(FontColorDay)) { Source = this, Converter = brushConverter });
                placeholder.SetBinding(BackgroundProperty, new Binding(nameof(BackColorDay)) { Source = this, Converter = brushConverter });
                placeholder.Child = weekDayHeader;
                Grid.SetColumn(placeholder, i);
                calendarGrid.Children.Add(placeholder);
            }
        }



    }



}
