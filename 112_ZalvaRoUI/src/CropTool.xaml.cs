/*
 * Shows a bitmap with a movable, resizable crop rectangle drawn over it, and keeps a separate crop
 * setting for each crop ratio. Changes to Source or CropRatio, and canvas resizes, all call
 * UpdateCrop, which syncs the ratio toolbar and menu, replaces an invalid setting with a default
 * and redraws. Mouse and keyboard handlers turn canvas movement into pixel margins and write them
 * through currentCropSetting into CropSettingsHelper. Its Changed event calls UpdateCrop again,
 * but only for the ratio currently shown. Mouse-down stores the drag start point and a snapshot of
 * the setting, and mouse-move reads them; scaleFactor, set while drawing, converts canvas units
 * back to image pixels.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows.Input;

using static ZalvaRo.NGPicture;
using System.Windows.Media.Effects;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for CropTool.xaml
    /// </summary>
   
    public partial class CropTool : UserControl
    {

        public class CropSettingsHelper
        {
            /// <summary>
            /// Slots are indexed by the ratio's numeric value, so only ratios whose value casts to
            /// 0 through 10 have a slot.
            /// </summary>
            private CropSetting[] cropSettings = new CropSetting[11];

            public CropSettingsHelper()
            {
                // UpdateCrop later replaces the current ratio's slot with a default whenever it is
                // not valid for the loaded image.
                for (int i = 0; i < cropSettings.Length; i++)
                {
                    cropSettings[i] = CropSetting.Undefined;
                }
            }

            public delegate void ChangedDelegate(CropSetting.CropRatios ratio);
            public event ChangedDelegate Changed;

            public CropSetting this[CropSetting.CropRatios ratio]
            {
                get
                {
                    return cropSettings[(int)ratio];
                }
                set
                {
                    cropSettings[(int)ratio] = value;
                    // Changed is raised on every assignment, even when the same setting is stored
                    // again, so each write leads to a redraw check.
                    if (Changed != null) Changed(ratio);
                }

                
            }

            public int Length
	        {
                get
                {
                    return cropSettings.Length;
                }
	        }
        }

        
        /// <summary>
        /// Setting Source to null makes UpdateCrop hide the crop overlay; any other image
        /// re-validates and redraws the crop.
        /// </summary>
        public static readonly DependencyProperty SourceProperty =
         DependencyProperty.Register("Source", typeof(BitmapSource), typeof(CropTool), new UIPropertyMetadata(null, (s, e) =>
         {
             ((CropTool)s).UpdateCrop();
         }));

        [Category("Common Properties")]
        public BitmapSource Source
        {
            get
            {
                return (BitmapSource)GetValue(SourceProperty);
            }
            set
            {
                SetValue(SourceProperty, value);
            }
        }


        /// <summary>
        /// Defaults to Ratio4by3; switching ratios shows that ratio's own stored setting, or a
        /// default if it is not valid for the image.
        /// </summary>
        public static readonly DependencyProperty CropRatioProperty =
         DependencyProperty.Register("CropRatio", typeof(CropSetting.CropRatios), typeof(CropTool), new UIPropertyMetadata(CropSetting.CropRatios.Ratio4by3, (s, e) =>
         {
             ((CropTool)s).UpdateCrop();
         }));

        [Category("Common Properties")]
        public CropSetting.CropRatios CropRatio
        {
            get
            {
                return (CropSetting.CropRatios)GetValue(CropRatioProperty);
            }
            set
            {
                SetValue(CropRatioProperty, value);
            }
        }

        /// <summary>
        /// The callback runs only when the value changes, so the default of true is applied
        /// separately in UserControl_Loaded.
        /// </summary>
        public static readonly DependencyProperty ShowToolbarProperty =
         DependencyProperty.Register("ShowToolbar", typeof(bool), typeof(CropTool), new UIPropertyMetadata(true, (s, e) =>
         {
             ((CropTool)s).UpdateToolbarVisibility();
         }));

        [Category("Common Properties")]
        public bool ShowToolbar
        {
            get
            {
                return (bool)GetValue(ShowToolbarProperty);
            }
            set
            {
                SetValue(ShowToolbarProperty, value);
            }
        }
        
        /// <summary>
        /// Callers can read or replace the setting for any ratio; writing the slot of the current
        /// ratio redraws the crop.
        /// </summary>
        public CropSettingsHelper CropSettings
        {
            get
            {
                return cropSettings;
            }
        }
        
        CropSettingsHelper cropSettings;

        public CropTool()
        {
            InitializeComponent();

            cropSettings = new CropSettingsHelper();

            // Every write through the helper, including the control's own writes, reaches
            // cropSettingsChanged, so handlers never call DrawCrop directly.
            cropSettings.Changed += new CropSettingsHelper.ChangedDelegate(cropSettingsChanged);
            

            // The cursor is read from a pack resource in the application; the second argument lets
            // it scale with the display DPI.
            ImageMain.Cursor = new System.Windows.Input.Cursor(System.Windows.Application.GetResourceStream(
                new Uri("pack://application:,,,/ZalvaRoConnectorUI;component/src/Images/Cursors/Crosshair.cur")).Stream, true);

        }

        /// <summary>
        /// Writes to other ratios are ignored, so when a handler resets all ratios in a loop, only
        /// the assignment for CropRatio triggers a redraw.
        /// </summary>
        void cropSettingsChanged(CropSetting.CropRatios ratio)
        {
            if (Source != null && ratio == CropRatio)
            {
                UpdateCrop();
            }
        }


        /// <summary>
        /// Used as width divided by height: if it returns 1.5, a width of 300 px gives a height of
        /// 200 px.
        /// </summary>
        double currentCropRatioFactor
        {
            get
            {
                return CropSetting.CropRatioToDouble(CropRatio);
            }
        }

        /// <summary>
        /// Reads and writes the helper's slot for the current ratio; the setter raises Changed and
        /// so redraws.
        /// </summary>
        CropSetting currentCropSetting
        {
            get
            {
                return CropSettings[CropRatio];
            }
            set
            {
                CropSettings[CropRatio] = value;
            }
        }

        void UpdateCrop()
        {
            // Toolbar and menu checks are synced first, so they match CropRatio even when no image
            // is loaded.
            SetCropRatio();

            if (Source != null)
            {
                if(! currentCropSetting.IsValidForImage(Source.PixelWidth, Source.PixelHeight))
                {
                    // This assignment raises Changed, which re-enters UpdateCrop before this call
                    // goes on to draw.
                    currentCropSetting = CropSetting.DefaultCropSetting(CropRatio, Source.PixelWidth, Source.PixelHeight);
                }
                // Before layout the actual size is 0, which would make scaleFactor 0;
                // CanvasMain_SizeChanged calls UpdateCrop again once a size exists.
                if (CanvasMain.ActualHeight > 0 && CanvasMain.ActualWidth > 0)
                {
                    DrawCrop();
                }
            }
            else
            {
                HideCrop();
            }
        }


        void UpdateToolbarVisibility()
        {
            stackPanelRatio.Visibility = NGUI.BoolToVisibilty(ShowToolbar);
            contextMenu.Visibility = NGUI.BoolToVisibilty(ShowToolbar);
        }

        void HideCrop()
        {
            BorderOuter.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Canvas units per image pixel. It stays 1 until the first DrawCrop, and every mouse
        /// handler divides canvas positions by it.
        /// </summary>
        double scaleFactor = 1;

        void DrawCrop()
        {
            // Only the width sets the scale. Example: a canvas 800 wide over a 4000 px image gives
            // 0.2, so a 500 px left margin is drawn at 100.
            scaleFactor = CanvasMain.ActualWidth / Source.PixelWidth;

            double left = currentCropSetting.Left * scaleFactor;
            double top = currentCropSetting.Top * scaleFactor;
            // Margins are pixel insets from each image edge, so the visible width is the image
            // width minus both horizontal margins.
            double width = (Source.PixelWidth - currentCropSetting.Left - currentCropSetting.Right) * scaleFactor;
            double height = (Source.PixelHeight - currentCropSetting.Top - currentCropSetting.Bottom) * scaleFactor;

            Canvas.SetLeft(BorderMain, left);
            Canvas.SetTop(BorderMain, top);

            BorderMain.Width = width;
            BorderMain.Height = height;

            // The full canvas with the crop rectangle excluded leaves a frame-shaped matte that
            // covers only the area outside the crop.
            System.Windows.Media.CombinedGeometry geom = new System.Windows.Media.CombinedGeometry();
            geom.GeometryCombineMode = System.Windows.Media.GeometryCombineMode.Exclude;
            geom.Geometry1 = new System.Windows.Media.RectangleGeometry(new Rect(0, 0, CanvasMain.ActualWidth, CanvasMain.ActualHeight));
            geom.Geometry2 = new System.Windows.Media.RectangleGeometry(new Rect(left, top, width, height));

            PathMatte.Data = geom;

            PlaceHandle(EllipseLeftTop, left, top);
            // Subtracting 1 places the right and bottom handles on the last unit inside the
            // rectangle rather than just past it; PlaceHandle then offsets each handle by 5 from
            // its point.
            PlaceHandle(EllipseRightTop, left + width - 1, top);
            PlaceHandle(EllipseLeftBottom, left, top + height - 1);
            PlaceHandle(EllipseRightBottom, left + width - 1, top + height - 1);

            BorderOuter.Visibility = Visibility.Visible;
        }

        void PlaceHandle(Ellipse ellipse, double left, double top)
        {
            Canvas.SetLeft(ellipse, left - 5);
            Canvas.SetTop(ellipse, top - 5);
        }

        private void CanvasMain_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateCrop();
        }

        private void PathMatte_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A double-click on the matte re-centres every ratio's crop on the clicked point,
            // converted from canvas units to pixels.
            if (e.ClickCount == 2)
            {
                foreach (CropSetting.CropRatios ratio in Enum.GetValues(typeof(CropSetting.CropRatios)))
	            {
                    {
                        CropSettings[ratio] = CropSetting.DefaultCropSetting(ratio, Source.PixelWidth, Source.PixelHeight,
                            Mouse.GetPosition(CanvasMain).X / scaleFactor,
                            Mouse.GetPosition(CanvasMain).Y / scaleFactor);
                    }
	            }
            }
        }

        private void BorderMain_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A single click starts a move. Capturing the mouse keeps MouseMove coming when the
            // pointer leaves the border, and the snapshot lets each move be computed from the
            // start rather than step by step.
            if (e.ClickCount == 1)
            {
                Mouse.Capture(BorderMain);
                dragOffset = Mouse.GetPosition(CanvasMain);
                draggingBorder = true;
                originalCropSetting = currentCropSetting;
            }
            else
            {
                // A double-click inside the crop re-centres all ratios on the clicked point, as on
                // the matte.
                foreach (CropSetting.CropRatios ratio in Enum.GetValues(typeof(CropSetting.CropRatios)))
                {
                    {
                        CropSettings[ratio] = CropSetting.DefaultCropSetting(ratio, Source.PixelWidth, Source.PixelHeight,
                            Mouse.GetPosition(CanvasMain).X / scaleFactor,
                            Mouse.GetPosition(CanvasMain).Y / scaleFactor);
                    }
                }
            }
        }

        private void BorderMain_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            BorderMain.ReleaseMouseCapture();
            draggingBorder = false;
        }

        /// <summary>
        /// Moves the crop without resizing it. Example: image 1000 px wide, original left 100 and
        /// right 300 (width 600), scale 0.5. Dragging +100 canvas units gives left 300 and right
        /// 100; dragging +400 gives left 900 and right -500, so right becomes 0 and left 400.
        /// </summary>
        private void BorderMain_MouseMove(object sender, MouseEventArgs e)
        {
            if (draggingBorder)
            {
                Point pos = Mouse.GetPosition(CanvasMain);
                int left = currentCropSetting.Left;
                int right = currentCropSetting.Right;
                int top = currentCropSetting.Top;
                int bottom = currentCropSetting.Bottom;

                // The cast truncates toward zero, so movements smaller than one pixel are dropped.
                left = originalCropSetting.Left + (int)((pos.X - dragOffset.X) / scaleFactor);
                if (left < 0) left = 0;

                int oldWidth = Source.PixelWidth - originalCropSetting.Left - originalCropSetting.Right;
                right = Source.PixelWidth - left - oldWidth;

                if (right < 0)
                {
                    right = 0;
                    left = Source.PixelWidth - right - oldWidth;
                }

                top = originalCropSetting.Top + (int)((pos.Y - dragOffset.Y) / scaleFactor);
                if (top < 0) top = 0;

                int oldHeight = Source.PixelHeight - originalCropSetting.Top - originalCropSetting.Bottom;
                bottom = Source.PixelHeight - top - oldHeight;

                if (bottom < 0)
                {
                    bottom = 0;
                    top = Source.PixelHeight - bottom - oldHeight;
                }

                // Assigning the new setting raises Changed and redraws the crop at the new
                // position.
                currentCropSetting = new CropSetting(left, top, right, bottom, Source.PixelWidth, Source.PixelHeight);


            }
        }

        private void Ellipse_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            (sender as Ellipse).ReleaseMouseCapture();
            draggingEllipse = false;
        }

        /// <summary>
        /// Resizing uses the same start point and snapshot as a move, but the size changes while
        /// the opposite corner stays fixed.
        /// </summary>
        private void Ellipse_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Mouse.Capture(sender as Ellipse);
            dragOffset = Mouse.GetPosition(CanvasMain);
            draggingEllipse = true;
            originalCropSetting = currentCropSetting;
        }

        private void Ellipse_MouseMove(object sender, MouseEventArgs e)
        {
            // Width comes from horizontal movement and height follows from the ratio, so the crop
            // keeps its aspect ratio while resizing.
            if (draggingEllipse)
            {
                int left = currentCropSetting.Left;
                int right = currentCropSetting.Right;
                int top = currentCropSetting.Top;
                int bottom = currentCropSetting.Bottom;

                Point pos = Mouse.GetPosition(CanvasMain);

                int oldWidth = Source.PixelWidth - originalCropSetting.Left - originalCropSetting.Right;
                int width;

                if (sender == EllipseLeftBottom || sender == EllipseLeftTop)
                {
                    // For left handles, moving left (pos.X below the start) widens the crop.
                    width = oldWidth + (int)((dragOffset.X - pos.X) / scaleFactor);

                    // Limits the width so the new left margin cannot go below 0, that is, to the
                    // image width minus the original right margin.
                    if (Source.PixelWidth - width - originalCropSetting.Right < 0)
                    {
                        width = Source.PixelWidth - originalCropSetting.Right;
                    }
                }
                else
                {
                    width = oldWidth + (int)((pos.X - dragOffset.X) / scaleFactor);

                    if (Source.PixelWidth - width - originalCropSetting.Left < 0)
                    {
                        width = Source.PixelWidth - originalCropSetting.Left;
                    }
                }

                // minSize is in image pixels, so the crop is never narrower than 10 px.
                if (width < minSize) width = minSize;

                int height = (int)(width / currentCropRatioFactor);

                // Example: factor 2 and width 10 give height 5, which is raised to 10 and makes
                // the width 20.
                if (height  < minSize) 
                {
                    height = minSize;
                    width = (int)(height * currentCropRatioFactor);
                }

                // Top handles move the top edge, so the height is limited by the space above the
                // fixed bottom margin; the width is then recomputed to keep the ratio.
                if (sender == EllipseRightTop || sender == EllipseLeftTop)
                {
                    if (Source.PixelHeight - height - originalCropSetting.Bottom < 0)
                    {
                        height = Source.PixelHeight - originalCropSetting.Bottom;
                        width = (int)(height * currentCropRatioFactor);
                    }
                }
                else
                {
                    if (Source.PixelHeight - height - originalCropSetting.Top < 0)
                    {
                        height = Source.PixelHeight - originalCropSetting.Top;
                        width = (int)(height * currentCropRatioFactor);
                    }
                }

                // Each corner sets only the two margins on its own sides; the other two keep their
                // current values and anchor the opposite corner. Example: on a 1000 by 800 image
                // with left 100 and top 100, a 400 by 300 result gives right 500 and bottom 400.
                if (sender == EllipseRightBottom)
                {
                    right = Source.PixelWidth - originalCropSetting.Left - width;
                    bottom = Source.PixelHeight - originalCropSetting.Top - height;
                }
                if (sender == EllipseRightTop)
                {
                    right = Source.PixelWidth - originalCropSetting.Left - width;
                    top = Source.PixelHeight - originalCropSetting.Bottom - height;
                }
                if (sender == EllipseLeftBottom)
                {
                    left = Source.PixelWidth - originalCropSetting.Right - width;
                    bottom = Source.PixelHeight - originalCropSetting.Top - height;
                }
                if (sender == EllipseLeftTop)
                {
                    left = Source.PixelWidth - originalCropSetting.Right - width;
                    top = Source.PixelHeight - originalCropSetting.Bottom - height;
                }

                currentCropSetting = new CropSetting(left, top, right, bottom, Source.PixelWidth, Source.PixelHeight);

            }
        }

        /// <summary>
        /// Checks only the menu items and radio buttons whose Tag string matches the current ratio
        /// and unchecks the rest. Checking a radio button raises radioButtonRatioChecked, which
        /// assigns the same ratio again.
        /// </summary>
        void SetCropRatio()
        {
            foreach (var item in contextMenu.Items)
            {
                // The as-casts give null for items that are not menu items or radio buttons, so
                // those items are skipped.
                Control item2 = (item as Control);
                MenuItem item3 = item2 as MenuItem;

                if (item3 != null)
                {
                    string tag = item3.Tag as string;
                    item3.IsChecked = (tag == CropSetting.CropRatioToString(CropRatio));
                }
            }
            foreach (var item in stackPanelRatio.Children)
            {
                UIElement item2 = (item as UIElement);
                RadioButton item3 = item2 as RadioButton;

                if (item3 != null)
                {
                    string tag = item3.Tag as string;
                    item3.IsChecked = (tag == CropSetting.CropRatioToString(CropRatio));
                }
            }
            
        }

        /// <summary>
        /// The Tag must hold a string that StringToCropRatio accepts; changing CropRatio then
        /// redraws through its callback.
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            buttonSetCenter.IsChecked = false;
            CropRatio = CropSetting.StringToCropRatio((sender as MenuItem).Tag.ToString());
        }

        /// <summary>
        /// Resets only the current ratio to its default.
        /// </summary>
        private void menuItemDefault_Click(object sender, RoutedEventArgs e)
        {
            buttonSetCenter.IsChecked = false;
            currentCropSetting = CropSetting.DefaultCropSetting(CropRatio, Source.PixelWidth, Source.PixelHeight);
        }

        private void menuItemDefaultAll_Click(object sender, RoutedEventArgs e)
        {
            buttonSetCenter.IsChecked = false;
            // The prompt text comes from resources; every ratio is overwritten only after the user
            // confirms with OK.
            if(MessageBox.Show((string)FindResource("overWriteCropSetting") , 
                (string)FindResource("overWriteCropSettingTitle"), MessageBoxButton.OKCancel, MessageBoxImage.Asterisk) == MessageBoxResult.OK)
            {
                foreach (CropSetting.CropRatios ratio in Enum.GetValues(typeof(CropSetting.CropRatios)))
                {
                    {
                        CropSettings[ratio] = CropSetting.DefaultCropSetting(ratio, Source.PixelWidth, Source.PixelHeight);
                    }
                }
            }
        }
        
        /// <summary>
        /// Set on mouse-down over the border, cleared on mouse-up; it gates BorderMain_MouseMove.
        /// </summary>
        bool draggingBorder;

        /// <summary>
        /// Set on mouse-down over any corner handle, cleared on mouse-up; it gates
        /// Ellipse_MouseMove.
        /// </summary>
        bool draggingEllipse;

        /// <summary>
        /// Canvas position where the current drag started.
        /// </summary>
        Point dragOffset;

        /// <summary>
        /// Setting at the start of the drag; moves and resizes are measured against it.
        /// </summary>
        CropSetting originalCropSetting;
        
        /// <summary>
        /// Smallest crop edge when resizing, in pixels, and also the step for moving the crop with
        /// the arrow keys.
        /// </summary>
        const int minSize = 10;

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Applies the initial ShowToolbar value, because its change callback does not run for
            // the default.
            UpdateToolbarVisibility();
        }

        private void radioButtonRatioChecked(object sender, RoutedEventArgs e)
        {
            CropRatio = CropSetting.StringToCropRatio((sender as RadioButton).Tag.ToString());
            // Picking a ratio also leaves set-centre mode.
            buttonSetCenter.IsChecked = false;
        }

        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            // Arrow keys move the crop 10 px and keep its size. Example: image 1000 wide, crop
            // width 600, left 395: pressing Right gives 405, which is clamped to 400. Keys that
            // are not handled store the same setting again, which still redraws.
            if (Source != null)
            {
                int left = currentCropSetting.Left;
                int top = currentCropSetting.Top;
                int width = Source.PixelWidth- currentCropSetting.Left - currentCropSetting.Right;
                int heigth = Source.PixelHeight - currentCropSetting.Top - currentCropSetting.Bottom;

                switch(e.Key)
                {
                    case Key.Right:
                        left += minSize;
                        break;
                    case Key.Left:
                        left -= minSize;
                        break;
                    case Key.Up:
                        top -= minSize;
                        break;
                    case Key.Down:
                        top += minSize;
                        break;
                    // F2 enters set-centre mode and returns before the crop is changed.
                    case Key.F2:
                        buttonSetCenter.IsChecked = true;
                        return;
                }
                  
                if(left < 0) left = 0;
                if(top < 0) top = 0;

                if (left > Source.PixelWidth - width) left = Source.PixelWidth - width;
                if (top > Source.PixelHeight - heigth) top = Source.PixelHeight - heigth;

                currentCropSetting = new CropSetting(left, top, Source.PixelWidth - left - width,
                    Source.PixelHeight - top - heigth, Source.PixelWidth, Source.PixelHeight);

            }
        }

        private void ImageMain_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // In set-centre mode, a click on the image re-centres all ratios on that point and
            // then leaves the mode. The position is taken relative to ImageMain but divided by the
            // canvas-based scaleFactor.
            if (buttonSetCenter.IsChecked == true)
            {
                buttonSetCenter.IsChecked = false;
                foreach (CropSetting.CropRatios ratio in Enum.GetValues(typeof(CropSetting.CropRatios)))
                {
                    {
                        CropSettings[ratio] = CropSetting.DefaultCropSetting(ratio, Source.PixelWidth, Source.PixelHeight,
                            Mouse.GetPosition(ImageMain).X / scaleFactor,
                            Mouse.GetPosition(ImageMain).Y / scaleFactor);
                    }
                }

            }
        }

        private void buttonSetCenter_Checked(object sender, RoutedEventArgs e)
        {
            // Hides the crop overlay and its handles while a centre point is being picked;
            // unchecking shows them again.
            CanvasMain.Visibility = Visibility.Collapsed;
        }

        private void buttonSetCenter_Unchecked(object sender, RoutedEventArgs e)
        {
            CanvasMain.Visibility = Visibility.Visible;
        }

        private void menuItemSetCenter_Click(object sender, RoutedEventArgs e)
        {
            buttonSetCenter.IsChecked = true;
        }

    }
}
