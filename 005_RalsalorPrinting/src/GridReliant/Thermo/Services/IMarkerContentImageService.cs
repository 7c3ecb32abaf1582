/*
 * Declares a service that can be asked whether it handles a media dimension on a given printer id,
 * and that renders marker data into bitmaps.
 */
using System.Collections.Generic;
using System.Drawing;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Thermo.Model;

namespace Ralsalor.Printing.GridReliant.Thermo.Services
{
    public interface IMarkerContentImageService
    {
        bool IsSupported(IMediaDimension mediaDimension, int printerId);

        /// <summary>
        /// Combines the marker data, per-component settings, media settings and grid dimension into
        /// an array of content images.
        /// </summary>
        Bitmap[] GenerateContentImages(IList<IMarkerData> markerData, IList<IComponentSettings> componentSettings, IPrintMediaSettings settings, IMarkerGridDimension gridDimension);
    }
}
