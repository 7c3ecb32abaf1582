/*
 * A serial link to the device that returns each reply as a typed ISerialResponse, waiting up to a
 * timeout for it. It also raises events for door state changes, alarms and error messages,
 * alongside open, close, write and cancel.
 */
using System;

using Ralsalor.Printing.EngravingDevices.Model.Responses;
using Ralsalor.Printing.EngravingDevices.Events;

namespace Ralsalor.Printing.EngravingDevices.Wrappers
{
    public interface ISerialPortAdapter : IDisposable
    {
        void Open();

        void Close();

        void Write(byte[] buffer, int offset, int count);

        ISerialResponse GetResponse(int timeout);

        bool IsOpen { get; }

        void Cancel();

        event EventHandler<DoorStateEventArgs> DoorStateChanged;

        event EventHandler<AlarmEventArgs> AlarmRaised;

        event EventHandler<ErrorMessageEventArgs> ErrorMessageRaised;
    }
}
