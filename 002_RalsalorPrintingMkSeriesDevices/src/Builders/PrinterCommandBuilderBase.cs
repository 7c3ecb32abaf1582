using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Services;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Navigator;
using Ralsalor.Printing.GridReliant.Thermo.Services;
using Ralsalor.Printing.MkSeriesDevices.Model;
using Ralsalor.Printing.MkSeriesDevices.Services;

namespace Ralsalor.Printing.MkSeriesDevices.Builders
{
    /// <summary>
    /// What the MK marker command builders share: the printers they serve, the list of markers to
    /// print (from the composer that takes the media) and the content download of one marker into
    /// a named image field of the template sent before it.
    /// </summary>
    public abstract class PrinterCommandBuilderBase
    {
        private readonly IMkPrintingTemplateService _printingTemplateService;
        private readonly IPrinterNativeCommandsService _printerNativeCommandsService;
        private readonly IMarkerListComposer[] _markerListComposers;

        protected PrinterCommandBuilderBase(IMkPrintingTemplateService printingTemplateService, IPrinterNativeCommandsService printerNativeCommandsService, IMarkerListComposer[] markerListComposers)
        {
            _printingTemplateService = printingTemplateService;
            _printerNativeCommandsService = printerNativeCommandsService;
            _markerListComposers = markerListComposers;
        }

        protected IPrinterNativeCommandsService PrinterNativeCommandsService => _printerNativeCommandsService;

        protected static bool IsPrinterSupported(int printerId)
        {
            return printerId == PrintersCodes.Mk10 || printerId == PrintersCodes.Mk10Dh;
        }

        /// <summary>
        /// Null when no composer takes the media.
        /// </summary>
        public IEnumerable<IMarker> CreateMarkersListToPrint(IList<IMarker> fromDocument, IMarkingDocument markingDocument, IPrintSettings printSettings, IMediaDimension dimension)
        {
            var composer = _markerListComposers.FirstOrDefault(x => x.IsSupported(dimension));
            return composer?.CreateMarkersListToPrint(fromDocument, markingDocument, dimension, printSettings.FirstOnly,
                printSettings.Copies, printSettings.SortingMode, printSettings.PrinterSettings);
        }

        /// <summary>
        /// The rendered content of the marker, stored under imageName (and its back under the back
        /// name of imageName).
        /// </summary>
        protected byte[] ContentCommand(IList<IMarkerData> markerData, IMedia media, TemplateResult templateResult,
            IPrintSettings printSettings, INavigatorMediaSettings navigatorMediaSettings, string imageName)
        {
            return _printingTemplateService.CreateTemplateContentCommandsSet(markerData, templateResult.Components, media,
                templateResult.GridDimension, navigatorMediaSettings, (IMkPrintDialogPrinterSettings)printSettings.PrinterSettings, imageName);
        }
    }
}
