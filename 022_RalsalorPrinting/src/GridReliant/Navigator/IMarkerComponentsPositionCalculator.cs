/*
 * Computes a marker's grid dimension from its height, components, marker text, a back-side
 * rotation flag, a minimum auto width and a resolution.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using Ralsalor.Core.MarkerComponents;
using IComponentSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IComponentSettings;

namespace Ralsalor.Printing.GridReliant.Navigator
{
    public interface IMarkerComponentsPositionCalculator
    {
        IMarkerGridDimension CalculateMarkerGridDimension(
            decimal height, 
            IList<IComponentSettings> components, 
            IList<ITextViewModel> markerData,
            bool rotateBackSide,
            decimal minAutoWidth,
            IResolution resolution);
    }
}
