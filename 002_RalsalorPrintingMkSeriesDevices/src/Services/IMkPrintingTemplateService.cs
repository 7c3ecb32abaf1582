/*
 * Contract for building MK-series template output. The full template set is returned as a
 * TemplateResult built from the document, template, media, marker, dialog settings and device
 * options. Content and replacement commands come back as raw byte arrays keyed by a file name.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Navigator;
using Ralsalor.Printing.GridReliant.Thermo.Services;
using Ralsalor.Printing.MkSeriesDevices.Model;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public interface IMkPrintingTemplateService
    {
        TemplateResult CreateTemplateCommandsSet(IMarkingDocument markingDocument,
            IMarkerTemplate markerTemplate, IMedia media, IMarker marker, IMkPrintDialogPrinterSettings printerSettings, DeviceOptions options);

        /// <summary>
        /// Builds content from marker data and template components laid out on a grid dimension
        /// with navigator media settings, producing bytes for the named file.
        /// </summary>
        byte[] CreateTemplateContentCommandsSet(IList<IMarkerData> markerData,
            IList<IComponentSettings> templateComponents, IMedia media, IMarkerGridDimension gridDimension,
            INavigatorMediaSettings navigatorMediaSettings, IMkPrintDialogPrinterSettings printerSettings, string fileName);

        byte[] CreateTemplateContentReplaceCommand(string fileName, string imageName);
    }
}
