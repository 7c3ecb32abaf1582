/*
 * Printer connector contract that is disposable and is given a device path and port through
 * SetConnectionData.
 */
using Ralsalor.Core.Printing;
using System;

namespace Ralsalor.Printing.MkSeriesDevices.Api
{
    public interface IMkPrinterConnector : IPrinterConnector, IDisposable
    {
        void SetConnectionData(string devicePath, int devicePort);
    }
}
