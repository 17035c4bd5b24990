using System.Windows;

// The default styles of StepsControl, FolderSelector and ButtonFlat stand in Themes/Generic.xaml of this assembly.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
