/*
 * Draws frames for grid components onto a graphics wrapper, using grid dimensions, an int area
 * value and the resolution.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using System.Collections.Generic;

namespace Ralsalor.Common.Rendering
{
    public interface IFrameComponentRenderer
    {
        void Render(IGraphicsWrapper graphics, IList<IGridComponentSettings> settings, IMarkerGridDimension gridDimension, int area, IResolution resolution);
    }
}
