/*
 * Works out where a barcode is placed from its settings, all grid components, grid dimensions,
 * media settings, a rotation flag and the resolution.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using System.Collections.Generic;

namespace Ralsalor.Common.Rendering
{
    public interface IBarcodeComponentPositionCalculator
    {
        IComponentPosition Calculate(IBarcodeSettings settings, IList<IGridComponentSettings> components, IMarkerGridDimension gridDimension, IMediaSettings mediaSettings, bool componentRotation, IResolution resolution);
    }
}
