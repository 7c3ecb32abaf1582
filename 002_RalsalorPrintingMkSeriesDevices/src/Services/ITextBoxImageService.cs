/*
 * Contract for turning marker data, component settings, media settings and grid dimensions into
 * one label content bitmap, implemented here by TextBoxImageService.
 */
#region

using System.Collections.Generic;
using System.Drawing;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Domain.Entities;
using Ralsalor.Printing.MkSeriesDevices.Helpers;
using Ralsalor.Printing.MkSeriesDevices.Navigator;

#endregion

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public interface ITextBoxImageService
    {
        Bitmap GenerateContentImage(IList<IMarkerData> markerData, IList<IComponentSettings> componentSettings, MediaSettings mediaSettings, IMarkerGridDimension gridDimension);
    }
}
