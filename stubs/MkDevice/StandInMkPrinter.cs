// Stand-in for an MK10 / MK10 DH marker printer. It takes the command stream the MK native command
// service builds and answers the queries in the formats its parsers read: ESC s (status, 9 bytes:
// ready Y/N, error code, six digits of printed labels, error flag Y/N), ESC z (extended status, 2
// bytes: ready, print head open) and v (firmware text). Image downloads ("S INPUT<name>" CR, ESC
// '.', the image with ESC doubled, ESC ESC '!' CR LF) are stored by name; J starts a new job, IMAGE
// places a stored image in a field of the job's template, "A n" prints n labels with the images of
// the fields, "0 PNG_IMAGE" clears the stored images. Every other command is only recorded. After a
// print it reports busy for BusyPollsAfterPrint status queries. Commands may arrive split across
// writes; an incomplete one waits for the rest.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace MkDevice
{
    public class StandInMkPrinter : TSeriesDevice.IStandInUsbPrinter
    {
        public const byte NoError = 45;
        private const byte Esc = 0x1B;

        private readonly object _locker = new object();
        private readonly List<byte> _pending = new List<byte>();
        private readonly Queue<byte[]> _answers = new Queue<byte[]>();
        private readonly Dictionary<string, Tuple<string, string, string>> _fields = new Dictionary<string, Tuple<string, string, string>>();
        private int _labelsPrinted;
        private int _busyPolls;

        public StandInMkPrinter(string serial)
        {
            VendorId = "0b49";
            ProductId = "064f";
            Serial = serial;
            DevicePath = string.Format(CultureInfo.InvariantCulture, @"\\?\usb#vid_{0}&pid_{1}#{2}#{{28d78fad-5a12-11d1-ae5b-0000f803a8c2}}", VendorId, ProductId, serial);
            FirmwareText = "MK10 ERASER v2.4.1, PATCH 3";
            Error = NoError;
            BusyPollsAfterPrint = 1;
        }

        public string VendorId { get; }

        public string ProductId { get; }

        public string Serial { get; }

        public string DevicePath { get; }

        public string PrintQueueName { get; set; }

        /// <summary>
        /// What the firmware query answers, framed as "CR LF FW " + text + ".CR LF".
        /// </summary>
        public string FirmwareText { get; set; }

        /// <summary>
        /// The error code the printer reports (45, '-', is none).
        /// </summary>
        public byte Error { get; set; }

        public bool IsPrintHeadOpen { get; set; }

        public int BusyPollsAfterPrint { get; set; }

        /// <summary>
        /// Every byte written to the printer, in order.
        /// </summary>
        public List<byte> Received { get; } = new List<byte>();

        /// <summary>
        /// Each command as text ("S INPUT" and the name for an image download).
        /// </summary>
        public IList<string> Commands { get; } = new List<string>();

        public IDictionary<string, byte[]> Images { get; } = new Dictionary<string, byte[]>();

        public IList<PrintedLabel> Printed { get; } = new List<PrintedLabel>();

        public void Write(byte[] data)
        {
            lock (_locker)
            {
                Received.AddRange(data);
                _pending.AddRange(data);
                while (_pending.Count > 0 && TakeCommand())
                {
                }
            }
        }

        /// <summary>
        /// The next answer, or null when there is none.
        /// </summary>
        public byte[] TakeAnswer()
        {
            lock (_locker)
            {
                return _answers.Count > 0 ? _answers.Dequeue() : null;
            }
        }

        /// <summary>
        /// Copies the next answer into buffer; 0 when there is none.
        /// </summary>
        public int Read(byte[] buffer, int count)
        {
            var answer = TakeAnswer();
            if (answer == null)
            {
                return 0;
            }

            var amount = Math.Min(count, answer.Length);
            Array.Copy(answer, buffer, amount);
            return amount;
        }

        /// <summary>
        /// Handles the command at the start of the pending bytes; false when it is not complete yet.
        /// </summary>
        private bool TakeCommand()
        {
            if (_pending[0] == Esc)
            {
                if (_pending.Count < 4)
                {
                    return false;
                }

                var code = (char)_pending[1];
                _pending.RemoveRange(0, 4);
                Commands.Add("ESC " + code);
                Answer(code);
                return true;
            }

            if (StartsWith("S INPUT"))
            {
                return TakeImage();
            }

            var end = _pending.IndexOf((byte)'\n');
            if (end < 0)
            {
                return false;
            }

            var line = Encoding.ASCII.GetString(_pending.Take(end).ToArray()).TrimEnd('\r');
            _pending.RemoveRange(0, end + 1);
            Commands.Add(line);
            Execute(line);
            return true;
        }

        private void Answer(char code)
        {
            switch (code)
            {
                case 's':
                    var ready = _busyPolls == 0;
                    if (!ready)
                    {
                        _busyPolls--;
                    }

                    var answer = new List<byte> { (byte)(ready ? 'Y' : 'N'), Error };
                    answer.AddRange(Encoding.ASCII.GetBytes((_labelsPrinted % 1000000).ToString("D6", CultureInfo.InvariantCulture)));
                    answer.Add((byte)(Error != NoError ? 'Y' : 'N'));
                    _answers.Enqueue(answer.ToArray());
                    break;
                case 'z':
                    _answers.Enqueue(new[] { (byte)(_busyPolls == 0 ? 'Y' : 'N'), (byte)(IsPrintHeadOpen ? 'Y' : 'N') });
                    break;
            }
        }

        private void Execute(string line)
        {
            var parts = line.Split(' ');
            if (line == "v")
            {
                _answers.Enqueue(Encoding.ASCII.GetBytes("\r\nFW " + FirmwareText + ".\r\n"));
            }
            else if (line == "J")
            {
                _fields.Clear();
            }
            else if (parts[0] == "IMAGE" && parts.Length >= 5)
            {
                _fields[parts[1]] = Tuple.Create(parts[2], parts[3], parts[4]);
            }
            else if (parts[0] == "A" && parts.Length == 2)
            {
                var copies = int.Parse(parts[1], CultureInfo.InvariantCulture);
                Printed.Add(new PrintedLabel(copies, _fields.Select(x => new PrintedField(x.Key, x.Value.Item1, x.Value.Item2, x.Value.Item3,
                    Images.TryGetValue(x.Key, out var image) ? image : null)).ToList(), new Dictionary<string, byte[]>(Images)));
                _labelsPrinted += copies;
                _busyPolls = BusyPollsAfterPrint;
            }
            else if (line.StartsWith("0 PNG_IMAGE", StringComparison.Ordinal))
            {
                Images.Clear();
            }
        }

        /// <summary>
        /// "S INPUT" name CR, ESC '.', the image with every ESC doubled, then ESC ESC '!' CR LF.
        /// </summary>
        private bool TakeImage()
        {
            var nameEnd = _pending.IndexOf((byte)'\r');
            if (nameEnd < 0 || _pending.Count < nameEnd + 3)
            {
                return false;
            }

            var name = Encoding.ASCII.GetString(_pending.Skip(7).Take(nameEnd - 7).ToArray());
            var image = new List<byte>();
            for (var i = nameEnd + 3; i + 1 < _pending.Count; i++)
            {
                if (_pending[i] != Esc)
                {
                    image.Add(_pending[i]);
                    continue;
                }

                if (_pending[i + 1] != Esc)
                {
                    image.Add(Esc);
                    continue;
                }

                if (i + 4 < _pending.Count && _pending[i + 2] == '!' && _pending[i + 3] == '\r' && _pending[i + 4] == '\n')
                {
                    Images[name] = image.ToArray();
                    Commands.Add("S INPUT" + name);
                    _pending.RemoveRange(0, i + 5);
                    return true;
                }

                if (i + 4 >= _pending.Count)
                {
                    return false;
                }

                image.Add(Esc);
                i++;
            }

            return false;
        }

        private bool StartsWith(string text)
        {
            return _pending.Count >= text.Length && Encoding.ASCII.GetString(_pending.Take(text.Length).ToArray()) == text;
        }
    }

    /// <summary>
    /// One "A n": the label printed n times with the images in its fields, and the images stored at
    /// that moment.
    /// </summary>
    public class PrintedLabel
    {
        public PrintedLabel(int copies, IList<PrintedField> fields, IDictionary<string, byte[]> images)
        {
            Copies = copies;
            Fields = fields;
            Images = images;
        }

        public int Copies { get; }

        public IList<PrintedField> Fields { get; }

        public IDictionary<string, byte[]> Images { get; }
    }

    /// <summary>
    /// An image field of the template (position in millimetres as sent, rotation) and the image it
    /// showed; null when nothing was stored under its name.
    /// </summary>
    public class PrintedField
    {
        public PrintedField(string name, string x, string y, string rotation, byte[] image)
        {
            Name = name;
            X = x;
            Y = y;
            Rotation = rotation;
            Image = image;
        }

        public string Name { get; }

        public string X { get; }

        public string Y { get; }

        public string Rotation { get; }

        public byte[] Image { get; }
    }
}
