/*
 * Provides an editing surface that shows pin and area items over a background picture. Users
 * select items with a rubber band drag or through the selection members, and arrow keys nudge the
 * selected items. Items live in an observable collection used as the ItemsSource and are turned
 * into an XML string and back through the Data property. Setting Session and PictureUID loads the
 * picture's file data and fetches its image, and a weak event subscription on that file data
 * fetches the image again when it reports an update. Mouse, keyboard and size code rely on the
 * items presenter found in OnApplyTemplate.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Documents;

using System.Xml.Linq;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphImageMapNS
{
    /// <summary>
    /// Draws the rubber band rectangle in the adorner layer above the stage; setting Selection
    /// redraws it, and Rect.Empty draws nothing.
    /// </summary>
    internal class RubberBandAdorner : Adorner
    {
        public static readonly DependencyProperty SelectionProperty = DependencyProperty.Register("Selection", typeof(Rect), typeof(RubberBandAdorner), new UIPropertyMetadata(Rect.Empty, (s, e) => ((RubberBandAdorner)s).InvalidateVisual()));

        public RubberBandAdorner(UIElement adornedElement) :
           base(adornedElement)
        {
        }

        public Rect Selection
        {
            get => (Rect)GetValue(SelectionProperty);
            set => SetValue(SelectionProperty, value);
        }

        static private Pen StrokePen = new Pen(Brushes.SteelBlue, 1);
        static private Brush FillBrush = new SolidColorBrush(Color.FromArgb(0x44, 0x46, 0x82, 0xB4));

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            if (!Selection.IsEmpty)
            {
                drawingContext.DrawRectangle(FillBrush, StrokePen, Selection);
            }
        }
    }

    /// <summary>
    /// Stage implements IWeakEventListener so that picture file data can notify it without keeping
    /// it alive.
    /// </summary>
    public class Stage : ItemsControl, IWeakEventListener
    {
        public event EventHandler<StageItemDoubleClickRoutedEventArgs> StageItemDoubleClick
        {
            add => AddHandler(StageItemDoubleClickEvent, value);
            remove => RemoveHandler(StageItemDoubleClickEvent, value);
        }
        /// <summary>
        /// Bubbles, so handlers on the stage or any ancestor receive the double-clicked item
        /// through StageItemDoubleClickRoutedEventArgs.
        /// </summary>
        public static readonly RoutedEvent StageItemDoubleClickEvent = EventManager.RegisterRoutedEvent("StageItemDoubleClick",
                RoutingStrategy.Bubble,
                typeof(EventHandler<StageItemDoubleClickRoutedEventArgs>),
                typeof(Stage));

        private NGFileData pictureFiledata = null;
        private RubberBandAdorner rubberbandAdorner;
        private bool rubberBanding = false;
        private Point rubberBandStart;

        private ItemsPresenter itemsPresenter;

        #region Dependency Properties

        /// <summary>
        /// Both Session and PictureUID call LoadPicture on change, and it only proceeds once both
        /// are set, so they can be assigned in either order.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(Stage),
            new UIPropertyMetadata(null, (s, e) => ((Stage)s).LoadPicture()));
        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get => (NGSession)GetValue(SessionProperty);
            set => SetValue(SessionProperty, value);
        }

        public static readonly DependencyProperty PictureUIDProperty = DependencyProperty.Register("PictureUID", typeof(string), typeof(Stage),
            new UIPropertyMetadata(null, (s, e) => ((Stage)s).LoadPicture()));
        [System.ComponentModel.Category("Common Properties")]
        public string PictureUID
        {
            get => (string)GetValue(PictureUIDProperty);
            set => SetValue(PictureUIDProperty, value);
        }

        public static readonly DependencyProperty BackgroundImageProperty = DependencyProperty.Register("BackgroundImage", typeof(ImageSource), typeof(Stage),
            new UIPropertyMetadata(null));
        [System.ComponentModel.Category("Common Properties")]
        public ImageSource BackgroundImage
        {
            get => (ImageSource)GetValue(BackgroundImageProperty);
            set => SetValue(BackgroundImageProperty, value);
        }
        #endregion

        public Stage()
        {
            StageItems = new System.Collections.ObjectModel.ObservableCollection<StageItem>();
            ItemsSource = StageItems;

            rubberbandAdorner = new RubberBandAdorner(this);

            SnapsToDevicePixels = true;
        }
        static Stage()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Stage), new FrameworkPropertyMetadata(typeof(Stage)));
        }

        public System.Collections.ObjectModel.ObservableCollection<StageItem> StageItems { get; private set; }
        /// <summary>
        /// Reading builds a fresh XML string from the current items; writing replaces them all, and
        /// an empty string leaves the stage empty.
        /// </summary>
        public string Data
        {
            get => SaveToString(StageItems);
            set
            {
                StageItems.Clear();
                LoadFromString(value, StageItems);
            }
        }

        /// <summary>
        /// Setting a different value moves the weak listener from the old file data to the new one,
        /// so only the current picture's updates reach this stage, and then requests the new image.
        /// </summary>
        private NGFileData PictureFileData
        {
            get => pictureFiledata;
            set
            {
                if (pictureFiledata != value)
                {
                    if (pictureFiledata != null)
                    {
                        UpdatePictureEventManager.RemoveListener(pictureFiledata, this);
                    }

                    if (value != null)
                    {
                        UpdatePictureEventManager.AddListener(value, this);
                    }
                    
                    pictureFiledata = value;
                    UpdatePicture();
                }
            }
        }

        private void UpdatePicture()
        {
            // The image arrives through a callback, so BackgroundImage changes later, not during
            // this call.
            Session.PictureController.QueueGetImage(pictureFiledata,
                i => BackgroundImage = i,
                HandleLoadError);
        }

        #region Storage Methods
        public void LoadFromString(string data, IList<StageItem> list)
        {
            if (data != "")
            {
                var document = XDocument.Parse(data);
                LoadFromXML(document.Root, list);
            }
        }

        /// <summary>
        /// Descendants also finds nested item elements, and only the types "pin" and "area" are
        /// recognised.
        /// </summary>
        private void LoadFromXML(XElement itemsNode, IList<StageItem> list)
        {
            foreach (var node in itemsNode.Descendants("item"))
            {
                StageItem item = null;
                switch (node.Attribute("type").Value)
                {
                    case "pin":
                        item = new StageItemPin(this);
                        break;
                    case "area":
                        item = new StageItemArea(this);
                        break;
                }
                item.LoadFromXML(node);
                list.Add(item);
            }
        }

        public string SaveToString(IList<StageItem> list)
        {
            var document = new XDocument(new XElement("items"));
            SaveToXML(document.Root, list);

            return document.ToString();
        }

        /// <summary>
        /// Each item writes its own content into an empty item element; for LoadFromXML to read it
        /// back, that element needs a type attribute of "pin" or "area".
        /// </summary>
        private void SaveToXML(XElement itemsNode, IList<StageItem> list)
        {
            foreach (StageItem i in list)
            {
                var itemNode = new XElement("item");

                i.SaveToXml(itemNode);
                itemsNode.Add(itemNode);
            }
        }

        #endregion

        protected override DependencyObject GetContainerForItemOverride()
        {
            // Every item is shown inside a StageItemContainer rather than the default
            // ContentPresenter.
            return new StageItemContainer();
        }

        #region Container Stuff to Bring Them On-Screen

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Find the container the ItemsControl is using to display items
            itemsPresenter = (ItemsPresenter)GetTemplateChild("itemsPresenter");

            // The template must contain an ItemsPresenter named "itemsPresenter", since later code
            // reads it without a null check.
            itemsPresenter.SizeChanged += itemsPresenter_SizeChanged;

            // Get the adorner layer that will display the band
            AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(this);
            // With no adorner layer above the stage, the band is still tracked for selection but
            // never drawn.
            if (adornerLayer != null)
                adornerLayer.Add(rubberbandAdorner);
        }

        void itemsPresenter_SizeChanged(object sender, SizeChangedEventArgs e)
        {

            // Items are told the presenter size changed so they can recompute whatever depends on
            // it.
            foreach (StageItem i in StageItems)
                i.InvalidateSize();
        }
        #endregion

        #region Mouse-handling events
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            // Deselect any selected images.
            foreach (StageItem i in Items)
                i.SelectionState = StageItem.SelectionStates.None;

            // Capturing the mouse keeps move and button-up events coming when the drag leaves the
            // stage, and focus lets the arrow keys reach OnKeyDown.
            rubberBanding = true;
            rubberBandStart = e.GetPosition(this);
            CaptureMouse();
            Focus();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Point pt = e.GetPosition(this);

            // The point is clamped to the stage; with ActualHeight 200, a pointer at (-5, 300)
            // becomes (0, 200), so the band never leaves the visible area.
            if (pt.X < 0)
                pt.X = 0;
            if (pt.Y < 0)
                pt.Y = 0;
            if (pt.X > ActualWidth)
                pt.X = ActualWidth;
            if (pt.Y > ActualHeight)
                pt.Y = ActualHeight;

            if (rubberBanding)
            {
                // Rect(Point, Point) normalises the corners, so dragging up or to the left gives a
                // valid rectangle too.
                rubberbandAdorner.Selection = new Rect(rubberBandStart, pt);
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            if (rubberBanding)
            {
                rubberBanding = false;

                bool first = true;

                // In case of scrollable stage...
                Rect r = TransformToDescendant(itemsPresenter).TransformBounds(rubberbandAdorner.Selection);

                foreach (StageItem s in StageItems)
                {
                    Rect sr = new Rect(s.StageLeft, s.StageTop, s.StageWidth, s.StageHeight);
                    // Rect.Intersect returns Rect.Empty when there is no overlap; a click without
                    // a drag leaves Selection empty, so every item ends up deselected.
                    if (Rect.Intersect(r, sr) != Rect.Empty)
                    {
                        // The first overlapping item in collection order becomes the primary
                        // selection, the same rule SelectAll uses.
                        if (first)
                        {
                            s.SelectionState = StageItem.SelectionStates.SelectedPrimary;
                            first = false;
                        }
                        else
                        {
                            s.SelectionState = StageItem.SelectionStates.Selected;
                        }
                    }
                    else
                    {
                        s.SelectionState = StageItem.SelectionStates.None;
                    }
                }

                rubberbandAdorner.Selection = Rect.Empty;
            }

            // Released even when no band was active, so a capture taken elsewhere does not stay in
            // place.
            ReleaseMouseCapture();
        }
        #endregion

        #region Keyboard Handling

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // Only Shift alone gives the fine step of 1; no modifiers or any other mix, such as
            // Shift with Ctrl, moves by 10.
            double increment = Keyboard.Modifiers == ModifierKeys.Shift ? 1 : 10;

            switch (e.Key)
            {
                case Key.Left:
                    MoveSelectedChildren(new Point(-increment, 0));
                    e.Handled = true;
                    break;

                case Key.Right:
                    MoveSelectedChildren(new Point(increment, 0));
                    e.Handled = true;
                    break;

                case Key.Down:
                    MoveSelectedChildren(new Point(0, increment));
                    e.Handled = true;
                    break;

                case Key.Up:
                    MoveSelectedChildren(new Point(0, -increment));
                    e.Handled = true;
                    break;
            }
        }

        #endregion

        #region Session/Picture Stuff
        private void LoadPicture()
        {
            if (Session != null && PictureUID != null)
            {
                Session.PictureController.QueueLoadAncestorsAndItem(PictureUID,
                    p =>
                    {
                        // Setting the file data through the property swaps the update listener and
                        // then fetches the image.
                        PictureFileData = p.Item.FileWeb;
                    },
                    HandleLoadError);
            }
        }

        /// <summary>
        /// Load errors are ignored, so BackgroundImage keeps whatever it showed before.
        /// </summary>
        private void HandleLoadError(Exception ex)
        {

        }
        #endregion

        #region Selection and Moves
        /// <summary>
        /// Falls back to 10000 while the presenter has not been laid out yet and reports an actual
        /// width or height of zero.
        /// </summary>
        public double StageWidth => itemsPresenter.ActualWidth == 0 ? 10000 : itemsPresenter.ActualWidth;
        public double StageHeight => itemsPresenter.ActualHeight == 0 ? 10000 : itemsPresenter.ActualHeight;

        #region MoveSelectedChildren (This is a bit of a brute-force solution)
        /// <summary>
        /// The first pass shrinks delta until every selected item stays inside the presenter, and
        /// the second pass applies that same delta to all of them, so the group keeps its layout.
        /// Example: with items at left 5 and 50 and delta.X of -10, delta.X becomes -5 and the
        /// items move to 0 and 45.
        /// </summary>
        internal void MoveSelectedChildren(Point delta)
        {
            foreach (StageItem s in StageItems)
                if (s.SelectionState == StageItem.SelectionStates.Selected || s.SelectionState == StageItem.SelectionStates.SelectedPrimary)
                {
                    if (s.StageLeft + delta.X < 0)
                        delta.X = -s.StageLeft;
                    if (s.StageTop + delta.Y < 0)
                        delta.Y = -s.StageTop;
                    if (s.StageLeft + s.StageWidth + delta.X > itemsPresenter.ActualWidth)
                        delta.X = itemsPresenter.ActualWidth - s.StageWidth - s.StageLeft;
                    if (s.StageTop + s.StageHeight + delta.Y > itemsPresenter.ActualHeight)
                        delta.Y = itemsPresenter.ActualHeight - s.StageHeight - s.StageTop;
                }

            foreach (StageItem s in StageItems)
                if (s.SelectionState == StageItem.SelectionStates.Selected || s.SelectionState == StageItem.SelectionStates.SelectedPrimary)
                {
                    s.StageLeft += delta.X;
                    s.StageTop += delta.Y;
                }
        }
        #endregion

        #region Public Select-setting Methods
        public void SelectAll()
        {
            bool first = true;
            foreach (StageItem s in StageItems)
            {
                if (first)
                {
                    s.SelectionState = StageItem.SelectionStates.SelectedPrimary;
                    first = false;
                }
                else
                {
                    s.SelectionState = StageItem.SelectionStates.Selected;
                }
            }
        }

        public void SelectNone()
        {
            foreach (StageItem s in StageItems)
                s.SelectionState = StageItem.SelectionStates.None;
        }
        #endregion

        #region Selected Items Getters and Setters
        /// <summary>
        /// Results follow collection order, and both Selected and SelectedPrimary count as
        /// selected.
        /// </summary>
        public List<T> GetSelectedItems<T>() where T: StageItem
        {
            List<T> result = new List<T>();
            foreach (object o in StageItems)
            {
                if (o is T)
                {
                    T i = (T)o;
                    if (i.SelectionState == StageItem.SelectionStates.Selected || i.SelectionState == StageItem.SelectionStates.SelectedPrimary)
                    {
                        result.Add(i);
                    }
                }
            }
            return result;
        }

        public List<StageItem> SelectedItems => GetSelectedItems<StageItem>();

        public StageItem SelectedItem
        {
            get
            {
                // Returns the first SelectedPrimary item, or null when none is primary.
                foreach (StageItem i in StageItems)
                {
                    if (i.SelectionState == StageItem.SelectionStates.SelectedPrimary)
                    {
                        return i;
                    }
                }
                return null;
            }
            set
            {
                foreach (StageItem i in StageItems)
                {
                    // Assigning null or an item not in the collection leaves every item
                    // deselected.
                    i.SelectionState = i == value ? StageItem.SelectionStates.SelectedPrimary : StageItem.SelectionStates.None;
                }
            }
        }
        #endregion
        #endregion

        #region Events
        internal virtual void OnItemDoubleClicked(StageItem stageItem)
        {
            // The stage, not the item, is the event source.
            RaiseEvent(new StageItemDoubleClickRoutedEventArgs(stageItem, this));
        }
        #endregion

        #region IWeakEventListener Interface Implementation

        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            // Returning true tells the weak event manager the event was handled, and any other
            // manager's event is declined with false.
            if(managerType == typeof(UpdatePictureEventManager))
            {
                UpdatePicture();
                return true;
            }

            return false;
        }

        #endregion
    }

    /// <summary>
    /// Provides event data for the StageItemDoubleClick routed event.
    /// </summary>
    public class StageItemDoubleClickRoutedEventArgs : RoutedEventArgs
    {
        /// <summary>Initializes a new instance of the StageItemDoubleClickRoutedEventArgs class.</summary>
        ///
        /// <param name="item">The StageItem that was double clicked.</param>
        /// <param name="source">The Stage that the StageItem is on.</param>
        public StageItemDoubleClickRoutedEventArgs(StageItem item, object source) :
           base(Stage.StageItemDoubleClickEvent, source)
        {
            Item = item;
        }

        public StageItem Item { get; private set; }
    }
}
