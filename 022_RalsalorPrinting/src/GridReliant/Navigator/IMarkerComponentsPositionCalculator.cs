using System.Collections.Generic;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.Printing.MkSeriesDevices.Navigator
{
    /// <summary>
    /// Turns component settings and marker texts into the grid's cell, column and row measurements.
    /// </summary>
    public interface IMarkerComponentsPositionCalculator
    {
        /// <summary>
        /// The minAutoWidth value sets a lower bound for auto width, and rotateBackSide controls
        /// how the back side is laid out.
        /// </summary>
        IMarkerGridDimension CalculateMarkerGridDimension(
            decimal height, 
            IList<IComponentSettings> components, 
            IList<TextModel> markerData,
            bool rotateBackSide,
            decimal minAutoWidth);
    }
}
