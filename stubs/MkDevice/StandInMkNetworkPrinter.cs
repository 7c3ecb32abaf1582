// Stand-in for an MK printer on the network: a TcpListener on 127.0.0.1 (a free port) that hands
// what each client writes to a StandInMkPrinter and sends back the printer's answers.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace MkDevice
{
    public sealed class StandInMkNetworkPrinter : IDisposable
    {
        private readonly TcpListener _listener;
        private readonly Thread _thread;

        public StandInMkNetworkPrinter(StandInMkPrinter printer)
        {
            Printer = printer;
            _listener = new TcpListener(IPAddress.Loopback, 0);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            _thread = new Thread(Serve) { IsBackground = true };
            _thread.Start();
        }

        public StandInMkPrinter Printer { get; }

        public string Host => IPAddress.Loopback.ToString();

        public int Port { get; }

        public void Dispose()
        {
            _listener.Stop();
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    var client = _listener.AcceptTcpClient();
                    new Thread(() => Talk(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
                // The listener was stopped.
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void Talk(TcpClient client)
        {
            using (client)
            {
                try
                {
                    var stream = client.GetStream();
                    var buffer = new byte[65536];
                    int read;
                    while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        var data = new byte[read];
                        Array.Copy(buffer, data, read);
                        Printer.Write(data);
                        byte[] answer;
                        while ((answer = Printer.TakeAnswer()) != null)
                        {
                            stream.Write(answer, 0, answer.Length);
                        }
                    }
                }
                catch (System.IO.IOException)
                {
                    // The client went away.
                }
            }
        }
    }
}
