/*
 * Lower-level template command contract in which every method returns raw bytes. The template set
 * is built from a document frame and component settings with an explicit marker width. Content is
 * built per grid dimension from MK-series media settings and a content image name.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.MkSeriesDevices.Model;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public interface IPrinterCommandsService
    {
        #region For Templates

        byte[] CreateTemplateCommandsSet(IFrameSettings documentFrame,
            IList<IComponentSettings> componentSettings, IMarkingDocument markingDocument, IMedia media, IMkPrintDialogPrinterSettings printerSettings, decimal markerWidth, DeviceOptions options);

        byte[] CreateTemplateContentCommandsSet(IList<IMarkerData> markerData,
            IList<IComponentSettings> componentSettings, IMarkerGridDimension gridDimension,
            IMkSeriesPrintMediaSettings settings, IMedia media,
            string contentImageName);

        /// <summary>
        /// Has the same parameters as the replace command on IMkPrintingTemplateService: a file
        /// name and an image name.
        /// </summary>
        byte[] CreateTemplateContentReplaceCommand(string fileName, string imageName);

        #endregion
    }
}
