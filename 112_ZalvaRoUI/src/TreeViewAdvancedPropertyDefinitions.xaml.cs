using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for TreeViewAdvancedPropertyDefinitions.xaml
    /// </summary>
    public partial class TreeViewAdvancedPropertyDefinitions : TreeView
    {
        // Define a dependency property
        public static readonly DependencyProperty AllowedTypesProperty = DependencyProperty.Register("AllowedTypes", typeof(string), typeof(TreeViewAdvancedPropertyDefinitions), new UIPropertyMetadata(""));

        // Create a CLR property around the dependency property
        public string AllowedTypes
        {
            // An empty string is the registered default.
            get
            {
                return (string)GetValue(AllowedTypesProperty);
            }
            set
            {
                SetValue(AllowedTypesProperty, value);
            }
        }

        /// <summary>
        /// A tree view whose AllowedTypes string is the '|' separated list of permitted element
        /// names, empty meaning every name is permitted.
        /// </summary>
        public TreeViewAdvancedPropertyDefinitions()
        {
            InitializeComponent();
        }
    }
}
