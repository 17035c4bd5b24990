/*
 * Lays out one month as a grid of 31 day radio buttons under a row of weekday labels, with Monday
 * in the first column, and keeps the checked button in step with Day. Changing Month or Year
 * reruns the layout, which places, shows or collapses the buttons, refreshes the event markers
 * from CalendarEvents and re-checks the day. Changing Day only re-checks. Clicking or checking a
 * button writes its day back to Day, and every re-check raises the bubbling DateChanged event.
 * Double-clicking a button raises EventDoubleClicked.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace NGPluginParagraphCalendarNS
{
    public class GridMonth : Grid
    {
        /// <summary>
        /// Holds the fixed 31 buttons, with index = day − 1. They are created once and reused for
        /// every month; days past the month's length are collapsed.
        /// </summary>
        RadioButtonDay[] dayButtons;

        #region Properties
        /// <summary>
        /// Raised at the end of each UpdateCheckedDay, so it fires on every layout run and every
        /// Day change, not only on user clicks.
        /// </summary>
        public static readonly RoutedEvent DateChangedEvent = EventManager.RegisterRoutedEvent("DateChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(GridMonth));
        public event RoutedEventHandler DateChanged { add { AddHandler(DateChangedEvent, value); } remove { RemoveHandler(DateChangedEvent, value); } }

        /// <summary>
        /// The args carry this grid as their source, not the button, so handlers read Day for the
        /// date.
        /// </summary>
        public static readonly RoutedEvent EventDoubleClickedEvent = EventManager.RegisterRoutedEvent("EventDoubleClicked", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(GridMonth));
        public event RoutedEventHandler EventDoubleClicked { add { AddHandler(EventDoubleClickedEvent, value); } remove { RemoveHandler(EventDoubleClickedEvent, value); } }

        /// <summary>
        /// Every change reruns UpdateGrid. A value outside 1–12 makes DateTime.DaysInMonth throw
        /// there. Setting Month and then Year lays the grid out twice.
        /// </summary>
        public static readonly DependencyProperty MonthProperty = DependencyProperty.Register(nameof(Month), typeof(int), typeof(GridMonth), new UIPropertyMetadata(1, delegate (DependencyObject s, DependencyPropertyChangedEventArgs e) { ((GridMonth)s).UpdateGrid(); }));
        [System.ComponentModel.Category("Common Properties")]
        public int Month
        {
            get { return (int)GetValue(MonthProperty); }
            set { SetValue(MonthProperty, value); }
        }

        /// <summary>
        /// The default of 2000, together with Month 1, makes a fresh grid show January 2000. The
        /// value must stay within DateTime's 1–9999 range.
        /// </summary>
        public static readonly DependencyProperty YearProperty = DependencyProperty.Register(nameof(Year), typeof(int), typeof(GridMonth), new UIPropertyMetadata(2000, delegate (DependencyObject s, DependencyPropertyChangedEventArgs e) { ((GridMonth)s).UpdateGrid(); }));
        [System.ComponentModel.Category("Common Properties")]
        public int Year
        {
            get { return (int)GetValue(YearProperty); }
            set { SetValue(YearProperty, value); }
        }

        /// <summary>
        /// A change only re-checks the buttons. A value above the month's length is clamped to the
        /// last day, but a value below 1 is kept and leaves every button unchecked.
        /// </summary>
        public static readonly DependencyProperty DayProperty = DependencyProperty.Register(nameof(Day), typeof(int), typeof(GridMonth), new UIPropertyMetadata(1, delegate (DependencyObject s, DependencyPropertyChangedEventArgs e) { ((GridMonth)s).UpdateCheckedDay(); }));
        [System.ComponentModel.Category("Common Properties")]
        public int Day
        {
            get { return (int)GetValue(DayProperty); }
            set { SetValue(DayProperty, value); }
        }

        /// <summary>
        /// This callback fires only when the collection instance is replaced. Adding or removing
        /// items refreshes nothing unless UpdateDayMarkers is called.
        /// </summary>
        public static readonly DependencyProperty CalendarEventsProperty = DependencyProperty.Register(nameof(CalendarEvents), typeof(ObservableCollection<CalendarEvent>), typeof(GridMonth), new UIPropertyMetadata(null, delegate (DependencyObject s, DependencyPropertyChangedEventArgs e) { ((GridMonth)s).UpdateDayMarkers(); }));
        [System.ComponentModel.Category("Common Properties")]
        public ObservableCollection<CalendarEvent> CalendarEvents
        {
            get { return (ObservableCollection<CalendarEvent>)GetValue(CalendarEventsProperty); }
            set { SetValue(CalendarEventsProperty, value); }
        }


        #endregion

        public GridMonth()
        {
            for (int c = 0; c < 7; c++)
            {
                ColumnDefinitions.Add(new ColumnDefinition());
            }
            // Row 0 sizes to the header labels, and rows 1–6 share the rest. Six rows suffice: a
            // 31-day month that starts on Sunday (column 6) ends with days 30 and 31 in row 6.
            RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1.0, GridUnitType.Auto) });

            for (int r = 0; r < 6; r++)
            {
                RowDefinitions.Add(new RowDefinition());
            }

            // Child order sets drawing order, so the gray back stays behind the buttons and the
            // separators show over them. The explicit UpdateGrid does the first layout, since
            // default values fire no callback.
            CreateWeekDayHeaders();
            CreateGrayBack();
            CreateDayButtons();
            CreateHorizontalSeparators();
            CreateVerticalSeparator();
            UpdateGrid();
            // The Checked and double-click handlers are attached here and detached on Unloaded, so
            // re-adding the grid to a tree does not stack them.
            Loaded += GridMonth_Loaded;
            Unloaded += GridMonth_Unloaded;
        }

        private void CreateGrayBack()
        {
            // A near-white panel over rows 1–6, placed behind the day buttons.
            Border grayBack = new Border()
            {
                Background = new SolidColorBrush(Color.FromRgb(250, 250, 250))
            };
            Grid.SetRow(grayBack, 1);
            Grid.SetColumnSpan(grayBack, 7);
            Grid.SetRowSpan(grayBack, 6);

            Children.Add(grayBack);

        }

        private void GridMonth_Unloaded(object sender, RoutedEventArgs e)
        {
            for (int r = 0; r < 31; r++)
            {
                dayButtons[r].Checked -= GridMonth_Checked;
                dayButtons[r].MouseDoubleClick -= GridMonth_MouseDoubleClick;
            }
        }

        private void GridMonth_Loaded(object sender, RoutedEventArgs e)
        {
            for (int r = 0; r < 31; r++)
            {
                dayButtons[r].Checked += GridMonth_Checked;
                dayButtons[r].MouseDoubleClick += GridMonth_MouseDoubleClick;
            }
        }

        private void GridMonth_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            RaiseEvent(new RoutedEventArgs(GridMonth.EventDoubleClickedEvent, this));
        }

        /// <summary>
        /// This also runs when UpdateCheckedDay checks a button. In that case rb.Day already equals
        /// Day, so the set changes nothing and does not loop.
        /// </summary>
        private void GridMonth_Checked(object sender, RoutedEventArgs e)
        {
            RadioButtonDay rb = sender as RadioButtonDay;
            if (rb != null)
            {
                this.Day = rb.Day;
            }
        }
         

        /// <summary>
        /// The buttons start collapsed and unplaced; UpdateGrid assigns their rows, columns and
        /// visibility. The Click handler stays attached for the grid's whole lifetime.
        /// </summary>
        private void CreateDayButtons()
        {
            dayButtons = new RadioButtonDay[31];
            for (int r = 0; r < 31; r++)
            {
                var radiobutton = new RadioButtonDay()
                {
                    Day = r + 1,
                    Visibility = Visibility.Collapsed
                };
                radiobutton.Click += dayButton_Click;
                dayButtons[r] = radiobutton;
                Children.Add(radiobutton);
            }


        }

        private void dayButton_Click(object sender, RoutedEventArgs e)
        {
            RadioButtonDay rb = sender as RadioButtonDay;
            if (rb != null)
            {
                this.Day = rb.Day;
            }
        }

        /// <summary>
        /// column starts at −1 as a marker. The first day takes its column from its weekday, and
        /// each later day moves one column right, wrapping to the next row after column 6. Example:
        /// January 2000 begins on a Saturday, so day 1 is at row 1, column 5, and day 3 is at row
        /// 2, column 0.
        /// </summary>
        private void UpdateGrid()
        {
            int column = -1;
            int row = 1;
            for (int r = 1; r <= 31; r++)
            {
                if (r <= DateTime.DaysInMonth(Year, Month)) //If days must be visible
                {
                    DateTime date = new DateTime(Year, Month, r);
                    if (column == -1)
                    {
                        column = GetColumn(date.DayOfWeek);
                    }
                    SetRow(dayButtons[r - 1], row);
                    SetColumn(dayButtons[r - 1], column);
                    dayButtons[r - 1].Visibility = Visibility.Visible;
                    // Every visible button is unchecked here; UpdateCheckedDay below re-checks
                    // only the one for Day.
                    dayButtons[r - 1].IsChecked = false;
                }
                else //Day is not needed
                {
                    dayButtons[r - 1].Visibility = Visibility.Collapsed;
                }
                column++;
                if (column > 6)
                {
                    column = 0;
                    row++;
                }
            }
            // UpdateCheckedDay runs last so that Day is clamped against the new month length.
            UpdateDayMarkers();
            UpdateCheckedDay();
        }

        /// <summary>
        /// For each day, checks every event with IsVisibleOn. HasEvent becomes true if any event
        /// matches, and the highest code among the matches becomes ColorCode. If CalendarEvents is
        /// null, the earlier markers remain.
        /// </summary>
        public void UpdateDayMarkers()
        {
            if (CalendarEvents != null)
            {
                for (int day = 0; day < DateTime.DaysInMonth(Year, Month); day++)
                {
                    bool hasEvent = false;
                    int colorCode = 0;
                    foreach (var item in CalendarEvents)
                    {
                        if (item.IsVisibleOn(Year, Month, day + 1))
                        {
                            hasEvent = true;
                            colorCode = Math.Max(colorCode, (int)item.ColorCode);
                        }
                    }
                    dayButtons[day].HasEvent = hasEvent;

                    // A highest code of 0 leaves the button's previous ColorCode in place.
                    if (colorCode > 0)
                        dayButtons[day].ColorCode = (ColorCodes)colorCode;
                }
            }
        }
        /// <summary>
        /// If the clamp changes Day, the callback re-enters this method first. Example: Day 31 and
        /// a switch to February 2001 set Day to 28 and raise DateChanged twice.
        /// </summary>
        private void UpdateCheckedDay()
        {
            this.Day = Math.Min(DateTime.DaysInMonth(Year, Month), Day);
            for (int r = 0; r < 31; r++)
            {
                dayButtons[r].IsChecked = (Day == r + 1);
            }
            RaiseEvent(new RoutedEventArgs(GridMonth.DateChangedEvent, this));
        }

        /// <summary>
        /// Sunday falls to the default case and gets column 6. Header label i sits in column i, so
        /// DaysShort must use this same Monday-first order.
        /// </summary>
        private int GetColumn(DayOfWeek dayOfWeek)
        {
            switch (dayOfWeek)
            {
                case DayOfWeek.Monday:
                    return 0;
                case DayOfWeek.Tuesday:
                    return 1;
                case DayOfWeek.Wednesday:
                    return 2;
                case DayOfWeek.Thursday:
                    return 3;
                case DayOfWeek.Friday:
                    return 4;
                case DayOfWeek.Saturday:
                    return 5;
                default:
                    return 6;
            }
        }

        /// <summary>
        /// Draws right edges on columns 0–5 over rows 1–6 only.
        /// </summary>
        private void CreateVerticalSeparator() //Add separators between the days
        {
            for (int i = 0; i < 6; i++)
            {
                Border separator = new Border() { BorderThickness = new Thickness(0, 0, 1, 0), BorderBrush = Brushes.LightGray };
                Grid.SetRowSpan(separator, 6); //Span over 6 rows
                Grid.SetColumn(separator, i);
                Grid.SetRow(separator, 1);
                Children.Add(separator);

            }
        }

        /// <summary>
        /// Draws bottom edges on rows 0–5, which puts the first line under the headers and none
        /// under row 6.
        /// </summary>
        private void CreateHorizontalSeparators()
        {
            for (int i = 0; i < 6; i++)
            {
                Border separator = new Border() { BorderThickness = new Thickness(0, 0, 0, 1), BorderBrush = Brushes.LightGray };
                Grid.SetColumnSpan(separator, 7);
                Grid.SetRow(separator, i);
                Children.Add(separator);
            }
        }

        private void CreateWeekDayHeaders()
        {
            for (int i = 0; i < 7; i++)
            {
                // These labels sit in the Auto row 0, so their 12-unit top and bottom margins set
                // that row's height.
                TextBlock weekDayHeader = new TextBlock() { Text = PluginResources.Instance.DaysShort[i], Margin = new Thickness(0, 12, 0, 12), HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
                Grid.SetColumn(weekDayHeader, i);
                Children.Add(weekDayHeader);
            }
        }
    }
}
