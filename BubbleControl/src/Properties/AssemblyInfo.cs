using System.Windows;

// The control's default style is in Themes/Generic.xaml
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
