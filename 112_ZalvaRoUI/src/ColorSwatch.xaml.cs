using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;


namespace ZalvaRo.UI
{
    /// <summary>
    /// User control to display, accept, or pick a solid color.
    /// </summary>
    public partial class ColorSwatch : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Construct a new instance
        /// </summary>
        public ColorSwatch()
        {
            // Update runs once so the border shows the default SteelBlue before SelectedColor is
            // ever set.
            this.InitializeComponent();
            this.Update();
        }

        /// <summary>
        /// Fires when a property has changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Selected color dependency property
        /// </summary>
        public static readonly DependencyProperty SelectedColorProperty =
            DependencyProperty.Register(
            "SelectedColor",
            typeof(Color),
            typeof(ColorSwatch),
            new UIPropertyMetadata(
                Colors.SteelBlue,
                new PropertyChangedCallback(
                    (DependencyObject s, DependencyPropertyChangedEventArgs e) =>
                    {
                        ((ColorSwatch)s).Update();
                    }
                )
            )
        );

        /// <summary>
        /// Drag start location
        /// </summary>
        private Point dragStartPoint;

        /// <summary>
        /// Indicates if origin point has been set
        /// </summary>
        private Boolean dragging;

        /// <summary>
        /// Selected color property
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        /// <summary>
        /// Update control
        /// </summary>
        private void Update()
        {
            // The dragged colour is later read back from this brush, so the border background must
            // stay a SolidColorBrush.
            this.borderInnner.Background = new SolidColorBrush(this.SelectedColor);
        }

        /// <summary>
        /// Start Drag
        /// </summary>
        /// <param name="sender">Control</param>
        /// <param name="e">Event data</param>
        private void borderInnner_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Positions are taken relative to the window (null) so the start and later points
            // share one frame.
            this.dragStartPoint = e.GetPosition(null);
            this.dragging = true;
        }

        /// <summary>
        /// Handle drag if dragging a valid object.
        /// </summary>
        /// <param name="sender">Control</param>
        /// <param name="e">Event data</param>
        private void borderInnner_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.dragging)
            {
                // A drag begins only with the left button still held and after moving past the
                // system drag threshold, so a plain click never starts one.
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    Point point = e.GetPosition(null);
                    Vector diff = dragStartPoint - point;
                    if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance ||
                        Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
                    {
                        // The sending border is recorded so a drop onto the same border can be
                        // recognised and ignored.
                        DragDataColor data = new DragDataColor((UIElement)sender, ((SolidColorBrush)this.borderInnner.Background).Color);
                        DataObject dataObject = new DataObject();
                        dataObject.SetData(typeof(DragDataColor), data);
                        // DoDragDrop blocks until the drop ends; dragging is cleared afterwards so
                        // the next move needs a fresh button press.
                        DragDrop.DoDragDrop(this, dataObject, DragDropEffects.Move);
                        this.dragging = false;
                    }
                }
            }
        }

        /// <summary>
        /// Check if source is another border and display a move if it is.
        /// </summary>
        /// <param name="sender">Control</param>
        /// <param name="e">Event data</param>
        private void borderInnner_DragEnter(object sender, DragEventArgs e)
        {
            // This handler serves both DragEnter and DragOver; it refuses the drop unless the data
            // is a DragDataColor from another border.
            e.Handled = true;
            e.Effects = DragDropEffects.None;

            DragDataColor data = e.Data.GetData(typeof(DragDataColor)) as DragDataColor;
            if (data != null)
            {
                if (data.InvokingControl != sender)
                {
                    e.Effects = DragDropEffects.Move;
                }
            }
        }

        /// <summary>
        /// Take over the color of the dropped swatch
        /// </summary>
        /// <param name="sender">Control</param>
        /// <param name="e">Event data</param>
        private void borderInnner_Drop(object sender, DragEventArgs e)
        {
            DragDataColor data = e.Data.GetData(typeof(DragDataColor)) as DragDataColor;

            if (data != null)
            {
                if (data.InvokingControl != sender)
                {
                    // The notification is raised by hand because setting the dependency property
                    // fires only its own callback, not PropertyChanged.
                    this.SelectedColor = data.Color;
                    this.OnPropertyChanged("SelectedColor");
                }
            }
        }

        /// <summary>
        /// Property was changed (not necessarily user)
        /// </summary>
        /// <param name="propertyName">Property changed private</param>
        public void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// No longer dragging
        /// </summary>
        /// <param name="sender">Control</param>
        /// <param name="e">Event data</param>
        private void UserControl_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Preview on the whole control clears the flag even when the button is released over a
            // child.
            this.dragging = false;
        }
    }
}
