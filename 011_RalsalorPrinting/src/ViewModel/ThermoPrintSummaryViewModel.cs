namespace Ralsalor.Printing.ViewModel
{
    using System;
    using System.Globalization;
    using System.Linq;
    using Prism.Events;
    using Prism.Mvvm;
    using Ralsalor.Core;
    using Ralsalor.Core.Printing;
    using Ralsalor.Core.ViewModels;
    using Ralsalor.Domain.Entities.AppSettings;
    using Ralsalor.Printing.Events;
    using Ralsalor.Printing.Properties;
    using MarkerSeparator = Norbeza.Core.Components.Enums.MarkerSeparator;

    /// <summary>
    /// Summary of a thermal label print: the number of labels, the tape length they take and the
    /// warnings for the chosen media and printer settings.
    /// </summary>
    public class ThermoPrintSummaryViewModel : BindableBase, IPrintSummaryViewModel
    {
        /// <summary>
        /// Media codes of tapes that cannot be half cut.
        /// </summary>
        private static readonly string[] NoHalfCutMediaCodes = { "JDR", "JSR", "JDC", "JSC" };

        private static readonly int[] SupportedDeviceIds =
        {
            PrintersCodes.Mk10,
            PrintersCodes.Mk10Dh,
            PrintersCodes.T800,
            PrintersCodes.T1000,
            PrintersCodes.T2000,
            PrintersCodes.Zebra
        };

        private readonly IEventAggregator _eventAggregator;
        private int _markersCount;
        private decimal _expectedMaterialAmount;
        private string _mediaWarning;
        private bool _tearOffWarning;

        public ThermoPrintSummaryViewModel(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        public string DataTemplateName => "ThermoPrintSummaryTemplate";

        /// <summary>
        /// From 100 cm on the length is shown in metres with one decimal (150 gives 1.5 m), below
        /// that in whole centimetres rounded up (42.3 gives 43 cm).
        /// </summary>
        public string SummaryText => string.Format(CultureInfo.CurrentCulture, "{0}{1}{2}{3}",
            Resources.PrintDialogSummaryMarkersCount, MarkersCount, Environment.NewLine,
            ExpectedMaterialAmount >= 100
                ? string.Format(CultureInfo.InvariantCulture, "{0}{1:N1} m", Resources.PrintDialogSummaryProfileLength, ExpectedMaterialAmount / 100)
                : string.Format(CultureInfo.InvariantCulture, "{0}{1} cm", Resources.PrintDialogSummaryProfileLength, Math.Ceiling(ExpectedMaterialAmount)));

        public int MarkersCount
        {
            get { return _markersCount; }
            set
            {
                if (SetProperty(ref _markersCount, value))
                {
                    RaisePropertyChanged(nameof(SummaryText));
                }

                // The backstage re-checks whether printing is possible with the new count.
                _eventAggregator.GetEvent<PrintBackstageRefreshEvent>()?.Publish(false);
            }
        }

        public decimal ExpectedMaterialAmount
        {
            get { return _expectedMaterialAmount; }
            set
            {
                if (SetProperty(ref _expectedMaterialAmount, value))
                {
                    RaisePropertyChanged(nameof(SummaryText));
                }
            }
        }

        /// <summary>
        /// Empty unless the document asks for half cuts on a tape that cannot be half cut.
        /// </summary>
        public string MediaWarning
        {
            get { return _mediaWarning; }
            private set { SetProperty(ref _mediaWarning, value); }
        }

        public bool TearOffWarning
        {
            get { return _tearOffWarning; }
            private set { SetProperty(ref _tearOffWarning, value); }
        }

        public string TearOffInfo => Resources.PrintDialogTearOffInfo;

        public bool IsSupported(int deviceId)
        {
            return SupportedDeviceIds.Contains(deviceId);
        }

        public void Initialize(IMedia media, IPrintDialogPrinterSettings printerSettings, IDocumentSettingsViewModel documentSettings)
        {
            var mediaCode = media?.Code ?? string.Empty;
            var halfCutNotSupported = NoHalfCutMediaCodes.Any(e => mediaCode.StartsWith(e, StringComparison.Ordinal));

            MediaWarning = documentSettings?.HalfCutSettings == MarkerSeparator.HalfCut && halfCutNotSupported
                ? Resources.HalfCutNotSupportedForSelectedMedia
                : string.Empty;
            TearOffWarning = printerSettings?.TearOffWarning == true;
        }
    }
}
