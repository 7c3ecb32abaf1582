/*
 * Finds the marker's single frame settings and hands the grid-dimension calculation to the first
 * injected calculator that supports that frame. If no calculator supports it, the result is null.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;
using Ralsalor.Core.MarkerComponents;
using System.Collections.Generic;
using System.Linq;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;

namespace Ralsalor.Printing.GridReliant.Navigator
{
    public class MarkerComponentsPositionCalculator : IMarkerComponentsPositionCalculator
    {
        private readonly IMarkerGridDimensionCalculator[] _markerGridDimensionCalculators;

        /// <summary>
        /// Initializes a new instance of the <see cref="MarkerComponentsPositionCalculator"/> class.
        /// </summary>
        /// <param name="markerGridDimensionCalculators">Marker grid dimension calculators.</param>
        public MarkerComponentsPositionCalculator(IMarkerGridDimensionCalculator[] markerGridDimensionCalculators)
        {
            _markerGridDimensionCalculators = markerGridDimensionCalculators;
        }

        public IMarkerGridDimension CalculateMarkerGridDimension(decimal height, IList<IComponentSettings> components, IList<ITextViewModel> markerData, bool rotateBackSide, decimal minAutoWidth, IResolution resolution)
        {
            // Requires exactly one frame among the components; Single throws if there is none or
            // more than one.
            var frameSettings = components.OfType<IFrameSettings>().Single();
            // Cast throws InvalidCastException if any marker data item does not implement
            // ITextModelBase.
            var text = markerData.Cast<ITextModelBase>().ToList();
            return _markerGridDimensionCalculators
                .FirstOrDefault(e => e.IsSupported(frameSettings))?
                .Calculate(height, components, text, rotateBackSide, minAutoWidth, resolution);
        }
    }
}
