/*
 * Shows a preview built from a compact string. The string's first character picks an items panel
 * template from the control's resources, and each later character becomes one item in
 * mainItemsControl. Setting PreviewData rebuilds the preview through its change callback. Columns
 * only stores a value and triggers no rebuild.
 */
using System.Windows;
using System.Windows.Controls;

namespace NGPluginParagraphCollageNS
{
    public partial class Preview : UserControl
    {
        public static readonly DependencyProperty PreviewDataProperty = DependencyProperty.Register(
            "PreviewData",
            typeof(string),
            typeof(Preview),
            new UIPropertyMetadata("", (s, e) => ((Preview)s).UpdatePreview()));

        public static readonly DependencyProperty ColumnsProperty = DependencyProperty.Register(
            "Columns",
            typeof(int),
            typeof(Preview),
            new UIPropertyMetadata(1));

        public string PreviewData
        {
            get { return (string)GetValue(PreviewDataProperty); }
            set { SetValue(PreviewDataProperty, value); }
        }

        public int Columns
        {
            get { return (int)GetValue(ColumnsProperty); }
            set { SetValue(ColumnsProperty, value); }
        }

        public Preview()
        {
            InitializeComponent();
            // This runs after InitializeComponent because mainItemsControl and the panel resources
            // come from the XAML. It also shows the default layout before any PreviewData is set.
            UpdatePreview();
        }

        private void UpdatePreview()
        {
            string data = PreviewData;
            if (string.IsNullOrEmpty(data))
            {
                // With null or empty data, this default selects the "panel2" resource and adds
                // four 'o' items.
                data = "2oooo";
            }

            // For example, data "3ab" looks up the "panel3" resource here, and the loop below adds
            // the items 'a' and 'b'.
            mainItemsControl.ItemsPanel = (ItemsPanelTemplate)Resources["panel" + data[0].ToString()];
            // Clearing first keeps repeated updates from piling items on top of the earlier ones.
            mainItemsControl.Items.Clear();
            for (int i = 1; i < data.Length; i++)
            {
                mainItemsControl.Items.Add(data[i]);
            }
        }
    }
}
