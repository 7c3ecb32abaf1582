/*
 * Describes a card printer queue as a spooler device with a card device id and forced landscape
 * orientation. The constructor reads the queue's print capabilities once and turns them into
 * validity and page geometry. If reading them fails, the device is only flagged as an error.
 */
using Ralsalor.Core;
using Ralsalor.Printing.Models;
using Ralsalor.Printing.Spooling.ViewModels;
using System;

namespace Ralsalor.Printing.CardPrinters.ViewModels
{
  public class CardDeviceViewModel : SpoolerDeviceViewModel
  {
    public override string DataTemplateName
    {
      get
      {
        return "CardDeviceDefinitionItemViewTemplate";
      }
    }

    public override int DeviceId
    {
      get
      {
        return PrintersCodes.Card;
      }
    }

    public override bool ForceLandscape
    {
      get
      {
        return true;
      }
    }

    public CardDeviceViewModel(IRalsalorPrintQueue queue)
      : base(queue)
    {
      IRalsalorPrintCapabilities capabilities;
      // If either GetPrintCapabilities or InitializeDevMode throws, IsError is set and validity
      // and geometry keep their defaults.
      try
      {
        capabilities = queue.GetPrintCapabilities();
        // The device mode is initialized only for queues that report card support.
        if (capabilities.SupportsCards)
          queue.InitializeDevMode();
      }
      catch (Exception)
      {
        this.IsError = true;
        return;
      }
      this.IsValid = capabilities.SupportsCards;
      // Capability values the queue does not report become 0.
      this.PageHeight = capabilities.OrientedPageMediaHeight.GetValueOrDefault();
      this.PageWidth = capabilities.OrientedPageMediaWidth.GetValueOrDefault();
      this.PrinterOriginHorizontal = capabilities.OriginWidth.GetValueOrDefault();
      this.PrinterOriginVertical = capabilities.OriginHeight.GetValueOrDefault();
    }
  }
}
