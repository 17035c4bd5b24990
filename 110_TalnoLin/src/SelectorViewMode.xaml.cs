/*
 * A split-button selector for the main view mode: Edit, Preview or Organize. Its buttons never set
 * ViewMode themselves; each one raises a bubbling ViewModeChanged event carrying the requested
 * mode. The display changes only when ViewMode is set, because the property's change callback runs
 * Update to redraw the face and the marker images. The constructor gives all labels the widest
 * label's width, so the face keeps one size as its text changes.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace TalnoLin
{
    /// <summary>
    /// Interaction logic for SelectorViewMode.xaml
    /// </summary>
    public partial class SelectorViewMode : UserControl
    {
        /// <summary>
        /// Defaults to Edit. WPF does not run the change callback for the default value, so the
        /// constructor calls Update itself.
        /// </summary>
        public static readonly DependencyProperty ViewModeProperty = DependencyProperty.Register("ViewMode", typeof(MainWindow.ViewModesMain), typeof(SelectorViewMode), new UIPropertyMetadata(MainWindow.ViewModesMain.Edit, (s, e) => ((SelectorViewMode)s).Update()));

        public static readonly RoutedEvent ViewModeChangedRoutedEvent = EventManager.RegisterRoutedEvent("ViewModeChanged", RoutingStrategy.Bubble, typeof(ViewModeChangedRoutedEventHandler), typeof(SelectorViewMode));

        public delegate void ViewModeChangedRoutedEventHandler(object sender, ViewModeEventArgs e);

        [Category("Common Properties")]
        public MainWindow.ViewModesMain ViewMode
        {
            get { return (MainWindow.ViewModesMain)GetValue(ViewModeProperty); }
            set { SetValue(ViewModeProperty, value); }
        }

        public event ViewModeChangedRoutedEventHandler ViewModeChanged
        {
            add { AddHandler(ViewModeChangedRoutedEvent, value); }
            remove { RemoveHandler(ViewModeChangedRoutedEvent, value); }
        }

        public SelectorViewMode()
        {
            InitializeComponent();

            // Each label is measured at its natural width, and the four text blocks get the
            // widest. For example, label widths 30, 52 and 41 give every block a width of 52.
            double w = GetTextWidth(textBlockEdit.Text);
            w = Math.Max(w, GetTextWidth(textBlockPreview.Text));
            w = Math.Max(w, GetTextWidth(textBlockOrganize.Text));
            textBlockFace.Width = w;
            textBlockEdit.Width = textBlockFace.Width;
            textBlockPreview.Width = textBlockFace.Width;
            textBlockOrganize.Width = textBlockFace.Width;

            Update();
        }

        /// <summary>
        /// The face shows the mode that a click on it would request. In Edit and Organize it shows
        /// Preview's image and label; in Preview it shows Edit's. The marker images mark the
        /// current mode. A value outside these three cases leaves every control unchanged.
        /// </summary>
        private void Update()
        {
            switch (ViewMode)
            {
                case MainWindow.ViewModesMain.Edit:
                    imageFace.Source = buttonPreview.ButtonImage;
                    textBlockFace.Text = textBlockPreview.Text;
                    imageEdit.Visibility = Visibility.Visible;
                    imagePreview.Visibility = Visibility.Collapsed;
                    imageOrganize.Visibility = Visibility.Collapsed;
                    break;
                case MainWindow.ViewModesMain.Preview:
                    imageFace.Source = buttonEdit.ButtonImage;
                    textBlockFace.Text = textBlockEdit.Text;
                    imageEdit.Visibility = Visibility.Collapsed;
                    imagePreview.Visibility = Visibility.Visible;
                    imageOrganize.Visibility = Visibility.Collapsed;
                    break;
                case MainWindow.ViewModesMain.Organize:
                    imageFace.Source = buttonPreview.ButtonImage;
                    textBlockFace.Text = textBlockPreview.Text;
                    imageEdit.Visibility = Visibility.Collapsed;
                    imagePreview.Visibility = Visibility.Collapsed;
                    imageOrganize.Visibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// Measures a new, detached TextBlock with unbounded space, so DesiredSize.Width is the
        /// text's single-line width under a TextBlock's default properties.
        /// </summary>
        private double GetTextWidth(string text)
        {
            TextBlock b = new TextBlock { Text = text };
            
            b.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            return b.DesiredSize.Width;
        }

        /// <summary>
        /// Only requests the change through the event; ViewMode is left to whoever handles it. It
        /// requests the mode the face shows: Edit from Preview, otherwise Preview.
        /// </summary>
        private void splitButton_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(new ViewModeEventArgs(ViewModeChangedRoutedEvent, (ViewMode == MainWindow.ViewModesMain.Preview ? MainWindow.ViewModesMain.Edit : MainWindow.ViewModesMain.Preview)));
        }

        private void buttonPreview_Click(object sender, RoutedEventArgs e)
        {
            // The drop-down is closed before the request is raised, so it doesn't stay open after
            // a choice. The buttons below do the same.
            splitButton.IsOpen = false;
            RaiseEvent(new ViewModeEventArgs(ViewModeChangedRoutedEvent, MainWindow.ViewModesMain.Preview));
        }

        private void buttonEdit_Click(object sender, RoutedEventArgs e)
        {
            splitButton.IsOpen = false;
            RaiseEvent(new ViewModeEventArgs(ViewModeChangedRoutedEvent, MainWindow.ViewModesMain.Edit));
        }

        private void buttonOrganize_Click(object sender, RoutedEventArgs e)
        {
            splitButton.IsOpen = false;
            RaiseEvent(new ViewModeEventArgs(ViewModeChangedRoutedEvent, MainWindow.ViewModesMain.Organize));
        }
    }

    /// <summary>
    /// Carries the requested mode. It is set only through the constructor.
    /// </summary>
    public class ViewModeEventArgs : RoutedEventArgs
    {
        public MainWindow.ViewModesMain ViewMode { get; private set; }

        public ViewModeEventArgs(RoutedEvent routedEvent, MainWindow.ViewModesMain viewMode)
            : base(routedEvent)
        {
            ViewMode = viewMode;
        }
    }
}
