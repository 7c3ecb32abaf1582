using Prism.Commands;
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.NavigatorPane.Service
{
    /// <summary>
    /// Command that turns the markers of the opened document to another orientation.
    /// </summary>
    public interface IChangeMarkerOrientationService
    {
        DelegateCommand<MarkerOrientation?> ChangeOrientationCommand { get; }
    }
}
