using System.Windows;

// The default styles of the templated controls (Stars, Star, Reset, ListBoxPosts) stand in
// Themes/Generic.xaml of this assembly.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
