/*
 * Generates marker content images onto a graphics wrapper from marker data, component settings,
 * print media settings, the marker grid dimension and a component rotation flag. IsSupported takes
 * a flag for whether the output is a printout, so support is decided separately for printouts and
 * other output.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Domain.Entities;
using Ralsalor.Printing.EpsonDevices.Models;
using System.Collections.Generic;

namespace Ralsalor.Printing.EpsonDevices.Services
{
    public interface IEpsonMarkerContentImageService
    {
        bool IsSupported(bool isPrintout);

        void GenerateContentImages(IGraphicsWrapper graphicsWrapper, IList<IMarkerData> markerData, IList<IComponentSettings> componentSettings, IPrintMediaSettings printMediaSettings, IMarkerGridDimension gridDimension, bool componentRotation);
    }
}
