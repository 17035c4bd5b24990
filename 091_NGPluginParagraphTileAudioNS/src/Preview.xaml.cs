/*
 * Arranges a picture border and a text box inside gridMain according to a layout name held in the
 * PreviewData string. Setting PreviewData, by code or by binding, fires the property-changed
 * callback, which calls Update. The constructor also calls Update once. Each call to Update
 * rebuilds the grid's rows or columns and reassigns both children's cells.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;

namespace NGPluginParagraphTileAudioNS
{
    /// <summary>
    /// Interaction logic for Preview.xaml
    /// </summary>
    public partial class Preview : UserControl
    {
        /// <summary>
        /// Layout name as text; changing it re-runs Update, so the grid follows the value
        /// immediately.
        /// </summary>
        public string PreviewData
        {
            get { return (string)GetValue(PreviewDataProperty); }
            set { SetValue(PreviewDataProperty, value); }
        }

        // Using a DependencyProperty as the backing store for PreviewData.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty PreviewDataProperty =
            DependencyProperty.Register("PreviewData", typeof(string), typeof(Preview),
              new PropertyMetadata("", (s, e) => ((Preview)s).Update()));

        /// <summary>
        /// Converts PreviewData to a Layouts value and rebuilds gridMain for it; a value that
        /// matches no case leaves the grid as it was.
        /// </summary>
        void Update()
        {
            // PictureLeftTextRight is passed alongside PreviewData as the second argument.
            NGPluginParagraphTileAudio.Layouts layouts = NG.StringToEnum<NGPluginParagraphTileAudio.Layouts>(PreviewData, NGPluginParagraphTileAudio.Layouts.PictureLeftTextRight);

            switch (layouts)
            {
                case NGPluginParagraphTileAudio.Layouts.PictureTopTextBottom:
                    // Both definition collections are cleared in each case so rows or columns from
                    // a previous layout don't stay behind; with no column definitions the grid
                    // acts as a single column.
                    gridMain.ColumnDefinitions.Clear();
                    gridMain.RowDefinitions.Clear();
                    // Auto rows size to their content, so picture and text stack at their natural
                    // heights.
                    gridMain.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
                    gridMain.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
                    // Row and column are both set on each child, overwriting cells left by an
                    // earlier layout.
                    Grid.SetRow(borderPicture, 0);
                    Grid.SetRow(boxControl, 1);
                    Grid.SetColumn(borderPicture, 0);
                    Grid.SetColumn(boxControl, 0);
                    break;
                case NGPluginParagraphTileAudio.Layouts.TextTopPictureBottom:
                    gridMain.ColumnDefinitions.Clear();
                    gridMain.RowDefinitions.Clear();
                    gridMain.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
                    gridMain.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
                    Grid.SetRow(borderPicture, 1);
                    Grid.SetRow(boxControl, 0);
                    Grid.SetColumn(borderPicture, 0);
                    Grid.SetColumn(boxControl, 0);
                    break;
                case NGPluginParagraphTileAudio.Layouts.PictureLeftTextRight:
                    gridMain.ColumnDefinitions.Clear();
                    gridMain.RowDefinitions.Clear();
                    // Two star columns of weight 1 split the width equally; a 600-pixel-wide grid
                    // gives each child 300.
                    gridMain.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                    gridMain.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                    Grid.SetRow(borderPicture, 0);
                    Grid.SetRow(boxControl, 0);
                    Grid.SetColumn(borderPicture, 0);
                    Grid.SetColumn(boxControl, 1);
                    break;
                case NGPluginParagraphTileAudio.Layouts.TextLeftPictureRight:
                    gridMain.ColumnDefinitions.Clear();
                    gridMain.RowDefinitions.Clear();
                    gridMain.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                    gridMain.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                    Grid.SetRow(borderPicture, 0);
                    Grid.SetRow(boxControl, 0);
                    Grid.SetColumn(borderPicture, 1);
                    Grid.SetColumn(boxControl, 0);
                    break;
            }
        }

        public Preview()
        {
            InitializeComponent();
            // Update is called here because the callback does not fire for the registered default
            // value, and gridMain and its children exist only after InitializeComponent.
            Update();
        }
    }
}
