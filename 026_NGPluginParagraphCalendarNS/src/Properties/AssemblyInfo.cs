using System.Windows;

// The default looks of RadioButtonDay and ListBoxEvents (DefaultStyleKey) stand in Themes/Generic.xaml.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
