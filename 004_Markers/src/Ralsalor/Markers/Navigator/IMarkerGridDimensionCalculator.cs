using Ralsalor.Common.Models;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Models;
using System.Collections;
using System.Collections.Generic;

namespace Ralsalor.Markers.Navigator
{
    /// <summary>
    /// Picks a grid layout for the frame settings it reports as supported.
    /// </summary>
    public interface IMarkerGridDimensionCalculator
    {
        /// <summary>
        /// Check this before calling Calculate with the same settings.
        /// </summary>
        bool IsSupported(IFrameSettings settings);

        /// <summary>
        /// Calculates marker grid. This grid describes all components by cell dimensions, rows heights and columns sizes.
        /// </summary>
        /// <param name="height">Marker height in mm</param>
        /// <param name="components">List of components</param>
        /// <param name="resolution">Current laser resolution</param>
        /// <returns>Marker grid</returns>
        IMarkerGridDimension Calculate(decimal height, IList<IComponentSettings> components, IList<TextModel> markerData, bool rotateBackSide, decimal minAutoWidth, IResolution resolution);

    }

}
