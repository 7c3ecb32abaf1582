// Stand-in for a Zebra thermal label printer reached over TCP on 127.0.0.1 (port chosen at start).
// It reads the ZPL stream command by command: ~HS answers the 82-byte host status (three lines:
// paper out, pause, formats in the receive buffer and buffer full in the first; head open, ribbon
// out and the labels left in the batch in the second), ~HI answers model, firmware, dots per mm
// and memory. A format ^XA ... ^XZ is kept as text; one with ^PQ prints that many labels, each
// holding its ^GF graphic fields decoded from ZPL ASCII hex with run-length counts (G..Y = 1..19,
// g..z = 20..400). The labels are printed over the following status questions,
// LabelsPerStatusPoll each; until then the printer reports them as left in the batch.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ZebraDevice
{
    public class StandInZebraPrinter : IDisposable
    {
        private const char Stx = '\u0002';
        private const string EtxNewLine = "\u0003\r\n";

        private readonly object _locker = new object();
        private readonly TcpListener _listener;
        private readonly StringBuilder _input = new StringBuilder();
        private readonly List<string> _formats = new List<string>();
        private readonly List<StandInLabel> _labels = new List<StandInLabel>();
        private readonly List<string> _errors = new List<string>();
        private StringBuilder _format;
        private StandInLabel _label;
        private int _fieldX;
        private int _fieldY;
        private int _labelsLeft;

        public StandInZebraPrinter(string model, string firmware, int dotsPerMillimeter)
        {
            Model = model;
            Firmware = firmware;
            DotsPerMillimeter = dotsPerMillimeter;
            LabelsPerStatusPoll = 1;
            _listener = new TcpListener(IPAddress.Loopback, 0);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public string Host => "127.0.0.1";

        public int Port { get; }

        public string Model { get; }

        public string Firmware { get; }

        public int DotsPerMillimeter { get; }

        public int LabelsPerStatusPoll { get; set; }

        public bool PaperOut { get; set; }

        public bool Paused { get; set; }

        public bool BufferFull { get; set; }

        public bool HeadOpen { get; set; }

        public bool RibbonOut { get; set; }

        public int StatusQueries { get; private set; }

        /// <summary>
        /// Every format received, from ^XA to ^XZ.
        /// </summary>
        public IList<string> Formats
        {
            get { lock (_locker) { return _formats.ToList(); } }
        }

        /// <summary>
        /// The labels printed so far, a label printed n times standing n times.
        /// </summary>
        public IList<StandInLabel> Labels
        {
            get { lock (_locker) { return _labels.Take(_labels.Count - _labelsLeft).ToList(); } }
        }

        /// <summary>
        /// Commands the printer could not take, e.g. a graphic field whose data does not match its
        /// byte count.
        /// </summary>
        public IList<string> Errors
        {
            get { lock (_locker) { return _errors.ToList(); } }
        }

        public void Dispose()
        {
            _listener.Stop();
        }

        private void Listen()
        {
            try
            {
                while (true)
                {
                    var client = _listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
                // Stopped.
            }
            catch (ObjectDisposedException)
            {
                // Stopped.
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                var stream = client.GetStream();
                var buffer = new byte[8192];
                try
                {
                    int read;
                    while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        var answer = Receive(Encoding.GetEncoding(28591).GetString(buffer, 0, read));
                        if (answer.Length > 0)
                        {
                            var bytes = Encoding.GetEncoding(28591).GetBytes(answer);
                            stream.Write(bytes, 0, bytes.Length);
                        }
                    }
                }
                catch (Exception exception) when (exception is System.IO.IOException || exception is ObjectDisposedException)
                {
                    // The host closed the connection.
                }
            }
        }

        /// <summary>
        /// Takes the next part of the stream and returns what the printer answers to it. A command
        /// is carried out once the next one has begun, or at once when it takes no parameters.
        /// </summary>
        private string Receive(string text)
        {
            lock (_locker)
            {
                _input.Append(text);
                var answer = new StringBuilder();
                var data = _input.ToString();
                var start = data.IndexOfAny(new[] { '^', '~' });
                if (start < 0)
                {
                    _input.Clear();
                    return string.Empty;
                }

                while (start >= 0 && start + 3 <= data.Length)
                {
                    var code = data.Substring(start, 3).ToUpperInvariant();
                    var next = data.IndexOfAny(new[] { '^', '~' }, start + 1);
                    var takesNoParameters = code == "~HS" || code == "~HI" || code == "^XA" || code == "^XZ";
                    if (next < 0 && !takesNoParameters)
                    {
                        break;
                    }

                    var end = takesNoParameters ? start + 3 : next;
                    Execute(code, data.Substring(start + 3, end - start - 3).Trim(), data.Substring(start, end - start), answer);
                    start = next < 0 ? -1 : next;
                    if (start < 0)
                    {
                        data = string.Empty;
                    }
                }

                _input.Clear();
                if (start >= 0)
                {
                    _input.Append(data.Substring(start));
                }

                return answer.ToString();
            }
        }

        private void Execute(string code, string parameters, string command, StringBuilder answer)
        {
            switch (code)
            {
                case "~HS":
                    answer.Append(HostStatus());
                    return;
                case "~HI":
                    answer.Append(string.Format(CultureInfo.InvariantCulture, "{0}{1},{2},{3},8192KB{4}", Stx, Model, Firmware, DotsPerMillimeter, EtxNewLine));
                    return;
                case "^XA":
                    _format = new StringBuilder();
                    _label = new StandInLabel();
                    break;
            }

            if (_format == null)
            {
                return;
            }

            _format.Append(command.TrimEnd('\r', '\n'));
            var values = parameters.Split(',');
            switch (code)
            {
                case "^PW":
                    _label.Width = int.Parse(values[0], CultureInfo.InvariantCulture);
                    break;
                case "^ML":
                    _label.Length = int.Parse(values[0], CultureInfo.InvariantCulture);
                    break;
                case "^MM":
                    _label.PrintMode = parameters;
                    break;
                case "^FO":
                    _fieldX = int.Parse(values[0], CultureInfo.InvariantCulture);
                    _fieldY = int.Parse(values[1], CultureInfo.InvariantCulture);
                    break;
                case "^GF":
                    AddGraphic(parameters);
                    break;
                case "^PQ":
                    _label.Quantity = int.Parse(values[0], CultureInfo.InvariantCulture);
                    break;
                case "^XZ":
                    _formats.Add(_format.ToString());
                    for (var i = 0; i < _label.Quantity; i++)
                    {
                        _labels.Add(_label);
                        _labelsLeft++;
                    }

                    _format = null;
                    break;
            }
        }

        /// <summary>
        /// ^GFA,b,c,d,data: b and c the bytes of the field, d the bytes of a row.
        /// </summary>
        private void AddGraphic(string parameters)
        {
            var values = parameters.Split(new[] { ',' }, 5);
            if (values.Length != 5 || values[0] != "A")
            {
                _errors.Add("^GF" + parameters);
                return;
            }

            var byteCount = int.Parse(values[2], CultureInfo.InvariantCulture);
            var bytesPerRow = int.Parse(values[3], CultureInfo.InvariantCulture);
            var digits = new StringBuilder();
            var count = 0;
            foreach (var character in values[4])
            {
                if (character >= 'G' && character <= 'Y')
                {
                    count += character - 'G' + 1;
                }
                else if (character >= 'g' && character <= 'z')
                {
                    count += (character - 'g' + 1) * 20;
                }
                else if (Uri.IsHexDigit(character))
                {
                    digits.Append(character, Math.Max(count, 1));
                    count = 0;
                }
                else
                {
                    _errors.Add("^GF" + parameters);
                    return;
                }
            }

            if (digits.Length != byteCount * 2 || bytesPerRow <= 0 || byteCount % bytesPerRow != 0)
            {
                _errors.Add("^GF" + parameters);
                return;
            }

            var bytes = Enumerable.Range(0, byteCount).Select(i => Convert.ToByte(digits.ToString(i * 2, 2), 16)).ToArray();
            _label.Graphics.Add(new StandInGraphic(_fieldX, _fieldY, bytesPerRow, bytes));
        }

        private string HostStatus()
        {
            StatusQueries++;
            var labelsLeft = _labelsLeft;
            _labelsLeft = Math.Max(0, _labelsLeft - LabelsPerStatusPoll);
            return string.Format(CultureInfo.InvariantCulture, "{0}030,{1},{2},0000,000,{3},0,0,000,0,0,0{4}{0}000,0,{5},{6},0,2,6,0,{7:00000000},1,000{4}{0}1234,0{4}",
                Stx, Flag(PaperOut), Flag(Paused), Flag(BufferFull), EtxNewLine, Flag(HeadOpen), Flag(RibbonOut), labelsLeft);
        }

        private static char Flag(bool value) => value ? '1' : '0';
    }

    public class StandInLabel
    {
        public int Width { get; set; }

        public int Length { get; set; }

        public string PrintMode { get; set; }

        public int Quantity { get; set; }

        public IList<StandInGraphic> Graphics { get; } = new List<StandInGraphic>();
    }

    /// <summary>
    /// A graphic field as the printer lays it out: rows of bytesPerRow bytes, a set bit a black dot.
    /// </summary>
    public class StandInGraphic
    {
        private readonly byte[] _bytes;

        public StandInGraphic(int x, int y, int bytesPerRow, byte[] bytes)
        {
            X = x;
            Y = y;
            BytesPerRow = bytesPerRow;
            _bytes = bytes;
        }

        public int X { get; }

        public int Y { get; }

        public int BytesPerRow { get; }

        public int Rows => _bytes.Length / BytesPerRow;

        public int BlackDots => _bytes.Sum(b => Enumerable.Range(0, 8).Count(bit => (b >> bit & 1) == 1));

        public bool IsBlack(int x, int y) => (_bytes[y * BytesPerRow + x / 8] >> (7 - x % 8) & 1) == 1;
    }
}
