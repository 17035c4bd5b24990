/*
 * Defines a WPF user control that previews the whole set of columns, and its only state is a
 * Settings dependency property holding a OneOfThreeSettings object, which stays null until
 * something assigns it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace NGPluginParagraphOneOfThreeNS
{
    /// <summary>
    /// Interaction logic for ColumnsPreview.xaml
    /// </summary>
    public partial class ColumnsPreview : UserControl
    {
        public ColumnsPreview()
        {
            InitializeComponent();
        }
        public static readonly DependencyProperty SettingsProperty = DependencyProperty.Register("Settings", typeof(OneOfThreeSettings), typeof(ColumnsPreview), new UIPropertyMetadata(null));
        public OneOfThreeSettings Settings
        {
            get { return (OneOfThreeSettings)GetValue(SettingsProperty); }
            set { SetValue(SettingsProperty, value); }
        }
    }
}
