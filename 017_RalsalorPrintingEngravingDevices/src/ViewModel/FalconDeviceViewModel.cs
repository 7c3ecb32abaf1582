/*
 * Device view model that stays in step with a device record and with status and error reports. It
 * is bound to one device identity set at construction, and Update with a device record rejects any
 * record that has another identity. When the connector is an IFalconConnector, the error state
 * lives on the connector, and the view model mirrors it so that status updates and immediate error
 * events agree. Most setters raise change notifications through SetProperty.
 */
using Ralsalor.Core.Events;
using Ralsalor.Core.Printing;
using Ralsalor.Printing.EngravingDevices.Api;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Printing.EngravingDevices.ViewModel
{
    public class FalconDeviceViewModel : BindableBase, IFalconDeviceViewModel
    {
        private bool _isOnline;
        private string _name;
        private bool _isPrinting;
        private bool _isError;
        private bool _isProcessing;
        private string _errorMessage;
        private DateTime _lastResponsive;
        private bool _isDefault;
        private int _deviceId;
        private readonly int _uniqId;
        private int _deviceCode;
        private string _modelName;
        /// <summary>
        /// The identity is stored before Update is called, because Update compares the record's
        /// UniqId against it.
        /// </summary>
        public FalconDeviceViewModel(IDeviceDetails deviceDetails)
        {
            _uniqId = deviceDetails.UniqId;
            DeviceCode = deviceDetails.DeviceCode;
            LastResponsive = DateTime.Now;
            Update(deviceDetails);
        }

        public string DataTemplateName => DeviceDetails.DataTemplateName;

        public int DeviceId
        {
            get => _deviceId;
            // A plain field write, so changes to DeviceId raise no change notification; DeviceCode
            // below behaves the same way.
            private set => _deviceId = value;
        }

        public void Update(IDeviceDetails deviceDetails)
        {
            // A record for another device is rejected, so one instance always describes the same
            // UniqId.
            if (deviceDetails.UniqId != UniqId)
            {
                throw new ArgumentException("Invalid device uniq id");
            }
            DeviceId = deviceDetails.DeviceId;
            Name = deviceDetails.Name;
            ModelName = deviceDetails.ModelName;
            IsOnline = deviceDetails.IsOnline;
            Connector = deviceDetails.Connector;
            DeviceDetails = deviceDetails;
        }

        public void Update(IPrinterStatus printerStatus)
        {
            IsPrinting = printerStatus.IsPrinting;
            // Error fields change only for an IFalconConnector; otherwise only IsPrinting and
            // LastResponsive are updated.
            if (Connector is IFalconConnector falconConnector)
            {
                // Example: a connector that is not persistent, with a status of IsError false, has
                // its error cleared and IsError becomes false. If the status reports an error, the
                // connector is left as it is, and the view model copies whatever error the
                // connector already holds.
                if (!falconConnector.IsPersistantError && !printerStatus.IsError)
                {
                    falconConnector.IsError = false;
                    falconConnector.ErrorMessage = string.Empty;
                }

                IsError = falconConnector.IsError;
                ErrorMessage = falconConnector.ErrorMessage;
            }
            LastResponsive = DateTime.Now;
        }

        public void UpdateImmediateError(ImmediateDeviceErrorInformationEventArgs args)
        {
            IsError = args.IsError;
            ErrorMessage = args.ErrorMessage;
            // The view model is updated even when the connector is not an IFalconConnector. Later
            // Update(IPrinterStatus) calls read the connector's copy, so an error set here stays
            // until a status without an error arrives while the connector is not persistent.
            if (!(Connector is IFalconConnector falconConnector))
            {
                return;
            }
            falconConnector.IsError = args.IsError;
            falconConnector.ErrorMessage = args.ErrorMessage;
        }

        public DateTime LastResponsive
        {
            get => _lastResponsive;
            private set => SetProperty(ref _lastResponsive, value, "----");
        }

        public bool IsDefault
        {
            get => _isDefault;
            set => SetProperty(ref _isDefault, value);
        }

        public int UniqId => _uniqId;

        public bool IsOnline
        {
            get => _isOnline;
            private set => SetProperty(ref _isOnline, value);
        }

        public string Name
        {
            get => _name;
            private set=> SetProperty(ref _name, value);
        }

        public string ModelName
        {
            get => _modelName;
            private set => SetProperty(ref _modelName, value);
        }

        public bool IsPrinting
        {
            get => _isPrinting;
            private set => SetProperty(ref _isPrinting , value);
        }

        public bool IsError
        {
            get => _isError;
            private set => SetProperty(ref _isError, value);
        }

        public bool IsProcessing
        {
            get => _isProcessing;
            set => SetProperty(ref _isProcessing, value);
        }

        public string ErrorMessage
        {
            get => _errorMessage;
            private set => SetProperty(ref _errorMessage, value);
        }

        public int DeviceCode { get => _deviceCode; set => _deviceCode = value; }

        /// <summary>
        /// Fixed values: this device type reports no ribbon data.
        /// </summary>
        public bool IsRibbonValid => true;

        public string RibbonName => string.Empty;
        public int RibbonAmountInPercentages => 0;

        public IPrinterConnector Connector { get; private set; }

        public IDeviceDetails DeviceDetails { get; private set; }

        public IDeviceViewModel ProcessAddNew(IEnumerable<IDeviceViewModel> existingPrinters)
        {
            // Returns null when a view model for the same device is already listed, so the caller adds nothing.
            return existingPrinters.OfType<FalconDeviceViewModel>().Any(p => p.UniqId == UniqId) ? null : this;
        }
    }
}
