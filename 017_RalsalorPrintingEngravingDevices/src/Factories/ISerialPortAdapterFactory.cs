/*
 * Creates a serial port adapter for a given port name, returned behind the adapter interface.
 */
using Microsoft.Extensions.Logging;
using Ralsalor.Printing.EngravingDevices.Factories.Responses;
using Ralsalor.Printing.EngravingDevices.Wrappers;

namespace Ralsalor.Printing.EngravingDevices.Factories;
public interface ISerialPortAdapterFactory
{
    ISerialPortAdapter Create(string portName);
}
