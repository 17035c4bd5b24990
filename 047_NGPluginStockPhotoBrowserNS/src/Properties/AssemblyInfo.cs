using System.Windows;

// The default look of SearchBox (DefaultStyleKey) stands in Themes/Generic.xaml.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
