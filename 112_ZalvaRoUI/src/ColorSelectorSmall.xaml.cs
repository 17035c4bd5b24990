/*
 * A compact color picker: a preview swatch with a drop-down palette, a full editor dialog, drag
 * and drop between instances, and clipboard copy and paste of the color as a web color string.
 * Every path that picks a color ends by assigning SelectedColor. The change callback of
 * SelectedColor runs Update, which repaints the swatch and raises ColorChanged. Dragging works in
 * three steps: the left-button preview handler records a start point and arms Dragging, MouseMove
 * starts the drag once the pointer passes the system thresholds, and button-up or a finished drag
 * disarms it. AllowTransparent decides whether transparent colors are accepted in drag-enter and
 * in paste enablement.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ZalvaRo;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaktionslogik für ColorSelectorSmall.xaml
    /// </summary>
    public partial class ColorSelectorSmall : UserControl
    {
        /// <summary>
        /// Handler signature for ColorChanged; it receives the color that Update has just applied.
        /// </summary>
        public delegate void ColorChangedDelegate(Color color);

        /// <summary>
        /// Event is called, when color was changed.
        /// </summary>
        /// <param name="Color">New color</param>
        public event ColorChangedDelegate ColorChanged;

        /// <summary>
        /// The only use of Session here is to pass it to WindowEditColor.Show when the editor
        /// dialog opens.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession),
            typeof(ColorSelectorSmall), new UIPropertyMetadata(null));

        /// <summary>
        /// Set or get Session parameter.
        /// </summary>
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }


        public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register("IsOpen", typeof(bool),
            typeof(ColorSelectorSmall), new UIPropertyMetadata(false));

        /// <summary>
        /// Set or get opening state of color picker.
        /// </summary>
        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }


        public static readonly DependencyProperty AllowTransparentProperty = DependencyProperty.Register("AllowTransparent", typeof(bool),
            typeof(ColorSelectorSmall), new UIPropertyMetadata(false));

        /// <summary>
        /// Set or get if transparency is to be allowed.
        /// </summary>
        public bool AllowTransparent
        {
            get { return (bool)GetValue(AllowTransparentProperty); }
            set { SetValue(AllowTransparentProperty, value); }
        }


        public static readonly DependencyProperty CaptionTransparentProperty = DependencyProperty.Register("CaptionTransparent", typeof(string),
            typeof(ColorSelectorSmall), new UIPropertyMetadata("Transparent"));

        /// <summary>
        /// Set or get caption of transparent color.
        /// </summary>
        public string CaptionTransparent
        {
            get { return (string)GetValue(CaptionTransparentProperty); }
            set { SetValue(CaptionTransparentProperty, value); }
        }


        /// <summary>
        /// WPF calls the change callback only when the effective value actually changes, so
        /// assigning the current color again repaints nothing and raises no ColorChanged.
        /// </summary>
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register("SelectedColor", typeof(Color),
            typeof(ColorSelectorSmall), new UIPropertyMetadata(Colors.Black, 
                (DependencyObject s, DependencyPropertyChangedEventArgs e) => { ((ColorSelectorSmall)s).Update(); }));

        /// <summary>
        /// Set or get RGBA value of selected color.
        /// </summary>
        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }


        /// <summary>
        /// Pointer position, relative to this control, where the last single left click went down;
        /// MouseMove measures drag distance from this point.
        /// </summary>
        protected Point dragStartPoint;

        /// <summary>
        /// True between a single-click press and either button release or the end of a drag. A
        /// double click (ClickCount 2) leaves it false, so it cannot start a drag.
        /// </summary>
        public bool Dragging = false;


        /// <summary>
        /// Repaints from SelectedColor and raises ColorChanged. The constructor calls it before any
        /// handler can be attached, so no event reaches a listener from there.
        /// </summary>
        void Update()
        {
            borderPreview.Background = new SolidColorBrush(SelectedColor);
            // Only a color equal to Colors.Transparent shows the caption text, because the swatch
            // alone would show nothing.
            textBlockTransparent.Visibility = SelectedColor.Equals(Colors.Transparent) ? Visibility.Visible : Visibility.Hidden;
            // Picks an opener color that contrasts with the swatch, treating a channel sum above
            // 384 as light. White sums to 765 and gets a black arrow; gray 128,128,128 sums to
            // exactly 384 and still gets a white one.
            pathOpener.Fill = (SelectedColor.R + SelectedColor.G + SelectedColor.B) > 384 ? Brushes.Black : Brushes.White;
            if (ColorChanged != null)
            {
                ColorChanged(SelectedColor);
            }
        }


        void colorPalette_ColorSelected(Color color)
        {
            // Closes the palette first; the assignment then runs Update and raises ColorChanged.
            dropDownButton.IsOpen = false;
            SelectedColor = color;
        }


        public ColorSelectorSmall()
        {
            InitializeComponent();
            Update();
        }


        private void ImageButton_Click(object sender, RoutedEventArgs e)
        {
            dropDownButton.IsOpen = false;
            // A Transparent result from the dialog is ignored, so this path never selects
            // Transparent, even when AllowTransparent is set.
            Color color = WindowEditColor.Show(Session, SelectedColor, this);
            if (color != Colors.Transparent)
            {
                SelectedColor = color;
            }
        }


        private void dropDownButton_Opened(object sender, RoutedEventArgs e)
        {
            // Syncs the palette to the current value on every opening, since drag, paste or the
            // dialog may have changed the color while the palette was closed.
            colorPalette.SelectedColor = SelectedColor;
        }

        private void UserControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed && Dragging)
            {
                Point position = e.GetPosition(this);
                Vector vector = this.dragStartPoint - position;
                // Starts the drag only once movement passes the system minimum on either axis, so
                // a plain click with slight jitter stays a click.
                if (Math.Abs(vector.X) > SystemParameters.MinimumHorizontalDragDistance || Math.Abs(vector.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    DataObject dataObject = new DataObject();
                    // The payload carries this control as its source, so DragEnter on the same
                    // control can refuse it.
                    dataObject.SetData(typeof(DragDataColor), new DragDataColor(this, SelectedColor));
                    // DoDragDrop returns only after the drop or cancel. Clearing Dragging
                    // afterwards keeps further moves from starting a second drag before the next
                    // press.
                    DragDrop.DoDragDrop(this, dataObject, DragDropEffects.Move);
                    Dragging = false;
                }
            }
        }

        private void UserControl_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Dragging = false;
            if (e.ClickCount == 1)
            {
                this.dragStartPoint = e.GetPosition(this);
                Dragging = true;
            }
        }

        private void UserControl_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Dragging = false;
        }

        private void UserControl_DragEnter(object sender, DragEventArgs e)
        {
            // Refuses by default. Move is granted only for a DragDataColor from another control,
            // and for a transparent one only when AllowTransparent is set.
            e.Effects = DragDropEffects.None;
            e.Handled = true;

            DragDataColor dragDataColor = e.Data.GetData(typeof(DragDataColor)) as DragDataColor;
            if (dragDataColor != null && dragDataColor.InvokingControl != this)
            {
                if (dragDataColor.Color == Colors.Transparent)
                {
                    if (AllowTransparent)
                    {
                        e.Effects = DragDropEffects.Move;
                    }
                }
                else
                {
                    e.Effects = DragDropEffects.Move;
                }
            }
        }

        private void UserControl_Drop(object sender, DragEventArgs e)
        {
            // Applies any DragDataColor payload; the checks on source and transparency are made
            // only through the Effects set in DragEnter.
            DragDataColor dragDataColor = e.Data.GetData(typeof(DragDataColor)) as DragDataColor;
            if (dragDataColor != null)
            {
                SelectedColor = dragDataColor.Color;
            }
        }

        private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Stores the color as a web color string under the custom clipboard format
                // "NGColor". Clipboard access can throw while another process holds the clipboard,
                // and such failures are ignored, so the copy does nothing.
                DataObject dataObject = new DataObject("NGColor", NGColor.ConvertRGBToWebColor(SelectedColor));
                Clipboard.SetDataObject(dataObject);
            }
            catch (Exception)
            {
            }

        }

        private void CommandBindingPaste_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                DataObject dataObject = Clipboard.GetDataObject() as DataObject;
                if (dataObject != null && dataObject.GetDataPresent("NGColor"))
                {
                    // A string that does not convert becomes Colors.Transparent, the fallback
                    // passed here.
                    SelectedColor = NGColor.ConvertWebColorToRGB((string)dataObject.GetData("NGColor"), Colors.Transparent);
                }
            }
            catch (Exception)
            {
            }
        }

        private void CommandBindingPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                DataObject dataObject = Clipboard.GetDataObject() as DataObject;
                if (dataObject != null && dataObject.GetDataPresent("NGColor"))
                {
                    Color color = NGColor.ConvertWebColorToRGB((string)dataObject.GetData("NGColor"), Colors.Transparent);
                    // CanExecute keeps its default of false unless the clipboard holds an NGColor
                    // that is either non-transparent or allowed as transparent. Strings that do
                    // not convert become Transparent, so they are refused when AllowTransparent is
                    // false.
                    if (AllowTransparent || color != Colors.Transparent)
                    {
                        e.CanExecute = true;
                        e.Handled = true;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void MenuItemEdit_Click(object sender, RoutedEventArgs e)
        {
            // Same dialog flow as ImageButton_Click, but without closing the drop-down first.
            Color color = WindowEditColor.Show(Session, SelectedColor, this);
            if (color != Colors.Transparent)
            {
                SelectedColor = color;
            }
        }
    }
}
