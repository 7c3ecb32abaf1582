/*
 * Produces marker content images from marker data, per-component settings, print media settings, a
 * grid dimension and a rotation flag. The method returns nothing, so all of its output goes
 * through the IGraphicsWrapper the caller supplies.
 */
using System.Collections.Generic;

using Norbeza.Core.Components.Models.Ralsalor.Abstract;

using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Domain.Entities;
using Ralsalor.Printing.EngravingDevices.Model;

namespace Ralsalor.Printing.EngravingDevices.Services
{
    public interface IFalconMarkerContentImageService
    {
        void GenerateContentImages(IGraphicsWrapper graphicsWrapper,
                                   IList<IMarkerData> markerData,
                                   IList<IComponentSettings> componentSettings,
                                   IPrintMediaSettings printMediaSettings,
                                   IMarkerGridDimension gridDimension,
                                   bool componentRotation);
    }
}
