/*
 * Estimates how many cards a print job needs and supplies the text shown in the print summary.
 * Initialize takes the per-card grid from card media. Each change of MarkersCount then recomputes
 * the estimate as markers divided by grid cells, rounded up, and asks the backstage to refresh.
 * ExpectedMaterialAmount can also be overwritten directly by callers.
 */
using Prism.Events;
using Prism.Mvvm;
using Ralsalor.Core;
using Ralsalor.Core.Printing;
using Ralsalor.Core.ViewModels;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.Events;
using Ralsalor.Printing.ViewModel;
using System;
using System.Globalization;

namespace Ralsalor.Printing.CardPrinters.ViewModels
{
  public class CardPrintSummaryViewModel : BindableBase, IPrintSummaryViewModel
  {
    private decimal expectedMaterialAmountField;
    private int markersCount;
    /// <summary>
    /// Columns and rows start at 1, so the division stays valid before Initialize supplies a card
    /// grid.
    /// </summary>
    private int columns = 1;
    private int rows = 1;
    private readonly IEventAggregator eventAggregator;

    public CardPrintSummaryViewModel(IEventAggregator eventAggregator)
    {
      this.eventAggregator = eventAggregator;
    }

    public string SummaryText
    {
      get
      {
        // Formatted with the invariant culture; the amount is the rounded-up decimal, so it prints
        // without a fractional part.
        return string.Format(CultureInfo.InvariantCulture, "Ca. {0} cards will be printed", this.ExpectedMaterialAmount);
      }
    }

    public int MarkersCount
    {
      get
      {
        return this.markersCount;
      }
      set
      {
        // SetProperty runs the callback only when the count actually changes, so setting the same
        // count twice neither recomputes nor publishes.
        this.SetProperty<int>(ref this.markersCount, value, () =>
        {
          // Example: 10 markers on a 2-column, 3-row card give ceil(10 / 6) = 2 cards.
          this.ExpectedMaterialAmount = Math.Ceiling((decimal) this.markersCount / (decimal) (this.columns * this.rows));
          this.eventAggregator.GetEvent<PrintBackstageRefreshEvent>()?.Publish(true);
        }, "MarkersCount");
      }
    }

    public decimal ExpectedMaterialAmount
    {
      get
      {
        return this.expectedMaterialAmountField;
      }
      set
      {
        this.expectedMaterialAmountField = value;
        // Raises the notification on every set, even when the value is unchanged.
        this.RaisePropertyChanged("ExpectedMaterialAmount");
      }
    }

    public bool IsSupported(int deviceId)
    {
      return deviceId == PrintersCodes.Card;
    }

    public void Initialize(IMedia media, IPrintDialogPrinterSettings printerSettings, IDocumentSettingsViewModel documentSettings)
    {
      ICardMediaDimension mediaDimension = media.MediaDimension as ICardMediaDimension;
      // Media that are not card media leave the previous grid and estimate untouched.
      if (mediaDimension == null)
        return;
      this.columns = mediaDimension.Columns;
      this.rows = mediaDimension.Rows;
      // Recomputed here so a grid change applies to a count set earlier.
      this.ExpectedMaterialAmount = Math.Ceiling((decimal) this.markersCount / (decimal) (this.columns * this.rows));
    }

    public string DataTemplateName
    {
      get
      {
        return "PrintSummary";
      }
    }
  }
}
