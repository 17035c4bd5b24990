using System.Windows;

// The default look of CalendarSelector (DefaultStyleKey) stands in Themes/Generic.xaml.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
