/*
 * Describes a laser printer as a spooler device, with a fixed data template name, the laser device
 * id and no forced landscape. The constructor reads the queue's print capabilities to set
 * validity, page size and printer origin.
 */
using Ralsalor.Core;
using Ralsalor.Core.Printing;
using Ralsalor.Core.TemplateSelectors;
using Ralsalor.Database.Core.Services;
using Ralsalor.Printing.Models;
using Ralsalor.Printing.Services;
using Ralsalor.Printing.Spooling.ViewModels;
using System;

namespace Ralsalor.Printing.LaserPrinters.ViewModel
{
  public class LaserDeviceViewModel : SpoolerDeviceViewModel, ISpoolerDeviceViewModel, IDeviceViewModel, IDataTemplateNameProvider
  {
    public override string DataTemplateName
    {
      get
      {
        return "LaserPrinterSettings";
      }
    }

    public override int DeviceId
    {
      get
      {
        return PrintersCodes.Laser;
      }
    }

    public override bool ForceLandscape
    {
      get
      {
        return false;
      }
    }

    public LaserDeviceViewModel(IRalsalorPrintQueue queue)
      : base(queue)
    {
      IRalsalorPrintCapabilities printCapabilities;
      try
      {
        printCapabilities = queue.GetPrintCapabilities();
        // The A4 check gates dev mode initialization and also sets IsValid below, so a queue
        // without A4 support stays invalid and uninitialized.
        if (printCapabilities.SupportsA4)
          queue.InitializeDevMode();
      }
      catch (Exception)
      {
        // Any failure reading capabilities or initializing the dev mode marks the device as in
        // error and skips the property setup, leaving the page values at their defaults.
        this.IsError = true;
        return;
      }
      this.IsValid = printCapabilities.SupportsA4;
      // Capabilities with no reported dimension or origin yield 0 here through GetValueOrDefault.
      this.PageHeight = printCapabilities.OrientedPageMediaHeight.GetValueOrDefault();
      this.PageWidth = printCapabilities.OrientedPageMediaWidth.GetValueOrDefault();
      this.PrinterOriginHorizontal = printCapabilities.OriginWidth.GetValueOrDefault();
      this.PrinterOriginVertical = printCapabilities.OriginHeight.GetValueOrDefault();
    }
  }
}
