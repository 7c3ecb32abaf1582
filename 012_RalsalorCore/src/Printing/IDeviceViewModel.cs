/*
 * View model of a printer that is refreshed from outside. One Update takes the device's details,
 * another takes its status, and UpdateImmediateError records an immediate error event. The status
 * values it exposes match those of IPrinterStatus, and callers can set IsProcessing and IsDefault.
 * ProcessAddNew receives the printers already known and returns a device view model for adding
 * among them.
 */
using Ralsalor.Core.Events;
using Ralsalor.Core.TemplateSelectors;
using System;
using System.Collections.Generic;

namespace Ralsalor.Core.Printing
{
    public interface IDeviceViewModel : IDataTemplateNameProvider
    {
        int DeviceId { get; }
        void Update(IDeviceDetails deviceDetails);
        void Update(IPrinterStatus printerStatus);
        void UpdateImmediateError(ImmediateDeviceErrorInformationEventArgs args);
        int UniqId { get; }
        bool IsOnline { get; }
        int DeviceCode { get; }
        string Name { get; }
        string ModelName { get; }
        bool IsPrinting { get; }
        bool IsError { get; }
        bool IsProcessing { get; set; }
        bool IsRibbonValid { get; }
        string RibbonName { get; }
        int RibbonAmountInPercentages { get; }
        string ErrorMessage { get; }
        IPrinterConnector Connector { get; }
        IDeviceDetails DeviceDetails { get; }
        DateTime LastResponsive { get; }
        bool IsDefault { get; set; }
        IDeviceViewModel ProcessAddNew(IEnumerable<IDeviceViewModel> existingPrinters);
    }
}
