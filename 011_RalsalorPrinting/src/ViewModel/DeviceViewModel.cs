/*
 * Holds one device's details and live state for binding; Prism's SetProperty raises change notice
 * only when a value actually changes. Details arrive through Update(IDeviceDetails), which refuses
 * details of another device. Status polls arrive through Update(IPrinterStatus), which also stamps
 * LastResponsive. UpdateImmediateError sets only the error pair between polls, and ProcessAddNew
 * keeps a list free of duplicate UniqIds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Mvvm;
using Ralsalor.Core.Events;
using Ralsalor.Core.Printing;

namespace Ralsalor.Printing.ViewModel
{
    /// <summary>
    /// A USB printer as the printer lists show it: its details from the device search and its
    /// state from the status polls. It stays tied to the device it was made for (its UniqId).
    /// </summary>
    public class DeviceViewModel : BindableBase, IDeviceViewModel
    {
        /// <summary>
        /// Set once in the constructor; every details update is compared against it.
        /// </summary>
        private readonly int _uniqId;
        private int _deviceId;
        private int _deviceCode;
        private bool _isOnline;
        private string _name;
        private string _modelName;
        private bool _isPrinting;
        private bool _isError;
        private bool _isProcessing;
        private bool _isRibbonValid;
        private string _ribbonName;
        private int _ribbonAmountInPercentages;
        private string _errorMessage;
        private DateTime _lastResponsive;
        private bool _isDefault;

        public DeviceViewModel(IDeviceDetails deviceDetails)
        {
            _uniqId = deviceDetails.UniqId;
            // Counts creation as a response, so a new device starts with a fresh LastResponsive
            // before any poll arrives.
            LastResponsive = DateTime.Now;
            // _uniqId is assigned first, so this call's id check passes and DeviceDetails is set
            // before DataTemplateName can be read.
            Update(deviceDetails);
        }

        public string DataTemplateName => DeviceDetails.DataTemplateName;

        public int UniqId => _uniqId;

        public int DeviceId
        {
            get => _deviceId;
            private set => SetProperty(ref _deviceId, value);
        }

        public int DeviceCode
        {
            get => _deviceCode;
            private set => SetProperty(ref _deviceCode, value);
        }

        public bool IsOnline
        {
            get => _isOnline;
            private set => SetProperty(ref _isOnline, value);
        }

        public string Name
        {
            get => _name;
            private set => SetProperty(ref _name, value);
        }

        public string ModelName
        {
            get => _modelName;
            private set => SetProperty(ref _modelName, value);
        }

        public bool IsPrinting
        {
            get => _isPrinting;
            private set => SetProperty(ref _isPrinting, value);
        }

        public bool IsError
        {
            get => _isError;
            private set => SetProperty(ref _isError, value);
        }

        public bool IsProcessing
        {
            get => _isProcessing;
            // A public setter: neither Update method touches IsProcessing or IsDefault, so the
            // caller that sets them owns them.
            set => SetProperty(ref _isProcessing, value);
        }

        public bool IsRibbonValid
        {
            get => _isRibbonValid;
            private set => SetProperty(ref _isRibbonValid, value);
        }

        public string RibbonName
        {
            get => _ribbonName;
            private set => SetProperty(ref _ribbonName, value);
        }

        public int RibbonAmountInPercentages
        {
            get => _ribbonAmountInPercentages;
            private set => SetProperty(ref _ribbonAmountInPercentages, value);
        }

        public string ErrorMessage
        {
            get => _errorMessage;
            private set => SetProperty(ref _errorMessage, value);
        }

        public DateTime LastResponsive
        {
            get => _lastResponsive;
            private set => SetProperty(ref _lastResponsive, value);
        }

        public bool IsDefault
        {
            get => _isDefault;
            set => SetProperty(ref _isDefault, value);
        }

        /// <summary>
        /// Plain auto-properties: replacing the connector or the details raises no change notice.
        /// </summary>
        public IPrinterConnector Connector { get; private set; }

        public IDeviceDetails DeviceDetails { get; private set; }

        public void Update(IDeviceDetails deviceDetails)
        {
            // Example: a view model for UniqId 5 given details with UniqId 6 throws, and none of
            // its values change.
            if (deviceDetails.UniqId != UniqId)
            {
                throw new ArgumentException("Invalid device uniq id");
            }

            DeviceId = deviceDetails.DeviceId;
            DeviceCode = deviceDetails.DeviceCode;
            Name = deviceDetails.Name;
            ModelName = deviceDetails.ModelName;
            IsOnline = deviceDetails.IsOnline;
            // Status fields are left as they are; only the next status poll replaces them.
            Connector = deviceDetails.Connector;
            DeviceDetails = deviceDetails;
        }

        public void Update(IPrinterStatus printerStatus)
        {
            IsPrinting = printerStatus.IsPrinting;
            IsError = printerStatus.IsError;
            IsRibbonValid = printerStatus.IsRibbonValid;
            RibbonName = printerStatus.RibbonName;
            RibbonAmountInPercentages = printerStatus.RibbonAmountInPercentages;
            ErrorMessage = printerStatus.ErrorMessage;
            // Only a status poll moves LastResponsive; details updates and immediate errors leave
            // it unchanged.
            LastResponsive = DateTime.Now;
        }

        public void UpdateImmediateError(ImmediateDeviceErrorInformationEventArgs args)
        {
            // Sets just the error flag and message. Ribbon and printing state keep their last
            // polled values until the next poll overwrites them all.
            IsError = args.IsError;
            ErrorMessage = args.ErrorMessage;
        }

        /// <summary>
        /// Null when a device with the same UniqId is already listed, so the caller adds nothing.
        /// </summary>
        public IDeviceViewModel ProcessAddNew(IEnumerable<IDeviceViewModel> existingPrinters)
        {
            // Example: with listed UniqIds 3 and 7, a view model for 7 returns null and one for 4
            // returns itself. An empty list always yields this.
            return existingPrinters.Any(x => x.UniqId == UniqId) ? null : this;
        }
    }
}
