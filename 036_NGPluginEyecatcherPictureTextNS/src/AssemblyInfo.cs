using System.Windows;

// The default styles of Stage, StageItemContainer, StageItemContainerAdorner and the thumbs are
// in Themes/Generic.xaml of this assembly.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
