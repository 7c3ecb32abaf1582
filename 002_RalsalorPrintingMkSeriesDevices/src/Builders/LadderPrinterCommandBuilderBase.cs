using System.Collections.Generic;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Services;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Navigator;
using Ralsalor.Printing.GridReliant.Thermo.Services;
using Ralsalor.Printing.MkSeriesDevices.Commands.MediaPrintCommands;
using Ralsalor.Printing.MkSeriesDevices.Services;

namespace Ralsalor.Printing.MkSeriesDevices.Builders
{
    /// <summary>
    /// Builds the markers of media whose label holds several markers side by side: every copy of
    /// a marker fills the next slot, and a label is printed each time its last slot is filled. The
    /// composers pad the list with void markers so that every label is filled. Call Initialize
    /// before each document.
    /// </summary>
    public abstract class LadderPrinterCommandBuilderBase<T> : PrinterCommandBuilderBase where T : IMediaDimension
    {
        private int _sectorsCount = 1;
        private int _filledSlots;

        protected LadderPrinterCommandBuilderBase(IMkPrintingTemplateService printingTemplateService, IPrinterNativeCommandsService printerNativeCommandsService, IMarkerListComposer[] markerListComposers)
            : base(printingTemplateService, printerNativeCommandsService, markerListComposers)
        {
        }

        protected abstract int GetSectorsCount(T dimension);

        public void Initialize(IMediaDimension mediaDimension)
        {
            _sectorsCount = GetSectorsCount((T)mediaDimension);
            _filledSlots = 0;
        }

        public byte[] AddMarkerCommand(IMarker marker, IList<IMarkerData> markerData, IMedia media, TemplateResult templateResult,
            IPrintSettings printSettings, INavigatorMediaSettings navigatorMediaSettings)
        {
            var result = new List<byte>();
            for (var copy = 0; copy < marker.NumberOfCopies; copy++)
            {
                var slot = _filledSlots % _sectorsCount;
                result.AddRange(ContentCommand(markerData, media, templateResult, printSettings, navigatorMediaSettings,
                    LadderMediaPrintCommandServiceBase<T>.SlotImageName(MkConstants.FrontImageName, slot)));
                _filledSlots++;
                if (_filledSlots % _sectorsCount == 0)
                {
                    result.AddRange(PrinterNativeCommandsService.AmountOfLabelCommand(1));
                }
            }

            return result.ToArray();
        }
    }
}
