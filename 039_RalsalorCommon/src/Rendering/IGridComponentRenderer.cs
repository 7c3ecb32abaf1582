/*
 * Contract for a per-component renderer: IsSupported tells whether it handles the given settings,
 * and Render draws that component through the graphics wrapper with the grid context, namely all
 * components, grid dimensions, marker data, media settings and a rotation flag.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Domain.Entities;
using System.Collections.Generic;

namespace Ralsalor.Common.Rendering
{
    public interface IGridComponentRenderer
    {
        /// <summary>
        /// Decides if given components are supported by renderer
        /// </summary>
        /// <param name="settings"></param>
        /// <returns></returns>
        bool IsSupported(IComponentSettings settings);

        void Render(IGraphicsWrapper graphics, IComponentSettings settings, IList<IGridComponentSettings> components, IMarkerGridDimension gridDimension, IList<IMarkerData> markerData, IMediaSettings mediaSettings, bool componentRotation);
    }
}
