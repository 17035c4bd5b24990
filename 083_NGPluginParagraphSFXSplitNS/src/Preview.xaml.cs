/*
 * Shows a small preview of the split layout. It moves the picture and text parts between grid
 * columns according to the picture position name it receives through the PreviewData dependency
 * property.
 */
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphSFXSplitNS {
    /// <summary>
    /// Interaction logic for Preview.xaml
    /// </summary>
    public partial class Preview: UserControl {

        public string PreviewData {
            get { return (string)GetValue(PreviewDataProperty); }
            set { SetValue(PreviewDataProperty, value); }
        }

        public static readonly DependencyProperty PreviewDataProperty =
            DependencyProperty.Register("PreviewData", typeof(string), typeof(Preview),
                new UIPropertyMetadata("", (s, e) => { ((Preview)s).Update((string)e.OldValue, (string)e.NewValue); }));

        private void Update(string oldValue, string  newValue) {
            if (newValue != "") {
                // Names that can't be parsed fall back to Right, so only "Left" puts the image in
                // column 0 and the text in column 1. For example, "Right" puts the image in column
                // 1 and all four borders in column 0.
                NGPluginParagraphSFXSplit.PicturePositions PicturePosition = ZalvaRo.NG.StringToEnum(newValue, NGPluginParagraphSFXSplit.PicturePositions.Right);
                int pictureColumn, textColumn;
                if (PicturePosition == NGPluginParagraphSFXSplit.PicturePositions.Left) {
                    pictureColumn = 0;
                    textColumn = 1;
                } else {
                    pictureColumn = 1;
                    textColumn = 0;
                }
                Grid.SetColumn(image, pictureColumn);
                Grid.SetColumn(border1, textColumn);
                Grid.SetColumn(border2, textColumn);
                Grid.SetColumn(border3, textColumn);
                Grid.SetColumn(border4, textColumn);
            }

        }

        public Preview() {
            InitializeComponent();
        }
    }
}
