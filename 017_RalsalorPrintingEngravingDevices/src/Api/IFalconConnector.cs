/*
 * Extends the printer connector with disposal, a port-name setter, switches for automatic
 * reconnecting, and settable error flags with a message.
 */
using System;
using Ralsalor.Core.Printing;

namespace Ralsalor.Printing.EngravingDevices.Api;
public interface IFalconConnector: IPrinterConnector, IDisposable
{
    void SetConnectionData(string portName);

    void PreventAutomaticReconnect();
    void AllowAutomaticReconnect();

    bool IsError { get; set; }

    bool IsPersistantError { get; set; }

    string ErrorMessage { get; set; }
}
