/*
 * Places a text box from its settings and measured width and height, all grid components, grid
 * dimensions, media settings and a rotation flag.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using System.Collections.Generic;

namespace Ralsalor.Common.Rendering
{
    public interface ITextComponentPositionCalculator
    {
        IComponentPosition Calculate(ITextBoxSettings settings, IList<IGridComponentSettings> components, double width, double height, IMarkerGridDimension gridDimension, IMediaSettings mediaSettings, bool componentRotation);
    }
}
