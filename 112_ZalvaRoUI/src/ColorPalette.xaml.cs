/*
 * Shows a grid of clickable color swatches and keeps one of them, or a separate transparent
 * swatch, highlighted to match the SelectedColor dependency property. Eight columns are built:
 * white over grays, black over grays, and six columns driven by the entries of an
 * NGSettingsPalette. Each column has a top swatch and, when ShowVariations is on, five lighter and
 * darker variations below it. Setting a Session queues a palette load while a wait label shows;
 * PaletteChanged then fills the colors and follows the palette's per-entry changes. Clicks set
 * SelectedColor and raise ColorSelected, palette swatches can be swapped or imported by drag and
 * drop, and those edits can be compared with or written back to the palette.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ZalvaRo.UI {
    /// <summary>
    /// Interaction logic for ColorPalette.xaml
    /// </summary>
    public partial class ColorPalette : UserControl {
        /// <summary>
        /// Size of the swatch lookup table; CreateSwatches fills columns 0 to 7, with each top
        /// swatch in row 0 and its variations in rows 1 to 5.
        /// </summary>
        private const int maxColumns = 10;
        private const int maxRows = 6;

        #region Data members

        /// <summary>
        /// A new session queues a fresh palette load through SessionChanged.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(NGSession), typeof(ColorPalette), new UIPropertyMetadata(null, delegate(DependencyObject s, DependencyPropertyChangedEventArgs e) { ((ColorPalette)s).SessionChanged(); }));

        /// <summary>
        /// The callback gets both old and new values so PaletteChanged can move the ColorChanged
        /// subscription from the old palette to the new one.
        /// </summary>
        public static readonly DependencyProperty PaletteProperty = DependencyProperty.Register("Palette", typeof(NGSettingsPalette), typeof(ColorPalette), new UIPropertyMetadata(null, delegate(DependencyObject s, DependencyPropertyChangedEventArgs e) { ((ColorPalette)s).PaletteChanged((NGSettingsPalette)e.OldValue, (NGSettingsPalette)e.NewValue); }));

        /// <summary>
        /// Toggling this, like the size, spacing and bevel properties below, rebuilds the whole
        /// grid through CreateSwatches, because swatches are sized and laid out only when they are
        /// created.
        /// </summary>
        public static readonly DependencyProperty ShowVariationsProperty = DependencyProperty.Register("ShowVariations", typeof(bool), typeof(ColorPalette), new UIPropertyMetadata(true, delegate(DependencyObject s, DependencyPropertyChangedEventArgs e) { ((ColorPalette)s).CreateSwatches(); }));

        /// <summary>
        /// The default of Transparent means the transparent swatch, not a grid swatch, counts as
        /// selected; every change reruns UpdateSelected.
        /// </summary>
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register("SelectedColor", typeof(Color), typeof(ColorPalette), new UIPropertyMetadata(Colors.Transparent, delegate(DependencyObject s, DependencyPropertyChangedEventArgs e) { ((ColorPalette)s).UpdateSelected(); }));

        public static readonly DependencyProperty SwatchWidthProperty = DependencyProperty.Register("SwatchWidth", typeof(double), typeof(ColorPalette), new UIPropertyMetadata(15.0, delegate(DependencyObject s, DependencyPropertyChangedEventArgs e) { ((ColorPalette)s).CreateSwatches(); }));
        public static readonly DependencyProperty SwatchHeightProperty = DependencyProperty.Register("SwatchHeight", typeof(double), typeof(ColorPalette), new UIPropertyMetadata(15.0, delegate(DependencyObject s, DependencyPropertyChangedEventArgs e) { ((ColorPalette)s).CreateSwatches(); }));
        public static readonly DependencyProperty InnerBevelProperty = DependencyProperty.Register("InnerBevel", typeof(bool), typeof(ColorPalette), new UIPropertyMetadata(false, delegate (DependencyObject s, DependencyPropertyChangedEventArgs e) { ((ColorPalette)s).CreateSwatches(); }));
        public static readonly DependencyProperty SwatchSpacingProperty = DependencyProperty.Register("SwatchSpacing", typeof(double), typeof(ColorPalette), new UIPropertyMetadata(2.0, delegate(DependencyObject s, DependencyPropertyChangedEventArgs e) { ((ColorPalette)s).CreateSwatches(); }));

        /// <summary>
        /// Has no change callback and is read only when a drag is about to start in
        /// SwatchMouseMove, so it gates dragging out of swatches but not drops onto them.
        /// </summary>
        public static readonly DependencyProperty AllowDragProperty = DependencyProperty.Register("AllowDrag", typeof(bool), typeof(ColorPalette), new UIPropertyMetadata(false));
        /// <summary>
        /// Its callback reapplies the current load state so the transparent swatch's visibility is
        /// worked out again.
        /// </summary>
        public static readonly DependencyProperty AllowTransparentProperty = DependencyProperty.Register("AllowTransparent", typeof(bool), typeof(ColorPalette), new UIPropertyMetadata(false, delegate(DependencyObject s, DependencyPropertyChangedEventArgs e) { ((ColorPalette)s).AllowTransparentChanged(); }));
        public static readonly DependencyProperty CaptionTransparentProperty = DependencyProperty.Register("CaptionTransparent", typeof(string), typeof(ColorPalette), new UIPropertyMetadata("Transparent"));

        public delegate void ColorSelectedDelegate(Color color);
        /// <summary>
        /// Raised only from user clicks on a swatch or on the transparent swatch, not when
        /// SelectedColor is set in code.
        /// </summary>
        public event ColorSelectedDelegate ColorSelected;

        private enum SwatchStates {
            Normal,
            Hover,
            Selected,
        }

        /// <summary>
        /// Backing field for LoadState; assign through the property so the visibility of the panels
        /// follows.
        /// </summary>
        private NGObject.LoadStates loadState;
                
        /// <summary>
        /// Holds each swatch's own outer border, the one whose child is the inner border and
        /// rectangle, indexed by column then row; the gray frames around the swatches are not
        /// stored here.
        /// </summary>
        private Border[,] swatch = new Border[maxColumns, maxRows];

        #endregion

        /// <summary>
        /// InitializeComponent must come first because the LoadState setter touches the named XAML
        /// elements. NotInitialized hides both the grid and the wait label until a session starts a
        /// load; with no Session yet, the SessionChanged call inside CreateSwatches does nothing.
        /// </summary>
        public ColorPalette() {
            InitializeComponent();
            LoadState = NGObject.LoadStates.NotInitialized;
            CreateSwatches();
        }

        #region Properties

        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        [System.ComponentModel.Category("Common Properties")]
        public NGSettingsPalette Palette {
            get { return (NGSettingsPalette)GetValue(PaletteProperty); }
            set { SetValue(PaletteProperty, value); ; }
        }

        [System.ComponentModel.Category("Common Properties")]
        public bool ShowVariations {
            get { return (bool)GetValue(ShowVariationsProperty); }
            set { SetValue(ShowVariationsProperty, value); }
        }

        [System.ComponentModel.Category("Common Properties")]
        public Color SelectedColor {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        [System.ComponentModel.Category("Common Properties")]
        public double SwatchWidth {
            get { return (double)GetValue(SwatchWidthProperty); }
            set { SetValue(SwatchWidthProperty, value); }
        }

        [System.ComponentModel.Category("Common Properties")]
        public double SwatchHeight {
            get { return (double)GetValue(SwatchHeightProperty); }
            set { SetValue(SwatchHeightProperty, value); }
        }

        public bool InnerBevel {
            get { return (bool)GetValue(InnerBevelProperty); }
            set { SetValue(InnerBevelProperty, value); }
        }

        [System.ComponentModel.Category("Common Properties")]
        public double SwatchSpacing {
            get { return (double)GetValue(SwatchSpacingProperty); }
            set { SetValue(SwatchSpacingProperty, value); }
        }

        public bool AllowDrag {
            get { return (bool)GetValue(AllowDragProperty); }
            set { SetValue(AllowDragProperty, value); }
        }

        public bool AllowTransparent {
            get { return (bool)GetValue(AllowTransparentProperty); }
            set { SetValue(AllowTransparentProperty, value); }
        }

        /// <summary>
        /// Reassigning the same state reruns the setter's switch, which is the only place the
        /// transparent swatch's visibility is set.
        /// </summary>
        private void AllowTransparentChanged() {
            LoadState = loadState;
        }

        public string CaptionTransparent {
            get { return (string)GetValue(CaptionTransparentProperty); }
            set { SetValue(CaptionTransparentProperty, value); }
        }

        /// <summary>
        /// Each state decides whether the wait label or the grid is shown. Outside Normal, an
        /// allowed transparent swatch is Hidden rather than Collapsed, so it keeps its space and
        /// the layout does not jump when loading ends.
        /// </summary>
        private NGObject.LoadStates LoadState {
            get { return loadState; }
            set { 
                loadState = value;
                switch(value) {
                    case NGObject.LoadStates.NotInitialized:
                        waitLabel.Visibility = Visibility.Collapsed;
                        stackPanelMain.Visibility = Visibility.Collapsed;
                        swatchTransparent.Visibility = (AllowTransparent == true) ? Visibility.Hidden : Visibility.Collapsed;
                        break;
                    case NGObject.LoadStates.Normal:
                        waitLabel.Visibility = Visibility.Collapsed;
                        stackPanelMain.Visibility = Visibility.Visible;
                        swatchTransparent.Visibility = (AllowTransparent == true) ? Visibility.Visible : Visibility.Collapsed;
                        break;
                    default:
                        waitLabel.Visibility = Visibility.Visible;
                        stackPanelMain.Visibility = Visibility.Collapsed;
                        swatchTransparent.Visibility = (AllowTransparent == true) ? Visibility.Hidden : Visibility.Collapsed;
                        break;
                }
            }
        }

        #endregion

        #region Methods

        private Border selectedSwatch;

        /// <summary>
        /// Write-only; reads go through the field. Restores the previous swatch to its plain look
        /// before marking the new one, and assigning null just clears the mark.
        /// </summary>
        private Border SelectedSwatch {
            set {
                if (selectedSwatch != null) SetSwatchBorder(selectedSwatch, SwatchStates.Normal);
                selectedSwatch = value;
                if (selectedSwatch != null) SetSwatchBorder(value, SwatchStates.Selected);
            }
        }

        private void SetSwatchBorder(int column, int row, SwatchStates state) {
            SetSwatchBorder(swatch[column, row], state);
        }

        /// <summary>
        /// Hover and Selected draw two 1-pixel borders and shrink the rectangle by 4 so the swatch
        /// keeps its outer size: with the default 15x15 the rectangle becomes 11x11, plus 2 pixels
        /// on each side. Normal drops the outer border and, with InnerBevel, keeps a white 1-pixel
        /// inner border around a rectangle 2 smaller, which is 13x13.
        /// </summary>
        private void SetSwatchBorder(Border borderOuter, SwatchStates state) {
            var borderInner = (Border)borderOuter.Child;
            var rectangle = (Rectangle)borderInner.Child;

            switch (state) {
                case SwatchStates.Normal:
                    borderOuter.BorderThickness = new Thickness(0);
                    if (InnerBevel) {
                        borderInner.BorderThickness = new Thickness(1);
                        borderInner.BorderBrush = Brushes.White;
                        rectangle.Width = SwatchWidth - 2;
                        rectangle.Height = SwatchHeight - 2;
                    } else {
                        borderInner.BorderThickness = new Thickness(0);
                        rectangle.Width = SwatchWidth;
                        rectangle.Height = SwatchHeight;
                    }
                    break;
                case SwatchStates.Hover:
                    // Hover and Selected differ only in this outer border color; the inner
                    // highlight is the same for both.
                    borderOuter.BorderBrush = new SolidColorBrush(Color.FromRgb(242, 148, 54));
                    borderOuter.BorderThickness = new Thickness(1);
                    borderInner.BorderBrush = new SolidColorBrush(Color.FromRgb(255, 226, 148));
                    borderInner.BorderThickness = new Thickness(1);
                    rectangle.Width = SwatchWidth - 4;
                    rectangle.Height = SwatchHeight - 4;
                    break;
                case SwatchStates.Selected:
                    borderOuter.BorderBrush = new SolidColorBrush(Color.FromRgb(239, 72, 16));
                    borderOuter.BorderThickness = new Thickness(1);
                    borderInner.BorderBrush = new SolidColorBrush(Color.FromRgb(255, 226, 148));
                    borderInner.BorderThickness = new Thickness(1);
                    rectangle.Width = SwatchWidth - 4;
                    rectangle.Height = SwatchHeight - 4;
                    break;
            }
        }

        /// <summary>
        /// Only brushes change here, never thicknesses, so the transparent swatch keeps the same
        /// size in every state.
        /// </summary>
        private void SetSwatchBorderTransparent(SwatchStates state) {
            switch (state) {
                case SwatchStates.Normal:
                    borderTransparentOuter.BorderBrush = Brushes.Transparent;
                    borderTransparentInner.BorderBrush = Brushes.Transparent;
                    break;
                case SwatchStates.Hover:
                    borderTransparentOuter.BorderBrush = new SolidColorBrush(Color.FromRgb(242, 148, 54));
                    borderTransparentInner.BorderBrush = new SolidColorBrush(Color.FromRgb(255, 226, 148));
                    break;
                case SwatchStates.Selected:
                    borderTransparentOuter.BorderBrush = new SolidColorBrush(Color.FromRgb(239, 72, 16));
                    borderTransparentInner.BorderBrush = new SolidColorBrush(Color.FromRgb(255, 226, 148));
                    break;
            }
        }

        /// <summary>
        /// Rebuilds all eight columns from scratch, so every swatch loses its fill; SessionChanged
        /// is then called to queue a palette load that can fill them again.
        /// </summary>
        private void CreateSwatches() {
            stackPanelMain.Children.Clear();
            for (int i = 0; i < 8; i++) stackPanelMain.Children.Add(CreateSwatchBar(i));
            SessionChanged();
        }

        #region Palette manipulation 

        /// <summary>
        /// Column 0 row 0 is set to white even when the new palette is null. Column 0 variations
        /// step down by 20 from 255 (235, 215, 195, 175, 155), and column 1 steps down from 150
        /// (130, 110, 90, 70, 50) under black. Subscribing last means no change event arrives while
        /// the grid is only half filled.
        /// </summary>
        private void PaletteChanged(NGSettingsPalette oldPalette, NGSettingsPalette newPalette) {
            if (oldPalette != null) oldPalette.ColorChanged -= ColorChanged;

            SetSwatchColor(0, 0, Colors.White);
            if (newPalette != null) {
                for (int i = 1; i <= 5; i++) {
                    int t = 255 - 20 * i;
                    SetSwatchColor(0, i, Color.FromRgb((byte)t, (byte)t, (byte)t));
                }

                SetSwatchColor(1, 0, Colors.Black);
                for (int i = 1; i <= 5; i++) {
                    int t = 150 - 20 * i;
                    SetSwatchColor(1, i, Color.FromRgb((byte)t, (byte)t, (byte)t));
                }

                // Palette entries 0 to 5 go to grid columns 2 to 7.
                for (int i = 0; i < 6; i++) SetSwatchColorsPalette(i, newPalette[i]);

                UpdateSelected();
                newPalette.ColorChanged += ColorChanged;
            }
        }

        /// <summary>
        /// Handler for the palette's per-entry change: regenerates that entry's column and checks
        /// again which swatch matches SelectedColor.
        /// </summary>
        private void ColorChanged(int index, Color newColor) {
            SetSwatchColorsPalette(index, newColor);
            UpdateSelected();
        }

        /// <summary>
        /// The Loading state shows the wait label until one of the two callbacks sets Normal.
        /// </summary>
        private void SessionChanged() {
            if (Session != null) {
                LoadState = NGObject.LoadStates.Loading;
                Session.SettingsPaletteController.QueueLoad(delegate(NGSettingsPalette p) {
                    // Setting Palette runs PaletteChanged while LoadState is still Loading, where
                    // UpdateSelected does nothing, so the selection is marked again once Loaded.
                    Palette = p;
                    LoadState = NGObject.LoadStates.Normal;
                    UpdateSelected();
                }, delegate (Exception x) {
                    LoadState = NGObject.LoadStates.Normal;
                    UpdateSelected();
                });
            }
        }

        /// <summary>
        /// Column is the palette index, so the grid column is column + 2. Value is clamped to
        /// 0.3..0.8 so the five variations, which step from V+0.2 down to V-0.2 by 0.1, stay within
        /// 0.1..1.0, while saturation rises from 20% to 100% of the original. Example: S=1.0 and
        /// V=0.5 give rows 1 to 5 with V of 0.7, 0.6, 0.5, 0.4, 0.3 and S of 0.2, 0.4, 0.6, 0.8,
        /// 1.0.
        /// </summary>
        private void SetSwatchColorsPalette(int column, Color color) {
            SetSwatchColor(column + 2, 0, color);
            HsvColor hsv = NGColor.ConvertRgbToHsv(color.R, color.G, color.B);
            double startSaturation = hsv.S;
            double startValue = hsv.V;
            if (startValue < 0.3) startValue = 0.3;
            if (startValue > 0.8) startValue = 0.8;
            for (int i = 0; i < 5; i++) {
                hsv.V = (startValue + 0.2) - (0.1 * i);
                hsv.S = (startSaturation * 0.2) * (i + 1);
                SetSwatchColor(column + 2, i + 1, NGColor.ConvertHsvToRgb(hsv));
            }
        }

        #endregion

        /// <summary>
        /// Does nothing until loading is over. A transparent selection marks only the transparent
        /// swatch. Otherwise the current swatch is kept if it still shows SelectedColor; if not,
        /// the first match is marked, scanning column by column from top to bottom, or nothing is
        /// marked when no swatch matches.
        /// </summary>
        private void UpdateSelected() {
            if (LoadState == NGObject.LoadStates.Normal) {
                if (SelectedColor.Equals(Colors.Transparent)) {
                    SelectedSwatch = null;
                    SetSwatchBorderTransparent(SwatchStates.Selected);
                } else {
                    SetSwatchBorderTransparent(SwatchStates.Normal);
                    if (selectedSwatch != null && SelectedColor.Equals(GetSwatchColor(selectedSwatch))) return;

                    for (int column = 0; column < maxColumns; column++) {
                        for (int row = 0; row < maxRows; row++) {
                            if (swatch[column, row] != null) {
                                if (SelectedColor.Equals(GetSwatchColor(column, row))) {
                                    SelectedSwatch = swatch[column, row];
                                    return;
                                }
                            }
                        }
                    }
                    SelectedSwatch = null;
                }
            }
        }

        private void SetSwatchColor(int column, int row, Color color) {
            color = SetSwatchColor(swatch[column, row], color);
        }

        private static Color SetSwatchColor(Border borderOuter, Color color) {
            ((Rectangle)((Border)borderOuter.Child).Child).Fill = new SolidColorBrush(color);
            return color;
        }

        private Color GetSwatchColor(int column, int row) {
            return GetSwatchColor(swatch[column, row]);
        }

        /// <summary>
        /// A swatch whose fill is not a SolidColorBrush, such as one never filled, reads as
        /// Transparent.
        /// </summary>
        private static Color GetSwatchColor(Border borderOuter) {
            var brush = ((Rectangle)((Border)borderOuter.Child).Child).Fill as SolidColorBrush;
            if (brush != null) return brush.Color;
            return Colors.Transparent;
        }

        /// <summary>
        /// Compares only the six top palette swatches (columns 2 to 7) with the palette entries, so
        /// drag and drop edits show up here; returns false when no palette is set.
        /// </summary>
        public bool IsPaletteChanged() {
            if (Palette != null) {
                for (int i = 0; i < 6; i++) {
                    if (Palette[i] != GetSwatchColor(i + 2, 0)) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Writes the six top palette swatches into the given palette, with index i taken from grid
        /// column i + 2.
        /// </summary>
        public void SaveToPalette(NGSettingsPalette palette) {
            for (int i = 0; i < 6; i++) palette[i] = GetSwatchColor(i + 2, 0);
        }

        public void SaveToPalette() {
            if (Palette != null) SaveToPalette(Palette);
        }

        /// <summary>
        /// Regenerates all six palette columns from the given palette, replacing any drag and drop
        /// edits on the top swatches.
        /// </summary>
        public void LoadFromPalette(NGSettingsPalette palette) {
            for (int i = 0; i < 6; i++) SetSwatchColorsPalette(i, palette[i]);
            UpdateSelected();
        }

        public void LoadFromPalette() {
            if (Palette != null) LoadFromPalette(Palette);
        }

        /// <summary>
        /// Only columns after the first get a left margin, which gives SwatchSpacing gaps between
        /// columns. Only palette columns (above 1) get drag and drop on their top swatch; the gray
        /// columns and all variation swatches do not.
        /// </summary>
        private StackPanel CreateSwatchBar(int column) {
            var swatchPanel = new StackPanel();
            if (column > 0) { swatchPanel.Margin = new Thickness(SwatchSpacing, 0, 0, 0); }

            var borderOuter = new Border();
            borderOuter.BorderThickness = new Thickness(1);
            borderOuter.BorderBrush = Brushes.LightGray;
            borderOuter.HorizontalAlignment = HorizontalAlignment.Left;

            Border borderOuterTemp = CreateSwatch((column > 1));
            borderOuter.Child = borderOuterTemp;
            // The lookup stores the swatch itself rather than the gray frame around it, because
            // the color helpers expect a border whose child is the inner border.
            swatch[column, 0] = borderOuterTemp;

            swatchPanel.Children.Add(borderOuter);
            if (ShowVariations) {
                var verticalBorderOuter = new Border();
                verticalBorderOuter.BorderThickness = new Thickness(1);
                verticalBorderOuter.BorderBrush = Brushes.LightGray;
                verticalBorderOuter.HorizontalAlignment = HorizontalAlignment.Left;
                verticalBorderOuter.Margin = new Thickness(0, SwatchSpacing, 0, 0);

                // The five variation swatches share one gray frame, placed SwatchSpacing below the
                // top swatch.
                StackPanel verticalStackPanel = new StackPanel();
                for (int row = 0; row < 5; row++) {
                    Border verticalBorderOuterTemp = CreateSwatch(false);
                    verticalStackPanel.Children.Add(verticalBorderOuterTemp);
                    swatch[column, row + 1] = verticalBorderOuterTemp;
                }
                verticalBorderOuter.Child = verticalStackPanel;
                swatchPanel.Children.Add(verticalBorderOuter);
            }
            return swatchPanel;
        }

        /// <summary>
        /// Builds the chain of outer border, inner border and rectangle that the color helpers and
        /// SetSwatchBorder cast through; every swatch gets hover and click handling.
        /// </summary>
        private Border CreateSwatch(bool allowDrop) {
            var borderOuter = new Border();
            var borderInner = new Border();
            var rectangle = new Rectangle();
            borderInner.Child = rectangle;
            borderOuter.Child = borderInner;

            if (InnerBevel) {
                borderInner.BorderBrush = Brushes.White;
                borderInner.BorderThickness = new Thickness(1);
                rectangle.Width = SwatchWidth - 2;
                rectangle.Height = SwatchHeight - 2;
            }
            else {
                rectangle.Width = SwatchWidth;
                rectangle.Height = SwatchHeight;
            }

            borderOuter.MouseEnter += SwatchMouseEnter;
            borderOuter.MouseLeave += SwatchMouseLeave;
            borderOuter.MouseLeftButtonUp += SwatchMouseUp;
            if (allowDrop) {
                borderOuter.AllowDrop = true;
                borderOuter.DragEnter += SwatchDragOver;
                borderOuter.DragOver += SwatchDragOver;
                borderOuter.Drop += SwatchDrop;
                borderOuter.MouseDown += SwatchMouseDown;
                borderOuter.MouseMove += SwatchMouseMove;
            }
            return borderOuter;
        }

        /// <summary>
        /// The swatch is marked before SelectedColor changes so that UpdateSelected, run by the
        /// property callback, finds that it already holds the color and keeps it instead of jumping
        /// to the first swatch with an equal color.
        /// </summary>
        private void SwatchMouseUp(object sender, MouseButtonEventArgs e) {
            Border border = (Border)sender;
            SelectedSwatch = border;
            SelectedColor = GetSwatchColor(border);
            if (ColorSelected != null) ColorSelected(SelectedColor);
            // Ends any armed drag once the click completes.
            dragging = false;
        }

        private void SwatchMouseEnter(object sender, MouseEventArgs e) {
            var borderOuter = (Border)sender;
            if (borderOuter == selectedSwatch) SetSwatchBorder(borderOuter, SwatchStates.Selected);
            else SetSwatchBorder(borderOuter, SwatchStates.Hover);
        }

        private void SwatchMouseLeave(object sender, MouseEventArgs e) {
            var borderOuter = (Border)sender;
            if (borderOuter == selectedSwatch) SetSwatchBorder(borderOuter, SwatchStates.Selected);
            else SetSwatchBorder(borderOuter, SwatchStates.Normal);
        }

        /// <summary>
        /// Refuses the drop unless the data carries a DragDataColor from a different swatch, so
        /// dropping a swatch onto itself shows no effect.
        /// </summary>
        private void SwatchDragOver(object sender, DragEventArgs e) {
            e.Handled = true;
            e.Effects = DragDropEffects.None;
            DragDataColor dragData = e.Data.GetData(typeof(DragDataColor)) as DragDataColor;
            if (dragData != null && dragData.InvokingControl != sender) e.Effects = DragDropEffects.Move;
        }

        /// <summary>
        /// Within the same ColorPalette the two swatches swap colors. From another ColorPalette the
        /// color is copied in and the source keeps its own; if a top swatch in columns 0 to 4
        /// already shows that color, the user is asked and can cancel. UpdateSelected then marks
        /// the selection again, since the selected color may now sit on a different swatch.
        /// </summary>
        private void SwatchDrop(object sender, DragEventArgs e) {
            DragDataColor dragData = e.Data.GetData(typeof(DragDataColor)) as DragDataColor;

            if (dragData != null) {
                Border destinationSwatch = sender as Border;
                if (destinationSwatch != null) {
                    Color tempColor;
                    if (NGUI.GetParent<ColorPalette>(destinationSwatch) == NGUI.GetParent<ColorPalette>(dragData.InvokingControl)) {
                        tempColor = GetSwatchColor(destinationSwatch);
                        SetSwatchColor(destinationSwatch, dragData.Color);
                        SetSwatchColor((Border)dragData.InvokingControl, tempColor);
                    } else {
                        for (int i = 0; i < 5; i++) {
                            if (GetSwatchColor(i, 0) == dragData.Color) {
                                if (MessageBox.Show((string)FindResource("colorExists"), (string)FindResource("colorPalette"), MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel) return;
                                break;
                            }
                        }

                        SetSwatchColor((Border)sender, dragData.Color);
                    }

                    UpdateSelected();
                }
            }
        }

        private Point dragStartPoint;
        private bool dragging = false;

        /// <summary>
        /// The position is taken relative to the root element so later moves can be compared with
        /// it; this only arms a drag, and SwatchMouseMove starts it.
        /// </summary>
        private void SwatchMouseDown(object sender, MouseButtonEventArgs e) {
            dragStartPoint = e.GetPosition(null);
            dragging = true;
        }

        /// <summary>
        /// The drag starts only after the pointer has moved past the system minimum drag distance
        /// on either axis. DoDragDrop blocks until the drop ends, and the armed state is then
        /// cleared, so a single press starts at most one drag.
        /// </summary>
        private void SwatchMouseMove(object sender, MouseEventArgs e) {
            if (dragging && AllowDrag && e.LeftButton == MouseButtonState.Pressed) {
                var position = e.GetPosition(null);
                var diff = dragStartPoint - position;
                if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance || Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance) {
                    // The swatch is recorded as the invoking control so drop targets can refuse a
                    // drop onto itself and, within one palette, write the swapped color back into
                    // it.
                    var dragData = new DragDataColor(((Border)sender), GetSwatchColor((Border)sender));
                    DataObject data = new DataObject();
                    data.SetData(typeof(DragDataColor), dragData);
                    DragDrop.DoDragDrop(this, data, DragDropEffects.Move);
                    dragging = false;
                }
            }
        }

        /// <summary>
        /// Keeps the selected look while hovering if transparent is the current selection.
        /// </summary>
        private void borderTransparentOuter_MouseEnter(object sender, MouseEventArgs e) {
            SetSwatchBorderTransparent((SelectedColor.Equals(Colors.Transparent) == true) ? SwatchStates.Selected : SwatchStates.Hover);
        }

        private void Border_MouseLeave(object sender, MouseEventArgs e) {
            SetSwatchBorderTransparent((SelectedColor.Equals(Colors.Transparent) == true) ? SwatchStates.Selected : SwatchStates.Normal);
        }

        /// <summary>
        /// Setting SelectedColor to Transparent makes UpdateSelected clear any grid swatch mark and
        /// mark the transparent swatch instead.
        /// </summary>
        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            SelectedColor = Colors.Transparent;
            if (ColorSelected != null) ColorSelected(SelectedColor);
        }


        #endregion
    }
}
