/*
 * A byte-level serial port contract: open and close, raw writes, discarding the input or output
 * buffer, read state such as BytesToRead and ReadTimeout, and a DataReceived event.
 */
using System;
using Ralsalor.Printing.EngravingDevices.Events;

namespace Ralsalor.Printing.EngravingDevices.Wrappers
{
    public interface ISerialPortWrapper : IDisposable
    {
        event EventHandler<DataReceivedEventArgs> DataReceived;


        void Open();


        void Close();


        void Write(byte[] buffer, int offset, int count);


        void DiscardInBuffer();


        void DiscardOutBuffer();


        bool IsOpen { get; }


        int BytesToRead { get;  }


        int ReadTimeout { get;  }


        string PortName { get; }
    }
}
