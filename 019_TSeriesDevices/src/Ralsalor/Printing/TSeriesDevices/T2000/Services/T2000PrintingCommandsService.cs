/*
 * Assembles the native byte sequence for one T2000 print job from the media entity, the document
 * settings and the print dialog printer settings. Commands are appended in a fixed order: center
 * line, underline, half cut, full cut, then optional density and speed, then length adjustment,
 * and last the print command itself.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Enums;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Interfaces.AppSettings;
using Ralsalor.Printers.T2000.Services;
using Ralsalor.Printers.TSeries.Services;
using Ralsalor.Printing.TSeriesDevices.Services;
using Ralsalor.Printing.TSeriesDevices.T2000.ViewModel;
using Ralsalor.Printing.TSeriesDevices.ViewModel;
using Ralsalor.Printing.TSeriesDevices.T2000.Services;

namespace Ralsalor.Printing.TSeriesDevices.T2000.Services
{
    class T2000PrintingCommandsService : PrintingCommandsServiceBase, IT2000PrintingCommandsService
    {
        private readonly IPrinterNativeCommandsService _tSeriesPrinterNativeCommandsService;
        private readonly IMediaRepository _mediaRepository;

        public T2000PrintingCommandsService(IPrinterNativeCommandsService tSeriesPrinterNativeCommandsService,
            IMediaRepository mediaRepository) : base(tSeriesPrinterNativeCommandsService)
        {
            _tSeriesPrinterNativeCommandsService = tSeriesPrinterNativeCommandsService;
            _mediaRepository = mediaRepository;
        }

        public override IList<byte> PrintCommand(int mediaId, IPrintSettings printSettings, IDocumentSettings documentSettings,
            int documentCopies)
        {
            // The media dimension code and color id from this entity feed most of the commands
            // below.
            var mediaEntity = _mediaRepository.GetById(mediaId);

            var configCommandData = new List<byte>(_tSeriesPrinterNativeCommandsService.CenterLineCommand(documentSettings.CenterLine));
            configCommandData.AddRange(_tSeriesPrinterNativeCommandsService.UnderlineCommand(documentSettings.UnderLine));
            // The half cut and full cut settings are cast to the MarkerSeparator and FullCut enums
            // and passed along with the media dimension code.
            configCommandData.AddRange(_tSeriesPrinterNativeCommandsService.HalfCutCommand(mediaEntity.MediaDimension.Code, (MarkerSeparator)documentSettings.HalfCutSettings));
            configCommandData.AddRange(_tSeriesPrinterNativeCommandsService.FullCutCommand(mediaEntity.MediaDimension.Code, (FullCut)documentSettings.FullCutSettings));

            // The cast requires PrinterSettings to implement
            // IT2000PrintDialogPrinterSettingsViewModel; any other type throws
            // InvalidCastException.
            var printerSettings = (IT2000PrintDialogPrinterSettingsViewModel)printSettings.PrinterSettings;

            // Density and speed are appended only when the printer's own settings are overridden;
            // otherwise nothing is sent for them.
            if (printerSettings.OverridePrinterSettings)
            {
                configCommandData.AddRange(_tSeriesPrinterNativeCommandsService.PrintDensityCommand(printerSettings.PrintDensity, mediaEntity.MediaDimension.Code, mediaEntity.Color.Id));
                configCommandData.AddRange(_tSeriesPrinterNativeCommandsService.PrintSpeedCommand(printerSettings.PrintSpeed));
            }
            
            // With mode change disabled, the length adjustment is sent with a fixed 0 as its
            // second argument; with it enabled, the selected mode is sent first, then a designated
            // adjustment for that mode.
            if (!printerSettings.IsAdjustmentModeChangeEnabled)
            {
                configCommandData.AddRange(_tSeriesPrinterNativeCommandsService.PrintLengthAdjustment(printerSettings.PrintLengthAdjustment, 0, mediaEntity.MediaDimension.Code, mediaEntity.Color.Id));
                configCommandData.AddRange(_tSeriesPrinterNativeCommandsService.PrintCommand(mediaEntity.MediaDimension.Code, mediaEntity.Color.Id, documentCopies));
            }
            else
            {
                configCommandData.AddRange(_tSeriesPrinterNativeCommandsService.PrintLengthModeCommand(printerSettings.SelectedLengthAdjustmentMode, mediaEntity.MediaDimension.Code, mediaEntity.Color.Id));
                configCommandData.AddRange(_tSeriesPrinterNativeCommandsService.PrintLengthAdjustmentDesignated(printerSettings.PrintLengthAdjustment, printerSettings.SelectedLengthAdjustmentMode,
                    mediaEntity.MediaDimension.Code, mediaEntity.Color.Id));
                // Both branches end with the same print command carrying the media codes and the
                // copy count.
                configCommandData.AddRange(_tSeriesPrinterNativeCommandsService.PrintCommand(mediaEntity.MediaDimension.Code, mediaEntity.Color.Id, documentCopies));
            }

            return configCommandData;
        }
    }
}
