/*
 * Contract for a marker grid layout that also describes a back side.
 */
namespace Ralsalor.Printing.GridReliant.Navigator
{
    public interface IDoubleSideMarkerGridDimension : IMarkerGridDimension
    {
        IMarkerGridDimension BackSide { get; }

        decimal MinWidth { get; }
    }
}
