/*
 * Grid dimension of a double-sided marker, adding the back side's grid and a minimum width.
 */
#region

#endregion

namespace Ralsalor.Printing.MkSeriesDevices.Navigator
{
    public interface IDoubleSideMarkerGridDimension : IMarkerGridDimension
    {
        IMarkerGridDimension BackSide { get; }
        decimal MinWidth { get; }
    }
}
