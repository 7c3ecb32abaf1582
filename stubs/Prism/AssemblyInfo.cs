// Stand-in for Prism, written from the project's callers: App.xaml names its root element
// <prism:PrismApplication xmlns:prism="http://prismlibrary.com/">.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Unity")]
[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Regions")]
