/*
 * Produces the command bytes for one marker on single-marker media. It concatenates, in order, the
 * content from the base's ContentCommand under the front image name, an optional cut command
 * chosen by the frame's cut option, and the copy count. Initialize has an empty body.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Services;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Navigator;
using Ralsalor.Printing.GridReliant.Thermo.Services;
using Ralsalor.Printing.MkSeriesDevices.Builders;

namespace Ralsalor.Printing.MkSeriesDevices.Services.MediaPrintCommandServices
{
    /// <summary>
    /// Builds the markers of media with one marker per label: the marker's content, the cut or
    /// perforation its frame asks for, and the number of labels to print.
    /// </summary>
    public class PrinterCommandBuilder : PrinterCommandBuilderBase, IPrinterCommandBuilder
    {
        public PrinterCommandBuilder(IMkPrintingTemplateService printingTemplateService, IPrinterNativeCommandsService printerNativeCommandsService, IMarkerListComposer[] markerListComposers)
            : base(printingTemplateService, printerNativeCommandsService, markerListComposers)
        {
        }

        public bool IsSupported(IMediaDimension mediaDimension, int printerId)
        {
            // Shares IsSingleMarkerMedia with MediaPrintCommandService, so command building and
            // content placement accept the same media.
            return MediaPrintCommandService.IsSingleMarkerMedia(mediaDimension) && IsPrinterSupported(printerId);
        }

        public void Initialize(IMediaDimension mediaDimension)
        {
        }

        public byte[] AddMarkerCommand(IMarker marker, IList<IMarkerData> markerData, IMedia media, TemplateResult templateResult,
            IPrintSettings printSettings, INavigatorMediaSettings navigatorMediaSettings)
        {
            var result = new List<byte>();
            result.AddRange(ContentCommand(markerData, media, templateResult, printSettings, navigatorMediaSettings, MkConstants.FrontImageName));

            // A cut through the media ends each label; a perforation is made after each one.
            var frame = templateResult.Components.OfType<IFrameSettings>().Single();
            // The Single call above throws when the template has no frame or more than one. Cut
            // and Perforate differ only in which CutCommand flag is set; any other option adds no
            // cut command.
            if (frame.CutOption == CutOption.Cut)
            {
                result.AddRange(PrinterNativeCommandsService.CutCommand(0, false, true, false));
            }
            else if (frame.CutOption == CutOption.Perforate)
            {
                result.AddRange(PrinterNativeCommandsService.CutCommand(0, false, false, true));
            }

            // The copy count comes last, after the content and any cut, and is taken from the
            // marker's NumberOfCopies.
            result.AddRange(PrinterNativeCommandsService.AmountOfLabelCommand(marker.NumberOfCopies));
            return result.ToArray();
        }
    }
}
