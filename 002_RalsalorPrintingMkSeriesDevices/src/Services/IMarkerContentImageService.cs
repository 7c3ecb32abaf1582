/*
 * Declares a service that reports whether it supports a media dimension and renders marker data,
 * using component settings, media settings and grid dimension, into an array of bitmaps.
 */
using System.Collections.Generic;
using System.Drawing;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Markers.Navigator;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public interface IMarkerContentImageService
    {
        bool IsSupported(IMediaDimension mediaDimension);
        Bitmap[] GenerateContentImages(IList<IMarkerData> markerData, IList<IComponentSettings> componentSettings, MediaSettings mediaSettings, IMarkerGridDimension gridDimension);
    }
}
