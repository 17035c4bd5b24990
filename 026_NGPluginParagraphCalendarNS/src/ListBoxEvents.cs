/*
 * A list box that shows only the CalendarEvents visible on the day named by Year, Month and Day,
 * through a CollectionViewSource filter that is re-run when any of the three changes. Routed
 * commands bound in the constructor add, edit, delete, copy, cut, paste and paste-link events, and
 * each data change bubbles RequestRefresh. Copy writes two custom clipboard formats: an XML list
 * of events, which Paste reads back as new single events, and a list of ids, which PasteLink uses
 * to add the shown day to existing events.
 */
using Microsoft.Win32;
using ZalvaRo;
using ZalvaRo.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Xml.Linq;

namespace NGPluginParagraphCalendarNS
{
    public class ListBoxEvents : ListBox
    {
        /// <summary>
        /// CanPaste and CanPasteLink check for these same format names, so copy and paste only meet
        /// when the strings match.
        /// </summary>
        private const string FormatClipboard = "NGPluginParagraphCalendarEvent";
        private const string FormatClipboardLink = "NGPluginParagraphCalendarEventLink";

        #region RoutedEvents

        /// <summary>
        /// Bubbles to ancestors after add, edit, delete, cut, paste, paste link, delete all and
        /// delete obsolete change data. DeleteItems raises it once per removed event.
        /// </summary>
        public static readonly RoutedEvent RequestRefreshEvent = EventManager.RegisterRoutedEvent("RequestRefresh", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ListBoxEvents));
        public event RoutedEventHandler RequestRefresh
        {
            add { AddHandler(RequestRefreshEvent, value); }
            remove { RemoveHandler(RequestRefreshEvent, value); }
        }

        #endregion

        #region Dependency properties

        /// <summary>
        /// Each change re-filters the view, so setting Year, Month and Day runs the filter three
        /// times. AddItem, Paste and PasteLink build a DateTime from the three values, which throws
        /// ArgumentOutOfRangeException unless they form a valid date at that moment, for example
        /// Month 2 with Day 30.
        /// </summary>
        public static readonly DependencyProperty YearProperty = DependencyProperty.Register("Year", typeof(int), typeof(ListBoxEvents), new UIPropertyMetadata(2000, (s, e) => ((ListBoxEvents)s).UpdateFilter()));
        [Category("Common Properties")]
        public int Year
        {
            get { return (int)GetValue(YearProperty); }
            set { SetValue(YearProperty, value); }
        }

        public static readonly DependencyProperty MonthProperty = DependencyProperty.Register("Month", typeof(int), typeof(ListBoxEvents), new UIPropertyMetadata(1, (s, e) => ((ListBoxEvents)s).UpdateFilter()));
        [Category("Common Properties")]
        public int Month
        {
            get { return (int)GetValue(MonthProperty); }
            set { SetValue(MonthProperty, value); }
        }

        public static readonly DependencyProperty DayProperty = DependencyProperty.Register("Day", typeof(int), typeof(ListBoxEvents), new UIPropertyMetadata(1, (s, e) => ((ListBoxEvents)s).UpdateFilter()));
        [Category("Common Properties")]
        public int Day
        {
            get { return (int)GetValue(DayProperty); }
            set { SetValue(DayProperty, value); }
        }
        /// <summary>
        /// Re-runs the filter over every item. Property callbacks fire only on changes after
        /// construction, and by then the constructor has already created the view.
        /// </summary>
        private void UpdateFilter()
        {
            CalendarEventsView.View.Refresh();
        }

        /// <summary>
        /// This property has no change callback. The view's Source is bound once, to the collection
        /// created in the constructor, so only items in that collection are shown.
        /// </summary>
        public static readonly DependencyProperty CalendarEventsProperty = DependencyProperty.Register("CalendarEvents", typeof(ObservableCollection<CalendarEvent>), typeof(ListBoxEvents), new UIPropertyMetadata(null));
        public ObservableCollection<CalendarEvent> CalendarEvents
        {
            get { return (ObservableCollection<CalendarEvent>)GetValue(CalendarEventsProperty); }
            set { SetValue(CalendarEventsProperty, value); }
        }
        public CollectionViewSource CalendarEventsView { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Points the default style key at this type, so a theme style for ListBoxEvents applies
        /// instead of the plain ListBox style.
        /// </summary>
        static ListBoxEvents()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ListBoxEvents), new FrameworkPropertyMetadata(typeof(ListBoxEvents)));
        }
        public ListBoxEvents()
        {
            CommandBindings.Add(new CommandBinding(ListBoxEventsCommands.Add, AddCommand_Executed));
            CommandBindings.Add(new CommandBinding(ListBoxEventsCommands.Edit, EditCommand_Executed, EditCommand_CanExecute));
            CommandBindings.Add(new CommandBinding(ListBoxEventsCommands.Delete, DeleteCommand_Executed, DeleteCommand_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Copy, CopyCommand_Executed, CopyCommand_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Cut, CutCommand_Executed, CopyCommand_CanExecute));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste, PasteCommand_Executed, PasteCommand_CanExecute));
            CommandBindings.Add(new CommandBinding(ListBoxEventsCommands.PasteLink, PasteLinkCommand_Executed, PasteLinkCommand_CanExecute));

            // The collection must exist before the view wraps it. The filter is attached before
            // ItemsSource is set, so the first items shown are already filtered.
            CalendarEvents = new ObservableCollection<CalendarEvent>();
            CalendarEventsView = new CollectionViewSource() { Source = CalendarEvents };
            CalendarEventsView.Filter += new FilterEventHandler(CalendarEventsView_Filter);
            MouseDoubleClick += new MouseButtonEventHandler(ListBoxEvents_MouseDoubleClick);

            ItemsSource = CalendarEventsView.View;
        }

        private void ListBoxEvents_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Find in element clicked is a ListBoxItem:
            if (NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject) is null)
                return;

            EditItem();
        }

        /// <summary>
        /// Every item in the source collection is a CalendarEvent, as the collection's type
        /// requires. An item is accepted only when it is visible on the current Year/Month/Day.
        /// </summary>
        private void CalendarEventsView_Filter(object sender, FilterEventArgs e)
        {
            CalendarEvent calendarEvent = e.Item as CalendarEvent;
            e.Accepted = calendarEvent.IsVisibleOn(Year, Month, Day);
        }

        #endregion

        /// <summary>
        /// Passed to the edit dialog by AddItem and EditItem.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(ListBoxEvents), new UIPropertyMetadata(null));
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        #region Add, delete etc.

        private void AddCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            AddItem();
        }
        private void EditCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            EditItem();
        }
        /// <summary>
        /// Edits SelectedItem only, even when several items are selected. On success the view is
        /// refreshed, because the event's dates may no longer match the shown day, and then
        /// RequestRefresh is raised. A cancelled dialog triggers neither step.
        /// </summary>
        public void EditItem()
        {
            CalendarEvent calendarEvent = SelectedItem as CalendarEvent;
            if (calendarEvent != null)
            {
                if (WindowEditEvent.Show(Session, calendarEvent, this))
                {
                    UpdateFilter();
                    RaiseEvent(new RoutedEventArgs(RequestRefreshEvent, this));
                }
            }
        }
        private void EditCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (SelectedItem != null);
        }
        private void DeleteCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            DeleteItems();
        }

        private void CopyCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            CopyToClipboard(SelectedItems, false);
        }
        private void CutCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            CopyToClipboard(SelectedItems, true);
        }

        /// <summary>
        /// Each event becomes an XML element holding its ToString text, caption and summary. Ids
        /// are collected for Single and Multiple events only, so a Repeat event can be pasted as a
        /// copy but not as a link. The link format is added only when at least one id was
        /// collected, and SetDataObject replaces whatever the clipboard held.
        /// </summary>
        public void CopyToClipboard(IEnumerable items, bool cut)
        {
            XElement root = new XElement("events");
            List<string> links = new List<string>();

            foreach (CalendarEvent calendarEvent in items)
            {
                root.Add(new XElement("event",
                    new XElement("data", calendarEvent.ToString()),
                    new XElement("caption", calendarEvent.Caption),
                    new XElement("summary", calendarEvent.Summary)
                ));
                if (calendarEvent.EventType == CalendarEventTypes.Single || calendarEvent.EventType == CalendarEventTypes.Multiple)
                    links.Add(calendarEvent.Id);
            }

            DataObject data = new DataObject();

            data.SetData(FormatClipboard, root.ToString());
            if (links.Count > 0)
                data.SetData(FormatClipboardLink, links);

            Clipboard.SetDataObject(data);

            // When items is SelectedItems, as it is from the Cut command, removing an event from
            // CalendarEvents also drops it from the view and from SelectedItems. For that reason
            // the events are first gathered into a separate list.
            if (cut)
            {
                List<CalendarEvent> calendarEvents = new List<CalendarEvent>();
                foreach (CalendarEvent calendarEvent in items)
                    // DO NOT DELETE, BECAUSE ITERATION IS STILL RUNNING!!!
                    calendarEvents.Add(calendarEvent);
                foreach (CalendarEvent calendarEvent in calendarEvents)
                    CalendarEvents.Remove(calendarEvent);
                RaiseEvent(new RoutedEventArgs(RequestRefreshEvent, this));
            }
        }

        private void PasteCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Paste();
        }
        private void PasteLinkCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            PasteLink();
        }

        /// <summary>
        /// Each pasted event gets a fresh id and becomes a Single event starting on the shown day,
        /// whatever its earlier type and dates. For example, a copied Multiple event arrives as one
        /// Single event on the shown day with the same data, caption and summary. RequestRefresh is
        /// raised once, after all events are added.
        /// </summary>
        public void Paste()
        {
            DataObject data = Clipboard.GetDataObject() as DataObject;
            if (data is DataObject)
                if (data.GetDataPresent(FormatClipboard))
                {
                    XElement root = XElement.Parse(data.GetData(FormatClipboard) as string);
                    foreach (XElement eventElement in root.Elements("event"))
                    {
                        // The data text is the ToString output that CopyToClipboard wrote.
                        CalendarEvent calendarEvent = new CalendarEvent(NG.CreateLocalUIDShort(), eventElement.Element("data").Value);
                        calendarEvent.Caption = eventElement.Element("caption").Value;
                        calendarEvent.Summary = eventElement.Element("summary").Value;
                        calendarEvent.EventType = CalendarEventTypes.Single;
                        calendarEvent.StartDate = new DateTime(Year, Month, Day);
                        CalendarEvents.Add(calendarEvent);
                    }
                    RaiseEvent(new RoutedEventArgs(RequestRefreshEvent, this));
                }
        }
        /// <summary>
        /// Adds the shown day to each linked event that is still in this list. Ids whose events are
        /// gone, for instance after Cut removed them, are skipped. The date is built before the
        /// clipboard is checked.
        /// </summary>
        public void PasteLink()
        {
            DataObject data = Clipboard.GetDataObject() as DataObject;
            DateTime date = new DateTime(Year, Month, Day);

            if (data is DataObject)
                if (data.GetDataPresent(FormatClipboardLink))
                {
                    List<string> links = data.GetData(FormatClipboardLink) as List<string>;
                    if (links != null)
                    {
                        foreach (string id in links)
                        {
                            CalendarEvent calendarEvent = CalendarEvents.FirstOrDefault(r => r.Id == id);
                            if (calendarEvent is CalendarEvent)
                            {
                                // A Single event on another day becomes a Multiple event holding
                                // its old start date plus the shown day; an event on day 3 linked
                                // on day 10 gets days 3 and 10. It then also passes the Multiple
                                // check below, where the date is already present, so the list is
                                // reassigned unchanged and the view refreshes a second time. A
                                // Single event already on the shown day is left alone.
                                if (calendarEvent.EventType == CalendarEventTypes.Single)
                                    if (calendarEvent.StartDate != date)
                                    {
                                        List<DateTime> dates = new List<DateTime>() { calendarEvent.StartDate, date };
                                        calendarEvent.Dates = dates;
                                        calendarEvent.EventType = CalendarEventTypes.Multiple;
                                        CalendarEventsView.View.Refresh();
                                        RaiseEvent(new RoutedEventArgs(RequestRefreshEvent, this));
                                    }
                                if (calendarEvent.EventType == CalendarEventTypes.Multiple)
                                {
                                    // Copies Dates into a new list and adds the shown day only if
                                    // it is absent, so pasting the same link again adds no
                                    // duplicate. The new list is then assigned back.
                                    List<DateTime> dates = new List<DateTime>(calendarEvent.Dates);
                                    if (!dates.Contains(date))
                                        dates.Add(date);
                                    calendarEvent.Dates = dates;
                                    CalendarEventsView.View.Refresh();
                                    RaiseEvent(new RoutedEventArgs(RequestRefreshEvent, this));
                                }
                            }
                        }
                    }
                }

        }

        private void CopyCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = SelectedItems.Count > 0;
        }
        private void PasteCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanPaste();
        }
        private void PasteLinkCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanPasteLink();
        }

        public bool CanPaste()
        {
            DataObject data = Clipboard.GetDataObject() as DataObject;
            return (data is DataObject) && data.GetDataPresent(FormatClipboard);
        }
        /// <summary>
        /// CopyToClipboard adds the link format only when it collected a Single or Multiple event.
        /// </summary>
        public bool CanPasteLink()
        {
            DataObject data = Clipboard.GetDataObject() as DataObject;
            return (data is DataObject) && data.GetDataPresent(FormatClipboardLink);
        }


        /// <summary>
        /// Picks the one-item or multi-item confirmation text by count and formats the count into
        /// it. The deleteRepeat text is appended once if any selected event is Repeat or Multiple.
        /// After OK, events are removed from a snapshot of the selection, because each removal
        /// shrinks SelectedItems.
        /// </summary>
        private void DeleteItems()
        {
            string message = string.Format((string)PluginResources.Instance[(SelectedItems.Count == 1) ? "confirmDeleteOne" : "confirmDeleteMulti"], SelectedItems.Count);

            foreach (CalendarEvent id in SelectedItems)
                if ((id.EventType == CalendarEventTypes.Repeat) || (id.EventType == CalendarEventTypes.Multiple))
                {
                    message += (string)PluginResources.Instance["deleteRepeat"];
                    break;
                }

            if (MessageBox.Show(message, (string)PluginResources.Instance["confirmDeleteTitle"], MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                foreach (CalendarEvent calendarEvent in SelectedIds)
                {
                    CalendarEvents.Remove(calendarEvent);
                    RaiseEvent(new RoutedEventArgs(RequestRefreshEvent, this));
                }
            }
        }
        /// <summary>
        /// Returns the selected CalendarEvent objects themselves, copied into a new list that stays
        /// fixed while events are removed.
        /// </summary>
        private List<CalendarEvent> SelectedIds
        {
            get
            {
                List<CalendarEvent> list = new List<CalendarEvent>();
                foreach (CalendarEvent calendarEvent in SelectedItems)
                {
                    list.Add(calendarEvent);
                }
                return list;
            }
        }
        private void DeleteCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (SelectedItems.Count > 0);
        }


        /// <summary>
        /// Creates a Single event on the shown day and hands it to the edit dialog. The event is
        /// added, selected and scrolled into view only when the dialog reports success, so a
        /// cancelled add leaves the collection unchanged.
        /// </summary>
        public void AddItem()
        {
            CalendarEvent calendarEvent = new CalendarEvent() { StartDate = new DateTime(Year, Month, Day), EventType = CalendarEventTypes.Single };
            if (WindowEditEvent.Show(Session, calendarEvent, this))
            {
                CalendarEvents.Add(calendarEvent);

                this.SelectedItem = calendarEvent;
                ScrollIntoView(SelectedItem);
                RaiseEvent(new RoutedEventArgs(RequestRefreshEvent, this));
            }
        }

        /// <summary>
        /// After a warning prompt, removes every event in the collection, not only those shown for
        /// the current day.
        /// </summary>
        public void DeleteAll()
        {
            if (MessageBox.Show((string)PluginResources.Instance["deleteAll"], (string)PluginResources.Instance["deleteTitle"], MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
            {
                CalendarEvents.Clear();
                RaiseEvent(new RoutedEventArgs(RequestRefreshEvent, this));
            }
        }

        /// <summary>
        /// When nothing is obsolete, shows an information message and stops. Otherwise it asks
        /// using the one-item or multi-item text with the count, and on OK removes the events and
        /// raises RequestRefresh once.
        /// </summary>
        public void DeleteObsolete()
        {
            List<CalendarEvent> obsoleteCE = GetObsoleteEvents();

            // Result:
            string message;
            switch (obsoleteCE.Count)
            {
                case 0:
                    MessageBox.Show((string)PluginResources.Instance["noObsolete"], (string)PluginResources.Instance["deleteTitle"], MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                case 1:
                    message = string.Format((string)PluginResources.Instance["obsoleteOne"], obsoleteCE.Count);
                    break;
                default:
                    message = string.Format((string)PluginResources.Instance["obsoleteMulti"], obsoleteCE.Count);
                    break;
            }
            if (MessageBox.Show(message, (string)PluginResources.Instance["deleteTitle"], MessageBoxButton.OKCancel, MessageBoxImage.Asterisk) == MessageBoxResult.OK)
            {
                foreach (CalendarEvent ce in obsoleteCE)
                    CalendarEvents.Remove(ce);
                RaiseEvent(new RoutedEventArgs(RequestRefreshEvent, this));
            }

        }
        private List<CalendarEvent> GetObsoleteEvents()
        {
            List<CalendarEvent> events = new List<CalendarEvent>();

            // Obsolescence is tested against today's local date with the time part cut off.
            DateTime today = DateTime.Now.Date;
            foreach (CalendarEvent calendarEvent in CalendarEvents)
                if (calendarEvent.IsObsolete(today))
                    events.Add(calendarEvent);

            return events;
        }

        #endregion

    }

    #region ListBoxEventsCommands

    /// <summary>
    /// Custom commands bound by ListBoxEvents. Their texts and gesture names are read from
    /// PluginResources once, when this class is first used. Edit fires on F2, Delete on the Delete
    /// key and PasteLink on Ctrl+Shift+V, while Add has no key; Copy, Cut and Paste use the
    /// standard ApplicationCommands.
    /// </summary>
    public static class ListBoxEventsCommands
    {
        public static readonly RoutedUICommand Add = new RoutedUICommand(PluginResources.Instance["addEvent"] as string, "Add", typeof(ListBoxEventsCommands));
        public static readonly RoutedUICommand Edit = new RoutedUICommand(PluginResources.Instance["editEvent"] as string, "Edit", typeof(ListBoxEventsCommands), new InputGestureCollection() {
           {new KeyGesture(Key.F2, ModifierKeys.None, "F2")}
        });
        public static readonly RoutedUICommand Delete = new RoutedUICommand(PluginResources.Instance["deleteEvent"] as string, "Delete", typeof(ListBoxEventsCommands), new InputGestureCollection() {
            {new KeyGesture(Key.Delete, ModifierKeys.None, PluginResources.Instance["keyDelete"] as string)}
        });
        public static readonly RoutedUICommand PasteLink = new RoutedUICommand(PluginResources.Instance["pasteLink"] as string, "PasteLink", typeof(ListBoxEventsCommands), new InputGestureCollection() {
            {new KeyGesture(Key.V, ModifierKeys.Control | ModifierKeys.Shift, PluginResources.Instance["keyPasteLink"] as string)}
        });
    }
    #endregion
}
