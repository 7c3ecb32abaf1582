using System.Windows.Controls;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;

namespace Ralsalor.NavigatorPane.Views
{
    /// <summary>
    /// View of one marker: its components on a canvas at their positions, each shown with the data
    /// template it names.
    /// </summary>
    public partial class MarkerView : UserControl, IMarkerView
    {
        public MarkerView(IMarkerViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }

        public IMarkerViewModel ViewModel => DataContext as IMarkerViewModel;

        public void AddChildren(IView child)
        {
            ChildrenCanvas.Children.Add(child.ViewElement);
        }
    }
}
