/*
 * Backstage view model for laser printers built on the spooler backstage base. It keeps the laser
 * printing service so the printer's dev mode bytes can be adjusted to the current media
 * dimensions, and reports the laser printer code as its supported printer. Both
 * IPrinterBackstageViewModel and IPrintersListViewModel are implemented explicitly, each member
 * simply forwarding to the matching base class member, so callers going through either interface
 * get the base behaviour unchanged.
 */
using Prism.Commands;
using Prism.Events;
using Ralsalor.Core;
using Ralsalor.Core.Events;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Wrappers;
using Ralsalor.Database.Core.Services;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.LaserPrinters.Services;
using Ralsalor.Printing.Spooling.Services;
using Ralsalor.Printing.Spooling.ViewModels;
using Ralsalor.Printing.ViewModel;

namespace Ralsalor.Printing.LaserPrinters.ViewModel
{
  public class LaserPrinterBackstageViewModel : SpoolerPrinterBackstageViewModel, IPrinterBackstageViewModel, IPrintersListViewModel
  {
    /// <summary>
    /// The same instance handed to the base constructor as its printing service, kept here with its
    /// laser type so AdjustDevMode can be called.
    /// </summary>
    private readonly ILaserPrintingService _laserPrintingService;

    public LaserPrinterBackstageViewModel(IEventAggregator eventAggregator, ITaskFactoryWrapper taskFactoryWrapper, IPrintPreviewViewModel printPreviewViewModel, ILaserPrintingService printingService, IPrintSummaryViewModel printSummaryViewModel)
      : base(eventAggregator, taskFactoryWrapper, printPreviewViewModel, printingService, printSummaryViewModel)
    {
      _laserPrintingService = printingService;
    }

    /// <summary>
    /// Passes the incoming dev mode and the current media's dimension to the laser service and
    /// returns whatever bytes it produces.
    /// </summary>
    protected override byte[] ProcessDevMode(byte[] devMode)
    {
      return _laserPrintingService.AdjustDevMode(Media.MediaDimension, devMode);
    }

    /// <summary>
    /// Same code that LaserDeviceViewModel reports as its DeviceId.
    /// </summary>
    protected override int SupportedPrinter => PrintersCodes.Laser;

    #region Implementation of IPrinterBackstageViewModel

    void IPrinterBackstageViewModel.Initialize(int deviceId, IMedia media, string documentTemplate, IPrintRelatedBackstageViewModel backstage)
    {
      // The base keyword binds to the inherited class member, so the call does not loop back into
      // this explicit interface implementation.
      base.Initialize(deviceId, media, documentTemplate, backstage);
    }

    bool IPrinterBackstageViewModel.IsSupported(int deviceId)
    {
      return base.IsSupported(deviceId);
    }

    IPrintPreviewViewModel IPrinterBackstageViewModel.PrintPreview => base.PrintPreview;

    IPrintSummaryViewModel IPrinterBackstageViewModel.PrintSummary => base.PrintSummary;

    void IPrinterBackstageViewModel.Print(IMarkingDocument document, bool printFirst, IPrintSettings settings)
    {
      base.Print(document, printFirst, settings);
    }

    bool IPrinterBackstageViewModel.IsPrinterPropertiesChangeEnabled => base.IsPrinterPropertiesChangeEnabled;

    DelegateCommand IPrinterBackstageViewModel.PrinterPropertiesCommand => base.PrinterPropertiesCommand;

    bool IPrinterBackstageViewModel.IsPrinterToMediaAssignmentSupported => base.IsPrinterToMediaAssignmentSupported;

    /// <summary>
    /// Both the getter and the setter forward, so a value set through the interface is stored in
    /// the base property.
    /// </summary>
    bool IPrinterBackstageViewModel.IsPrinterToMediaAssignmentRequested { get => base.IsPrinterToMediaAssignmentRequested; set => base.IsPrinterToMediaAssignmentRequested = value; }

    #endregion
    #region Implementation of IPrintersListViewModel

    bool IPrintersListViewModel.IsBusy => base.IsBusy;

    string IPrintersListViewModel.BusyContent => base.BusyContent;

    void IPrintersListViewModel.UnsubscribeEvents()
    {
      // Forwarded to the base class, which owns the event subscriptions being released.
      base.UnsubscribeEvents();
    }

    #endregion
  }
}
