using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Core.Views
{
    /// <summary>
    /// View of one marker; the views of its components are added as children.
    /// </summary>
    public interface IMarkerView
    {
        IMarkerViewModel ViewModel { get; }

        void AddChildren(IView child);
    }
}
