/*
 * Drives the print backstage for thermo printers. Initialize resets the session, records the media
 * id and the device ids the document targets, loads the stored default printer for that media and
 * device, flags and selects a device, and subscribes to device status updates before requesting
 * them. It then initializes the preview and summary models. Each status update re-applies the
 * device list and reselects. Print can save the selected printer as the media's default, publishes
 * a print request and, unless printing first, closes the backstage.
 */
using Prism.Commands;
using Prism.Events;
using Ralsalor.Core;
using Ralsalor.Core.Events;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.Printing;
using Ralsalor.Core.ViewModels;
using Ralsalor.Database.Core.Services;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.Events;
using Ralsalor.Printing.Servers;
using System.Linq;

namespace Ralsalor.Printing.ViewModel
{
    public class ThermoPrinterBackstageViewModel : PrinterBackstageViewModelBase, IPrinterBackstageViewModel
    {
        private readonly IEventAggregator eventAggregator;
        private readonly IPrintPreviewViewModel printPreviewViewModel;
        private readonly IPrintSummaryViewModel printSummaryViewModel;
        private readonly IDefaultPrinterSettingsManager defaultPrinterSettingsManager;
        private int mediaId;
        private bool isPrinterToMediaAssignmentRequested;

        /// <summary>
        /// IsSupported checks against this list; T800 and T1000 can print but are absent from the
        /// assignment list below.
        /// </summary>
        private readonly int[] supportedDeviceIds = new[]
        {
            PrintersCodes.Mk10,
            PrintersCodes.Mk10Dh,
            PrintersCodes.T800,
            PrintersCodes.T1000,
            PrintersCodes.T2000,
            PrintersCodes.Zebra
        };
        /// <summary>
        /// Only these devices turn on printer-to-media default assignment when selected.
        /// </summary>
        private readonly int[] devicesSupportingSettingsAssignment = new[]
        {
            PrintersCodes.Mk10,
            PrintersCodes.Mk10Dh,
            PrintersCodes.T2000,
            PrintersCodes.Zebra
        };

        public ThermoPrinterBackstageViewModel(IEventAggregator eventAggregator, IPrintPreviewViewModel printPreviewViewModel, IPrintSummaryViewModel printSummaryViewModel,
            IDefaultPrinterSettingsManager defaultPrinterSettingsManager)
        {
            this.eventAggregator = eventAggregator;
            this.defaultPrinterSettingsManager = defaultPrinterSettingsManager;
            this.printPreviewViewModel = printPreviewViewModel;
            this.printSummaryViewModel = printSummaryViewModel;
        }

        public string BusyContent { get { return string.Empty; } }
        
        /// <summary>
        /// The refresh is published before the null check, so it fires even when the selection is
        /// cleared; a null device turns assignment off.
        /// </summary>
        protected override void OnSelectedDeviceChanged()
        {
            eventAggregator.GetEvent<PrintBackstageRefreshEvent>()?.Publish(true);

            if (SelectedDevice == null)
            {
                IsPrinterToMediaAssignmentSupported = false;
                return;
            }
            IsPrinterToMediaAssignmentSupported = devicesSupportingSettingsAssignment.Contains(SelectedDevice.DeviceId);
        }
        
        /// <summary>
        /// media is dereferenced for its Id, and backstage for its settings, so neither may be
        /// null.
        /// </summary>
        public void Initialize(int deviceId, IMedia media, string documentTemplate, IPrintRelatedBackstageViewModel backstage)
        {
            // Clears the previous session's request flag and selection before new state is built.
            IsPrinterToMediaAssignmentRequested = false;
            SelectedDevice = null;
            mediaId = media.Id;
            // Index 0 always holds the document's own deviceId, and capability lookup and saving
            // read index 0. For example, Mk10 yields [Mk10, Mk10Dh].
            DocumentDeviceIds.Clear();
            DocumentDeviceIds.Add(deviceId);
            if (deviceId == PrintersCodes.Mk10)
            {
                DocumentDeviceIds.Add(PrintersCodes.Mk10Dh);
            }
            DefaultPrinterUniqueId = defaultPrinterSettingsManager.GetDefaultPrinterFor(mediaId, deviceId);
            // A device is flagged only when its UniqId string equals the stored id; if nothing
            // matches, no device is default.
            Devices.ForEach(d => d.IsDefault = d.UniqId.ToString() == DefaultPrinterUniqueId);

            SelectedDevice = SelectDefaultDevice();

            // Subscribing before publishing the request lets the status reply reach the handler.
            eventAggregator.GetEvent<DevicesStatusEvent>().Subscribe(OnDevicesEventHandler, ThreadOption.UIThread);
            eventAggregator.GetEvent<DeviceStatusRequestEvent>().Publish(true);

            printPreviewViewModel.Initialize(media, documentTemplate, backstage);
            printSummaryViewModel.Initialize(media, backstage.PrinterSettings, backstage.DocumentSettings);
        }

        public bool IsSupported(int deviceId)
        {
            return supportedDeviceIds.Contains(deviceId);
        }

        /// <summary>
        /// Uses only the first document device id, so an Mk10 document gets OneSide even though
        /// Mk10Dh is also accepted.
        /// </summary>
        private static DeviceCapabilities GetCapabilities(int searchedDeviceId)
        {
            if (searchedDeviceId == PrintersCodes.Mk10Dh)
            {
                return DeviceCapabilities.DoubleSide;
            }
            return DeviceCapabilities.OneSide;
        }

        /// <summary>
        /// Default flags and selection are recomputed after Apply has updated the device list from
        /// the status model.
        /// </summary>
        private void OnDevicesEventHandler(DevicesModel model)
        {
            DeviceCapabilities capabilities = GetCapabilities(DocumentDeviceIds[0]);
            model.Apply(Devices, DocumentDeviceIds, capabilities);
            Devices.ForEach(d => d.IsDefault = d.UniqId.ToString() == DefaultPrinterUniqueId);
            SelectedDevice = SelectDefaultDevice();
            // IsBusy is constant false; the notification only lets bindings re-read it.
            RaisePropertyChanged(nameof(IsBusy));
        }

        public void UnsubscribeEvents()
        {
            eventAggregator.GetEvent<DevicesStatusEvent>().Unsubscribe(OnDevicesEventHandler);
        }
        
        public bool IsBusy { get { return false; } }

        public void Print(IMarkingDocument document, bool printFirst, IPrintSettings settings)
        {
            // Saving runs before the request is published, so the printer used becomes the stored
            // default when requested.
            SavePrinterToMediaAssignment();
            eventAggregator.GetEvent<PrintDocumentRequestEvent>().Publish(new PrintDocumentRequest(document, SelectedDevice, settings));
            // With printFirst the backstage stays open and the active pane is unchanged.
            if (printFirst)
            {
                return;
            }
            eventAggregator.GetEvent<CloseBackstageEvent>().Publish(true);
            eventAggregator.GetEvent<ActivateSpecificPaneEvent>().Publish(3);
        }

        public IPrintPreviewViewModel PrintPreview { get { return printPreviewViewModel; } }
        public IPrintSummaryViewModel PrintSummary { get { return printSummaryViewModel; } }

        public bool IsPrinterPropertiesChangeEnabled { get { return false; } }
        public DelegateCommand PrinterPropertiesCommand { get { return null; } }

        public bool IsPrinterToMediaAssignmentRequested
        {
            get { return isPrinterToMediaAssignmentRequested; }
            set { SetProperty(ref isPrinterToMediaAssignmentRequested, value); }
        }

        /// <summary>
        /// Does nothing unless the user requested assignment; otherwise SelectedDevice must be
        /// non-null. The default is saved under index 0, so an Mk10 document stores it under Mk10
        /// even when an Mk10Dh printer is selected.
        /// </summary>
        private void SavePrinterToMediaAssignment()
        {
            if (!isPrinterToMediaAssignmentRequested)
            {
                return;
            }
            DefaultPrinterUniqueId = SelectedDevice.UniqId.ToString();
            defaultPrinterSettingsManager.Save(mediaId, DocumentDeviceIds[0], DefaultPrinterUniqueId);
            Devices.ForEach(d => d.IsDefault = d.UniqId.ToString() == DefaultPrinterUniqueId);
        }
    }
}
