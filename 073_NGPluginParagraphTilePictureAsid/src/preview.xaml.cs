/*
 * A WPF preview control that places a picture border and a text border side by side in a
 * two-column grid, according to a layout name held as a string. Setting PreviewData calls Update,
 * which picks the columns, the vertical alignment and the overlapping margins.
 */
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphTilePictureAsideNS
{
    /// <summary>
    /// Interaction logic for Preview.xaml
    /// </summary>
    public partial class Preview : UserControl
    {
        /// <summary>
        /// WPF runs the change callback only when the value changes, so the empty default leaves
        /// the XAML arrangement in place until another value is set.
        /// </summary>
        public static readonly DependencyProperty PreviewDataProperty = DependencyProperty.Register(nameof(PreviewData), typeof(string), typeof(Preview),
            new PropertyMetadata(string.Empty, (s, e) => { ((Preview)s).Update(); }));

        public string PreviewData
        {
            get => (string)GetValue(PreviewDataProperty);
            set => SetValue(PreviewDataProperty, value);
        }

        /// <summary>
        /// The text's inner margin of -12 pulls it 12 units over the picture. The picture's 12-unit
        /// margin moves it away from the edge the text aligns to. For PictureLeftTextRightBottom,
        /// the text sits at the bottom and overlaps leftward, and the picture is raised 12 from the
        /// bottom.
        /// </summary>
        void Update()
        {
            // PictureLeftTextRightBottom is passed along with the string. Any result outside the
            // four cases leaves the borders unchanged.
            switch (ZalvaRo.NG.StringToEnum(PreviewData, NGPluginParagraphTilePictureAside.Layouts.PictureLeftTextRightBottom))
            {
                case NGPluginParagraphTilePictureAside.Layouts.PictureLeftTextRightBottom:
                    Grid.SetColumn(borderPicture, 0);
                    Grid.SetColumn(borderText, 1);
                    borderText.VerticalAlignment = VerticalAlignment.Bottom;
                    borderText.Margin = new Thickness(-12, 0, 0, 0);
                    borderPicture.Margin = new Thickness(0, 0, 0, 12);
                    break;
                case NGPluginParagraphTilePictureAside.Layouts.PictureLeftTextRightTop:
                    Grid.SetColumn(borderPicture, 0);
                    Grid.SetColumn(borderText, 1);
                    borderText.VerticalAlignment = VerticalAlignment.Top;
                    borderText.Margin = new Thickness(-12, 0, 0, 0);
                    borderPicture.Margin = new Thickness(0, 12, 0, 0);
                    break;
                case NGPluginParagraphTilePictureAside.Layouts.PictureRightTextLeftBottom:
                    Grid.SetColumn(borderPicture, 1);
                    Grid.SetColumn(borderText, 0);
                    borderText.VerticalAlignment = VerticalAlignment.Bottom;
                    borderText.Margin = new Thickness(0, 0, -12, 0);
                    borderPicture.Margin = new Thickness(0, 0, 0, 12);
                    break;
                case NGPluginParagraphTilePictureAside.Layouts.PictureRightTextLeftTop:
                    Grid.SetColumn(borderPicture, 1);
                    Grid.SetColumn(borderText, 0);
                    borderText.VerticalAlignment = VerticalAlignment.Top;
                    borderText.Margin = new Thickness(0, 0, -12, 0);
                    borderPicture.Margin = new Thickness(0, 12, 0, 0);
                    break;
            }
        }

        public Preview()
        {
            // This builds borderPicture and borderText, which Update rearranges.
            InitializeComponent();
        }
    }
}
