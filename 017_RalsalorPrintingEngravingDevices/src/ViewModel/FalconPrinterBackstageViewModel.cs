/*
 * Backs printer selection for the Falcon device in the print backstage. Initialize resets state
 * for one media and device id, marks and selects the default printer, subscribes to device status
 * updates and requests them. It then initializes the preview and summary view models that were
 * injected. Each status update refreshes the device list, the default flags and the selection.
 * Print can store the selected device as the media's default before publishing the print request.
 * UnsubscribeEvents removes the status subscription that Initialize adds.
 */
namespace Ralsalor.Printing.EngravingDevices.ViewModel
{
    using System.ComponentModel;
    using Prism.Commands;
    using Prism.Events;
    using Ralsalor.Core;
    using Ralsalor.Core.Helpers;
    using Ralsalor.Core.Printing;
    using Ralsalor.Core.ViewModels;
    using Ralsalor.Core.Views;
    using Ralsalor.Database.Core.Services;
    using Ralsalor.Domain.Entities;
    using Ralsalor.Domain.Entities.AppSettings;
    using Ralsalor.Printing.Events;
    using Ralsalor.Printing.ViewModel;

    public class FalconPrinterBackstageViewModel : PrinterBackstageViewModelBase, IPrinterBackstageViewModel, IPrintersListViewModel, INotifyPropertyChanged
    {
        #region Private members
        private readonly IEventAggregator eventAggregator;
        private readonly IDefaultPrinterSettingsManager defaultPrinterSettingsManager;
        /// <summary>
        /// Id of the media passed to Initialize, used as the key when a new default printer is
        /// saved.
        /// </summary>
        private int mediaId;
        /// <summary>
        /// When set, the next Print records the selected device as the default for this media.
        /// </summary>
        private bool isPrinterToMediaAssignmentRequested;
        private readonly IPrintPreviewViewModel printPreviewViewModel;
        private readonly IPrintSummaryViewModel printSummaryViewModel;

        #endregion

        /// <inheritdoc/>
        public string BusyContent => string.Empty;

        /// <inheritdoc/>
        public FalconPrinterBackstageViewModel(
           IEventAggregator eventAggregator,
           IPrintPreviewViewModel printPreviewViewModel,
           IPrintSummaryViewModel printSummaryViewModel,
           IDefaultPrinterSettingsManager defaultPrinterSettingsManager)
        {
            this.eventAggregator = eventAggregator;
            this.defaultPrinterSettingsManager = defaultPrinterSettingsManager;
            this.printPreviewViewModel = printPreviewViewModel;
            this.printSummaryViewModel = printSummaryViewModel;
        }

        /// <inheritdoc/>
        protected override void OnSelectedDeviceChanged()
        {
            // The refresh is published with true before the selection is checked, so it also fires
            // when the selection is cleared.
            this.eventAggregator.GetEvent<PrintBackstageRefreshEvent>()?.Publish(true);
            if (SelectedDevice == null)
            {
                IsPrinterToMediaAssignmentSupported = false;
                return;
            }

            // Assignment is offered only for a selected device whose id is the Falcon code.
            IsPrinterToMediaAssignmentSupported = PrintersCodes.Falcon == this.SelectedDevice.DeviceId;
        }


        public void Initialize(int deviceId, IMedia media, string documentTemplate, IPrintRelatedBackstageViewModel backstage)
        {
            // The request flag and the selection are reset so nothing carries over from an earlier
            // media.
            IsPrinterToMediaAssignmentRequested = false;
            this.SelectedDevice = null;
            this.mediaId = media.Id;
            // Only this document's device id is kept; OnDevicesStatus hands this list to the
            // status model.
            this.DocumentDeviceIds.Clear();
            this.DocumentDeviceIds.Add(deviceId);
            this.DefaultPrinterUniqueId = this.defaultPrinterSettingsManager.GetDefaultPrinterFor(this.mediaId, deviceId);
            this.Devices.ForEach(e => e.IsDefault = e.UniqId.ToString() == this.DefaultPrinterUniqueId);
            this.SelectedDevice = SelectDefaultDevice();
            // Status updates are delivered on the UI thread. The handler is subscribed before the
            // status request is published below.
            this.eventAggregator.GetEvent<DevicesStatusEvent>().Subscribe(OnDevicesStatus, ThreadOption.UIThread);
            this.eventAggregator.GetEvent<DeviceStatusRequestEvent>().Publish(true);
            this.PrintPreview.Initialize(media, documentTemplate, backstage);
            this.PrintSummary.Initialize(media, backstage.PrinterSettings, backstage.DocumentSettings);
        }

        /// <inheritdoc/>
        public bool IsSupported(int deviceId)
        {
            return PrintersCodes.Falcon == deviceId;
        }

        private void OnDevicesStatus(DevicesModel model)
        {
            // The status model updates the device list. Afterwards the default flags and the
            // selection are set again, and the visibility that depends on the device count is
            // raised.
            model.Apply(Devices, this.DocumentDeviceIds);
            this.Devices.ForEach(e => e.IsDefault = e.UniqId.ToString() == this.DefaultPrinterUniqueId);
            this.SelectedDevice = SelectDefaultDevice();
            RaisePropertyChanged(nameof(SelectionControlVisibility));
        }

        /// <inheritdoc/>
        public void UnsubscribeEvents()
        {
            this.eventAggregator.GetEvent<DevicesStatusEvent>().Unsubscribe(OnDevicesStatus);
        }

        /// <inheritdoc/>
        public bool IsBusy => false;

        /// <summary>
        /// The device selection is shown while there is a device to select.
        /// </summary>
        public System.Windows.Visibility SelectionControlVisibility =>
            this.Devices.Count > 0 ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

        /// <inheritdoc/>
        public void Print(IMarkingDocument document, bool printFirst, IPrintSettings settings)
        {
            // Runs first, so a requested default is saved before the print request goes out.
            HandlePrintWithNewDefaultDevice();
            this.eventAggregator.GetEvent<PrintDocumentRequestEvent>()
                .Publish(new Servers.PrintDocumentRequest(document, this.SelectedDevice, settings));

            // When printFirst is true the backstage stays open; otherwise it is closed and pane 3
            // is activated.
            if (printFirst)
            {
                return;
            }

            this.eventAggregator.GetEvent<Core.Events.CloseBackstageEvent>().Publish(true);
            this.eventAggregator.GetEvent<Core.Events.ActivateSpecificPaneEvent>().Publish(3);
        }

        /// <inheritdoc/>
        public IPrintPreviewViewModel PrintPreview => this.printPreviewViewModel;

        /// <inheritdoc/>
        public IPrintSummaryViewModel PrintSummary => this.printSummaryViewModel;

        /// <inheritdoc/>
        public bool IsPrinterPropertiesChangeEnabled => false;

        /// <inheritdoc/>
        public DelegateCommand PrinterPropertiesCommand => null;

        /// <inheritdoc/>
        public bool IsPrinterToMediaAssignmentRequested
        {
            get => isPrinterToMediaAssignmentRequested;
            set => SetProperty(ref isPrinterToMediaAssignmentRequested, value);
        }

        private void HandlePrintWithNewDefaultDevice()
        {
            // SelectedDevice must be non-null whenever the request flag is set, since its id is
            // read below.
            if (!IsPrinterToMediaAssignmentRequested)
            {
                return;
            }

            this.DefaultPrinterUniqueId = this.SelectedDevice.UniqId.ToString();
            // The default is saved under both the media id and the device id. The default flags
            // are then refreshed so the list shows the new default.
            this.defaultPrinterSettingsManager.Save(this.mediaId, this.SelectedDevice.DeviceId, this.DefaultPrinterUniqueId);
            this.Devices.ForEach(e => e.IsDefault = e.UniqId.ToString() == this.DefaultPrinterUniqueId);
        }


    }
}
