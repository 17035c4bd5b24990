/*
 * A WPF user control that places a picture border and a text panel in a grid, using the layout
 * named by its string PreviewData property. Each change to PreviewData runs Update through the
 * property-changed callback, and the constructor runs Update once as well. Update turns the string
 * into a Layouts value, rebuilds the grid's rows and columns, and sets each element's cell and
 * visibility.
 */
using System.Windows;
using System.Windows.Controls;
using static NGPluginParagraphTilePictureNS.NGPluginParagraphTilePicture;

namespace NGPluginParagraphTilePictureNS
{
    /// <summary>
    /// Interaction logic for Preview.xaml
    /// </summary>
    public partial class Preview : UserControl
    {
        /// <summary>
        /// The default value is the empty string, and the callback rebuilds the layout each time
        /// the value changes.
        /// </summary>
        public static readonly DependencyProperty PreviewDataProperty = DependencyProperty.Register(
                                "PreviewData",
                                typeof(string),
                                typeof(Preview),
                                new PropertyMetadata("", (s, e) => { ((Preview)s).Update(); }));

        public string PreviewData
        {
            get { return (string)GetValue(PreviewDataProperty); }
            set { SetValue(PreviewDataProperty, value); }
        }

        /// <summary>
        /// A Layouts value that matches no case leaves the grid exactly as the previous call
        /// arranged it.
        /// </summary>
        private void Update()
        {
            // The string goes to the helper with PictureTopTextBottom as a second argument.
            switch(ZalvaRo.NG.StringToEnum(PreviewData, Layouts.PictureTopTextBottom))
            {
                case Layouts.PictureTopTextBottom:
                {
                    // Both collections are cleared before adding definitions. Otherwise, switching
                    // from a column layout would leave the two columns in place and make a
                    // two-by-two grid.
                    gridMain.ColumnDefinitions.Clear();
                    gridMain.RowDefinitions.Clear();
                    // Auto heights size each row to its own content, so the stack is only as tall
                    // as the picture plus the text.
                    gridMain.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
                    gridMain.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });

                    Grid.SetRow(borderPicture, 0);
                    Grid.SetRow(stackPanelText, 1);
                    Grid.SetColumn(borderPicture, 0);
                    Grid.SetColumn(stackPanelText, 0);

                    borderPicture.Visibility = Visibility.Visible;
                    stackPanelText.Visibility = Visibility.Visible;

                    break;
                }
                case Layouts.TextTopPictureBottom:
                {
                    gridMain.ColumnDefinitions.Clear();
                    gridMain.RowDefinitions.Clear();
                    gridMain.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
                    gridMain.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });

                    // These rows are the same as in the previous case, with only the row indices
                    // swapped so the text takes row 0.
                    Grid.SetRow(borderPicture, 1);
                    Grid.SetRow(stackPanelText, 0);
                    Grid.SetColumn(borderPicture, 0);
                    Grid.SetColumn(stackPanelText, 0);

                    borderPicture.Visibility = Visibility.Visible;
                    stackPanelText.Visibility = Visibility.Visible;

                    break;
                }
                case Layouts.PictureLeftTextRight:
                {
                    gridMain.ColumnDefinitions.Clear();
                    gridMain.RowDefinitions.Clear();
                    // Two star columns of weight 1 split the width equally. For example, a 400
                    // pixel grid gives each element 200 pixels.
                    gridMain.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                    gridMain.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

                    Grid.SetRow(borderPicture, 0);
                    Grid.SetRow(stackPanelText, 0);
                    Grid.SetColumn(borderPicture, 0);
                    Grid.SetColumn(stackPanelText, 1);

                    borderPicture.Visibility = Visibility.Visible;
                    stackPanelText.Visibility = Visibility.Visible;

                    break;
                }
                case Layouts.TextLeftPictureRight:
                {
                    gridMain.ColumnDefinitions.Clear();
                    gridMain.RowDefinitions.Clear();
                    gridMain.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                    gridMain.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

                    Grid.SetRow(borderPicture, 0);
                    Grid.SetRow(stackPanelText, 0);
                    Grid.SetColumn(borderPicture, 1);
                    Grid.SetColumn(stackPanelText, 0);

                    borderPicture.Visibility = Visibility.Visible;
                    stackPanelText.Visibility = Visibility.Visible;

                    break;
                }
                // With no definitions the grid has a single implicit cell. Row and column are
                // reset to 0 because a previous layout may have moved either element to index 1.
                case Layouts.Picture:
                {
                    gridMain.ColumnDefinitions.Clear();
                    gridMain.RowDefinitions.Clear();

                    Grid.SetRow(borderPicture, 0);
                    Grid.SetRow(stackPanelText, 0);
                    Grid.SetColumn(borderPicture, 0);
                    Grid.SetColumn(stackPanelText, 0);

                    borderPicture.Visibility = Visibility.Visible;
                    // Collapsed frees the space entirely. Every other case sets the panel back to
                    // Visible, which restores it after this layout.
                    stackPanelText.Visibility = Visibility.Collapsed;

                    break;
                }
            }
        }

        public Preview()
        {
            // InitializeComponent must run first, because it creates gridMain, borderPicture and
            // stackPanelText, which Update uses.
            InitializeComponent();
            // The callback fires only on a change, so the initial default value would never lay
            // out the grid without this call.
            Update();
        }
    }
}
