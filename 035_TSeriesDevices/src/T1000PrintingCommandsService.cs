using System.Collections.Generic;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Interfaces.AppSettings;
using Ralsalor.Printers.T1000.Services;
using Ralsalor.Printing.TSeriesDevices.Services;
using Ralsalor.Printing.TSeriesDevices.T1000.Services;
using Ralsalor.Printing.TSeriesDevices.ViewModel;

namespace Ralsalor.Printing.TSeriesDevices.T1000.Services;

/// <summary>
/// Defines services for handling Printer specific
/// print commands.
/// </summary>
internal class T1000PrintingCommandsService : PrintingCommandsServiceBase, IT1000PrintingCommandsService
{
    #region Private Fields

    private readonly IPrinterNativeCommandsService printerNativeCommandsService;
    private readonly IMediaRepository mediaRepository;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="T1000PrintingCommandsService" /> class.
    /// </summary>
    /// <param name="printerNativeCommandsService">
    /// The printer native commands service.
    /// </param>
    /// <param name="mediaRepository">
    /// The media repository.
    /// </param>
    public T1000PrintingCommandsService(
        IPrinterNativeCommandsService printerNativeCommandsService,
        IMediaRepository mediaRepository)
        : base(printerNativeCommandsService)
    {
        this.printerNativeCommandsService = printerNativeCommandsService;
        this.mediaRepository = mediaRepository;
    }

    #endregion

    #region Overrides of IRalsalorPrintingCommandsService

    /// <summary>
    /// Builds print command.
    /// </summary>
    /// <param name="mediaId"> The media ID. </param>
    /// <param name="printSettings"> The print settings. </param>
    /// <param name="documentSettings"> The document settings. </param>
    /// <param name="documentCopies"> The document copies. </param>
    /// <returns> Print command Buffer. </returns>
    public override IList<byte> PrintCommand(
        int mediaId,
        IPrintSettings printSettings,
        Ralsalor.Domain.Entities.IDocumentSettings documentSettings,
        int documentCopies)
    {
        var currentMedia = this.mediaRepository.GetById(mediaId);
        // Center line, underline, half cut and full cut commands always lead the bundle, in this
        // order.
        var commandBundle = new List<byte>(this.printerNativeCommandsService.CenterLineCommand(documentSettings.CenterLine));
        commandBundle.AddRange(this.printerNativeCommandsService.UnderlineCommand(documentSettings.UnderLine));
        commandBundle.AddRange(
            this.printerNativeCommandsService.HalfCutCommand((Norbeza.Core.Components.Enums.MarkerSeparator)documentSettings.HalfCutSettings));
        commandBundle.AddRange(this.printerNativeCommandsService.FullCutCommand((Norbeza.Core.Components.Enums.FullCut)documentSettings.FullCutSettings));

        // PrinterSettings must be an IPrintDialogPrinterSettingsViewModel. If the cast yields
        // null, the dereference below throws.
        var settings = printSettings.PrinterSettings as IPrintDialogPrinterSettingsViewModel;

        // Density and speed are sent only when the dialog overrides the printer's own settings.
        if (settings.OverridePrinterSettings)
        {
            commandBundle.AddRange(this.printerNativeCommandsService.PrintDensityCommand(settings.PrintDensity));
            commandBundle.AddRange(
                this.printerNativeCommandsService.PrintSpeedCommand(settings.PrintSpeed));
        }

        // The length adjustment is always sent and depends on the media dimension code and color.
        commandBundle.AddRange(this.printerNativeCommandsService.PrintLengthAdjustment(
            settings.PrintLengthAdjustment, currentMedia.MediaDimension.Code, currentMedia.Color.Id));
        // The print command must come last, after all settings commands.
        commandBundle.AddRange(this.printerNativeCommandsService.PrintCommand(currentMedia.MediaDimension.Code, currentMedia.Color.Id, documentCopies));
        return commandBundle;
    }

    #endregion
}
