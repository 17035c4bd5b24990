using System.Windows;

// The default looks of the controls that set DefaultStyleKey (ListBoxProjects, SearchBox,
// WarningBar, PreviewImage, TagBubble, TextBoxWithButton, the template lists) stand in
// Themes/Generic.xaml.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
