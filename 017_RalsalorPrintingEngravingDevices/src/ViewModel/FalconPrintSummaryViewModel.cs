/*
 * Keeps the marker count and expected material amount for the print summary and formats the amount
 * as display text. Setting the count publishes a backstage refresh. Changing the amount also
 * raises a change for the summary text.
 */
namespace Ralsalor.Printing.EngravingDevices.ViewModel
{
    using Models;
    using System;
    using System.Globalization;
    using Prism.Events;
    using Prism.Mvvm;
    using Ralsalor.Core.Printing;
    using Ralsalor.Core.TemplateSelectors;
    using Ralsalor.Core.ViewModels;
    using Ralsalor.Domain.Entities.AppSettings;
    using Ralsalor.Printing.ViewModel;

    public class FalconPrintSummaryViewModel : BindableBase, IPrintSummaryViewModel, IDataTemplateNameProvider
    {
        #region Private members

        private decimal expectedMaterialAmount;

        private int markersCount;
        private readonly IEventAggregator eventAggregator;

        #endregion

        public FalconPrintSummaryViewModel(IEventAggregator eventAggregator)
        {
            this.eventAggregator = eventAggregator;
        }

        #region Public members

        /// <inheritdoc/> 
        public string SummaryText => ExpectedMaterialAmount < 100
            ? string.Format(CultureInfo.InvariantCulture, Localization.Strings.PrintPreviewMaterialLength, Math.Ceiling(ExpectedMaterialAmount))
            : string.Format(CultureInfo.InvariantCulture, Localization.Strings.PrintPreviewMaterialLengthMeters, ExpectedMaterialAmount / 100);

        /// <inheritdoc/>
        public int MarkersCount
        {
            get => markersCount;
            set
            {
                SetProperty(ref this.markersCount, value);
                // Publishes the refresh with false on every set, even when the value did not
                // change.
                this.eventAggregator.GetEvent<Printing.Events.PrintBackstageRefreshEvent>()?.Publish(false);
            }
        }
        

        /// <inheritdoc/>
        public decimal ExpectedMaterialAmount
        {
            get => this.expectedMaterialAmount;
            set
            {
                // SummaryText is raised only when SetProperty reports a change.
                if (SetProperty(ref this.expectedMaterialAmount, value))
                {
                    // SummaryText depends on this amount. Values below 100 are rounded up and
                    // shown with the first format, and larger values are divided by 100 for the
                    // meters format. So 99.2 shows 100 and 250 shows 2.5.
                    this.RaisePropertyChanged(nameof(SummaryText));
                }
            }
        }


        /// <inheritdoc/>
        public bool IsSupported(int deviceId)
        {
            // Only the Falcon printer code is accepted.
            return Core.PrintersCodes.Falcon == deviceId;
        }

        /// <inheritdoc/>
        public void Initialize(IMedia media, IPrintDialogPrinterSettings printerSettings, IDocumentSettingsViewModel documentSettings)
        {
        }

        public string DataTemplateName => "PidPrintSummaryViewTemplate";
        #endregion
    }
}
