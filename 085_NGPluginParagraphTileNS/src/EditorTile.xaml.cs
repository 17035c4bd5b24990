/*
 * Hosts the tile editor's controls and arranges them by the chosen layout. The constructor fills
 * the layout combo box with six layouts; choosing one moves the text and picture areas within the
 * grid and then calls SetCrop. Three crop-ratio dependency properties, set by the paragraph editor
 * according to tile height, also call SetCrop whenever one changes. SetCrop hands the ratio that
 * fits the current layout to the picture selector.
 */
using static ZalvaRo.NGPicture;
using ZalvaRo;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphTileNS
{
    /// <summary>
    /// Interaction logic for EditorTile.xaml
    /// </summary>
    public partial class EditorTile : UserControl
    {
        #region DependencyProperties

        /// <summary>
        /// Ratio for a picture filling the whole tile. All three ratio properties share
        /// OnCropRatioChanged, so changing any of them reapplies the crop.
        /// </summary>
        public static readonly DependencyProperty CropRatioFullProperty =
            DependencyProperty.Register(
                nameof(CropRatioFull),
                typeof(CropSetting.CropRatios),
                typeof(EditorTile),
                new PropertyMetadata
                (
                    CropSetting.CropRatios.Ratio1by1,
                    OnCropRatioChanged
                )
            );

        public CropSetting.CropRatios CropRatioFull
        {
            get => (CropSetting.CropRatios)GetValue(CropRatioFullProperty);
            set => SetValue(CropRatioFullProperty, value);
        }

        /// <summary>
        /// Ratio used by SetCrop when the picture sits above or below the text and takes one of the
        /// two rows.
        /// </summary>
        public static readonly DependencyProperty CropRatioHalfHeightProperty =
            DependencyProperty.Register(
                nameof(CropRatioHalfHeight),
                typeof(CropSetting.CropRatios),
                typeof(EditorTile),
                new PropertyMetadata
                (
                    CropSetting.CropRatios.Ratio2by1,
                    OnCropRatioChanged
                )
            );

        public CropSetting.CropRatios CropRatioHalfHeight
        {
            get => (CropSetting.CropRatios)GetValue(CropRatioHalfHeightProperty);
            set => SetValue(CropRatioHalfHeightProperty, value);
        }

        /// <summary>
        /// Ratio used by SetCrop when the picture sits beside the text and takes one of the two
        /// columns.
        /// </summary>
        public static readonly DependencyProperty CropRatioHalfWidthProperty =
            DependencyProperty.Register(
                nameof(CropRatioHalfWidth),
                typeof(CropSetting.CropRatios),
                typeof(EditorTile),
                new PropertyMetadata
                (
                    CropSetting.CropRatios.Ratio1by2,
                    OnCropRatioChanged
                )
            );

        public CropSetting.CropRatios CropRatioHalfWidth
        {
            get => (CropSetting.CropRatios)GetValue(CropRatioHalfWidthProperty);
            set => SetValue(CropRatioHalfWidthProperty, value);
        }

        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register(
                nameof(Session),
                typeof(NGSession),
                typeof(EditorTile),
                new PropertyMetadata
                (
                    null
                )
            );

        public NGSession Session
        {
            get => (NGSession)GetValue(SessionProperty);
            set => SetValue(SessionProperty, value);
        }

        #endregion

        #region Constructors

        public EditorTile()
        {
            InitializeComponent();
            // These six values are the only combo box items, so SelectedItem, once set, is one of
            // these Layouts values, which the casts in the handler and SetCrop rely on.
            comboBoxLayout.ItemsSource = new List<NGPluginParagraphTileOne.Layouts>
            {
                NGPluginParagraphTileOne.Layouts.Text,
                NGPluginParagraphTileOne.Layouts.Picture,
                NGPluginParagraphTileOne.Layouts.PictureLeftTextRight,
                NGPluginParagraphTileOne.Layouts.TextLeftPictureRight,
                NGPluginParagraphTileOne.Layouts.PictureTopTextBottom,
                NGPluginParagraphTileOne.Layouts.TextTopPictureBottom
            };
        }

        #endregion

        #region Events

        /// <summary>
        /// The spans describe a two-by-two grid: Text and Picture give one area all four cells and
        /// collapse the other, left/right layouts give each area one column spanning both rows, and
        /// top/bottom layouts give each one row spanning both columns. A 3-unit margin on each
        /// touching side leaves a 6-unit gap between the areas.
        /// </summary>
        private void ComboBoxLayout_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            switch ((NGPluginParagraphTileOne.Layouts)comboBoxLayout.SelectedItem)
            {
                case NGPluginParagraphTileOne.Layouts.Text:
                    PlaceElement(gridText, 0, 0, 2, 2, new Thickness(0, 0, 0, 0));
                    HideElement(gridPicture);
                    break;
                case NGPluginParagraphTileOne.Layouts.Picture:
                    PlaceElement(gridPicture, 0, 0, 2, 2, new Thickness(0, 0, 0, 0));
                    HideElement(gridText);
                    break;
                case NGPluginParagraphTileOne.Layouts.PictureLeftTextRight:
                    PlaceElement(gridPicture, 0, 0, 2, 1, new Thickness(0, 0, 3, 0));
                    PlaceElement(gridText, 0, 1, 2, 1, new Thickness(3, 0, 0, 0));
                    break;
                case NGPluginParagraphTileOne.Layouts.TextLeftPictureRight:
                    PlaceElement(gridText, 0, 0, 2, 1, new Thickness(0, 0, 3, 0));
                    PlaceElement(gridPicture, 0, 1, 2, 1, new Thickness(3, 0, 0, 0));
                    break;
                case NGPluginParagraphTileOne.Layouts.PictureTopTextBottom:
                    PlaceElement(gridPicture, 0, 0, 1, 2, new Thickness(0, 0, 0, 3));
                    PlaceElement(gridText, 1, 0, 1, 2, new Thickness(0, 3, 0, 0));
                    break;
                case NGPluginParagraphTileOne.Layouts.TextTopPictureBottom:
                    // Picture goes to row 1 and text to row 0; the margins follow the row, not the
                    // element.
                    PlaceElement(gridPicture, 1, 0, 1, 2, new Thickness(0, 3, 0, 0));
                    PlaceElement(gridText, 0, 0, 1, 2, new Thickness(0, 0, 0, 3));
                    break;
            }
            // Runs after placement so the picture selector's ratio matches the new layout.
            SetCrop();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Static callback shared by the three crop-ratio properties; it forwards to the instance
        /// whose property changed.
        /// </summary>
        private static void OnCropRatioChanged(DependencyObject s, DependencyPropertyChangedEventArgs e)
        {
            ((EditorTile)s).SetCrop();
        }

        /// <summary>
        /// Text has no case, so in that layout the picture selector keeps whatever crop ratio it
        /// had while gridPicture is collapsed.
        /// </summary>
        private void SetCrop()
        {
            switch ((NGPluginParagraphTileOne.Layouts)comboBoxLayout.SelectedItem)
            {
                case NGPluginParagraphTileOne.Layouts.Picture:
                    pictureSelector.CropRatio = CropRatioFull;
                    break;
                case NGPluginParagraphTileOne.Layouts.PictureLeftTextRight:
                case NGPluginParagraphTileOne.Layouts.TextLeftPictureRight:
                    pictureSelector.CropRatio = CropRatioHalfWidth;
                    break;
                case NGPluginParagraphTileOne.Layouts.PictureTopTextBottom:
                case NGPluginParagraphTileOne.Layouts.TextTopPictureBottom:
                    pictureSelector.CropRatio = CropRatioHalfHeight;
                    break;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="element"></param>
        /// <param name="row"></param>
        /// <param name="column"></param>
        /// <param name="rowSpan"></param>
        /// <param name="columnSpan"></param>
        /// <param name="margin"></param>
        private void PlaceElement(FrameworkElement element, int row, int column, int rowSpan, int columnSpan, Thickness margin)
        {
            // Position, spans, margin and visibility are all set together, so each call fully
            // defines where the area shows.
            Grid.SetRow(element, row);
            Grid.SetColumn(element, column);
            Grid.SetRowSpan(element, rowSpan);
            Grid.SetColumnSpan(element, columnSpan);
            element.Margin = margin;
            // Needed because the Text and Picture layouts collapse the other area; without it,
            // switching to a split layout would leave that area hidden.
            element.Visibility = Visibility.Visible;
        }

        private void HideElement(UIElement element)
        {
            // Collapsed rather than Hidden, so the area takes no layout space.
            element.Visibility = Visibility.Collapsed;
        }

        #endregion
    }
}
