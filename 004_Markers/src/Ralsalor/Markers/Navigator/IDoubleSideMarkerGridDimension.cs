/*
 * Extends a marker grid description with a separate back-side grid.
 */
using Ralsalor.Core.MarkerComponents;

namespace Ralsalor.Markers.Navigator
{
    public interface IDoubleSideMarkerGridDimension : IMarkerGridDimension
    {
        IMarkerGridDimension BackSide { get; }
    }


}
