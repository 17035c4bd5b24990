using System.Windows;

// The default look of TextBoxWithButton (DefaultStyleKey) stands in Themes/Generic.xaml.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
