/*
 * Turns marker view models, a media and print media settings into a single Bitmap page.
 */
using System.Collections.Generic;
using System.Drawing;

using Ralsalor.Core.ViewModels;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.EngravingDevices.Model;
using Ralsalor.Printing.Models;

namespace Ralsalor.Printing.EngravingDevices.Services
{
    public interface IFalconMarkersPageImageRenderer
    {
        /// <summary>
        /// Reports whether this renderer handles the given output, so a caller can choose an
        /// implementation.
        /// </summary>
        bool IsSupported(RenderingOutputs renderingOutput);

        Bitmap CreateDocumentFor(IList<IMarkerViewModel> markerViewModels,
                                 IMedia media,
                                 IPrintMediaSettings settings);
    }
}
