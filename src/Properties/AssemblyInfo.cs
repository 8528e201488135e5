using System.Windows;

// Themes/Generic.xaml holds the style of BaseClasses.Btn.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
