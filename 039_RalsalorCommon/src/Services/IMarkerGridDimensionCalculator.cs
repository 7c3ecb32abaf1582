/*
 * Declares a calculator that checks frame settings for support and builds a marker grid dimension
 * from height, components, marker data and resolution.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;

namespace Ralsalor.Common.Services
{
    public interface IMarkerGridDimensionCalculator
    {
        bool IsSupported(IFrameSettings settings);
        IMarkerGridDimension Calculate(decimal height, IList<IComponentSettings> components, IList<ITextModelBase> markerData, bool rotateBackSide, decimal minAutoWidth, IResolution resolution);
    }
}
