using System.Windows;

// The default looks of Stage and ListBoxPinStyle (DefaultStyleKey) stand in Themes/Generic.xaml.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
