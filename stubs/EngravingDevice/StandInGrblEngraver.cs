// Stand-in for a Falcon laser engraver with GRBL firmware at the end of a serial port (the
// engraving devices' ISerialPortWrapper over System.IO.Ports.SerialPort). As GRBL does, it takes
// '?' as a real-time status query and '!' as a real-time feed hold (no reply), and answers every
// other line it receives with "ok"; "$I" first gets the build information lines. Status and build
// information are written in the forms FalconResponseParser documents: "<Idle|WPos:X,Y,Z|FS:F,S>"
// and its LF-terminated identity lines (VER, OPT, software versions, PROCESS SET-ID, PROCESSDETAILS).
// Replies are raised at once on the writing thread, so the engraver is always Idle.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Ralsalor.Printing.EngravingDevices.Events;
using Ralsalor.Printing.EngravingDevices.Wrappers;

namespace EngravingDevice
{
    public class StandInGrblEngraver : ISerialPortWrapper
    {
        private readonly object _locker = new object();
        private readonly StringBuilder _line = new StringBuilder();
        private readonly List<string> _lines = new List<string>();

        public StandInGrblEngraver(string portName, string deviceId)
        {
            PortName = portName;
            DeviceId = deviceId;
        }

        public event EventHandler<DataReceivedEventArgs> DataReceived;

        public string PortName { get; }

        /// <summary>
        /// The id the engraver reports in its build information.
        /// </summary>
        public string DeviceId { get; }

        public bool IsOpen { get; private set; }

        public int BytesToRead => 0;

        public int ReadTimeout => 1000;

        /// <summary>
        /// Every line received so far, without its line feed.
        /// </summary>
        public IList<string> Lines
        {
            get
            {
                lock (_locker)
                {
                    return _lines.ToArray();
                }
            }
        }

        public int StatusQueries { get; private set; }

        public void Open()
        {
            if (IsOpen)
            {
                throw new InvalidOperationException("The port is already open.");
            }

            IsOpen = true;
        }

        public void Close()
        {
            IsOpen = false;
        }

        public void Dispose()
        {
            IsOpen = false;
        }

        public void DiscardInBuffer()
        {
        }

        public void DiscardOutBuffer()
        {
            lock (_locker)
            {
                _line.Clear();
            }
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            if (!IsOpen)
            {
                throw new InvalidOperationException("The port is closed.");
            }

            var reply = new StringBuilder();
            lock (_locker)
            {
                for (var i = offset; i < offset + count; i++)
                {
                    var c = (char)buffer[i];
                    if (c == '?')
                    {
                        StatusQueries++;
                        reply.Append("<Idle|WPos:0.000,0.000,0.000|FS:0,0>\r\n");
                    }
                    else if (c == '!')
                    {
                    }
                    else if (c == '\n')
                    {
                        var line = _line.ToString().TrimEnd('\r');
                        _line.Clear();
                        _lines.Add(line);
                        reply.Append(Answer(line));
                    }
                    else
                    {
                        _line.Append(c);
                    }
                }
            }

            if (reply.Length > 0)
            {
                DataReceived?.Invoke(this, new DataReceivedEventArgs(reply.ToString()));
            }
        }

        private string Answer(string line)
        {
            if (line == "$I")
            {
                return string.Format(CultureInfo.InvariantCulture,
                    "\nVER:1.0 FAL08 20251201:\nOPT:V,15,128\nsoftware versions:\nVC 3.0\nGRBL 1.1f\n" +
                    "PROCESS   SET-ID: {0}\nPROCESSDETAILS hwID: {1}\nok\r\n", DeviceId, PortName);
            }

            return "ok\r\n";
        }
    }
}
