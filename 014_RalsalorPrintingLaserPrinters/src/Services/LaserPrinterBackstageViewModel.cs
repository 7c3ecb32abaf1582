/*
 * Lets the print backstage choose a laser printer and print a marking document on it. Initialize
 * creates the shared LaserPrintSettings, starts a device search through the task factory wrapper,
 * and sets up the preview and summary view models. The search keeps only the print server's laser
 * queues that report A4 support. Its continuation then fills Devices, selects the first device and
 * clears IsBusy. Print fills in the settings object that Initialize created, so Print must come
 * after Initialize.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.ViewModel;
using Ralsalor.Core;
using Ralsalor.Core.Events;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.Events;
using Ralsalor.Printing.GridReliant.Services;
using Ralsalor.Printing.LaserPrinters.Model;
using Ralsalor.Printing.LaserPrinters.Properties;
using Ralsalor.Printing.LaserPrinters.ViewModel;
using Ralsalor.Printing.Models;
using Ralsalor.Printing.ViewModel;
using Ralsalor.Core.Wrappers;

namespace Ralsalor.Printing.LaserPrinters.Services
{
    public class LaserPrinterBackstageViewModel : NotificationObject, IPrinterBackstageViewModel
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IPrintServerWrapper _printServerWrapper;
        private readonly ITaskFactoryWrapper _taskFactoryWrapper;
        private readonly IPrintingService _printingService;
        private bool _isBusy;
        private IDeviceViewModel _selectedDevice;
        /// <summary>
        /// Created by Initialize and reused by every later Print call, which overwrites its Device
        /// and PrintSettings; it stays null until Initialize runs.
        /// </summary>
        private LaserPrintSettings _laserPrintSettings;
        public string BusyContent { get; private set; }

        public LaserPrinterBackstageViewModel(IEventAggregator eventAggregator, IPrintServerWrapper printServerWrapper, ITaskFactoryWrapper taskFactoryWrapper, IPrintPreviewViewModel printPreviewViewModel, IPrintingService printingService, IPrintSummaryViewModel printSummaryViewModel)
        {
            _eventAggregator = eventAggregator;
            _printServerWrapper = printServerWrapper;
            _taskFactoryWrapper = taskFactoryWrapper;
            PrintPreview = printPreviewViewModel;
            PrintSummary = printSummaryViewModel;
            _printingService = printingService;
            Devices = new ObservableCollection<IDeviceViewModel>();
            // Set once here; nothing in this class changes it afterwards.
            BusyContent = Resources.SearchingPrintersBusyContent;
        }

        public ObservableCollection<IDeviceViewModel> Devices { get; private set; }

        public IDeviceViewModel SelectedDevice
        {
            get { return _selectedDevice; }
            set
            {
                _selectedDevice = value;
                RaisePropertyChanged(() => SelectedDevice);
                // Every assignment publishes a refresh with true, even when the same device is set
                // again; the null-conditional skips publishing if GetEvent returns null.
                _eventAggregator.GetEvent<PrintBackstageRefreshEvent>()?.Publish(true);
            }
        }

        public void Initialize(int deviceId, IMedia media, string documentTemplate, IPrintRelatedBackstageViewModel backstage)
        {
            _laserPrintSettings = new LaserPrintSettings(backstage, documentTemplate);
            // FindDevices builds the device list and Continuation receives its task; IsBusy is
            // raised inside FindDevices and lowered in Continuation.
            _taskFactoryWrapper.CreateTaskWithContinuation(FindDevices, Continuation);
            PrintPreview.Initialize(media, documentTemplate, backstage);
            PrintSummary.Initialize(media, backstage.PrinterSettings, backstage.DocumentSettings);
        }

        private void Continuation(Task<IEnumerable<ILaserDeviceViewModel>> task)
        {
            // A new collection replaces the old instance instead of being refilled, so the
            // property change that follows is what lets bindings see the found devices.
            Devices = new ObservableCollection<IDeviceViewModel>(task.Result);
            RaisePropertyChanged(() => Devices);
            // With no A4-capable printer found, SelectedDevice keeps its previous value, which is
            // null on the first search.
            if (Devices.Count > 0)
            {
                SelectedDevice = Devices[0];
            }
            IsBusy = false;
        }

        private IEnumerable<ILaserDeviceViewModel> FindDevices()
        {
            IsBusy = true;
            var result = new List<ILaserDeviceViewModel>();
            foreach (var queue in _printServerWrapper.CreateLaserPrintersList())
            {
                var model = new LaserDeviceViewModel(queue);
                // Queues whose view model does not report A4 support are dropped, so they never
                // appear in Devices.
                if (model.SupportsA4)
                {
                    result.Add(model);
                }
            }
            return result;
        }

        public bool IsSupported(int deviceId)
        {
            return deviceId == PrintersCodes.Laser;
        }

        public void UnsubscribeEvents()
        {
            Devices.Clear();
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            private set
            {
                _isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }

        public void Print(IMarkingDocument document, bool printFirst, IPrintSettings settings)
        {
            // The as-cast yields null when nothing is selected or the selection is not a laser
            // device view model, and that null is passed on in the settings.
            _laserPrintSettings.Device = SelectedDevice as ILaserDeviceViewModel;
            _laserPrintSettings.PrintSettings = settings;
            _printingService.PrintDocument(document, _laserPrintSettings);
            // When printFirst is true the backstage stays open; otherwise CloseBackstageEvent is
            // published after the print request has been handed to the printing service.
            if (printFirst)
                return;
            _eventAggregator.GetEvent<CloseBackstageEvent>().Publish(true);  
        }

        public IPrintPreviewViewModel PrintPreview { get; }
        public IPrintSummaryViewModel PrintSummary { get; }
    }
}
