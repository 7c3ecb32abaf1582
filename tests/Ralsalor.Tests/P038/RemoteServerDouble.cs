/*
 * Serves fixed text over HTTP on a loopback port and supplies application settings that point at
 * it. The constructor picks a free port, starts an HttpListener and hands requests to a background
 * thread that looks up each request's path and query. Dispose closes the listener, so the blocked
 * GetContext throws and that thread ends.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Ralsalor.Core.Wrappers;

namespace Ralsalor.Tests.P038
{
    /// <summary>
    /// The remote server on a loopback port: answers GET of the listed paths (and queries) with
    /// their text, anything else with 404, until disposed.
    /// </summary>
    internal sealed class RemoteServerDouble : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        /// <summary>
        /// Keys are compared with PathAndQuery exactly, so "/a?x=1" and "/a" are different entries.
        /// </summary>
        private readonly Dictionary<string, string> _content;

        public RemoteServerDouble(Dictionary<string, string> content)
        {
            _content = content;
            Address = "http://127.0.0.1:" + FreePort();
            _listener.Prefixes.Add(Address + "/");
            _listener.Start();
            // A background thread does not keep the test process alive if Dispose is never called.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string Address { get; }

        public static int FreePort()
        {
            // Port 0 lets the operating system choose a free loopback port; the probe is stopped
            // right away so the caller can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint) probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    // Blocks until a request arrives; after Dispose closes the listener this
                    // throws, and the thread returns.
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                if (_content.TryGetValue(context.Request.Url.PathAndQuery, out var text))
                {
                    var body = Encoding.UTF8.GetBytes(text);
                    // No status code is set here, so the response goes out with HttpListener's
                    // default 200.
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }

                // Closing sends the response, with or without a body, before the loop waits for
                // the next request.
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }

    /// <summary>
    /// The application settings with the remote server's address.
    /// </summary>
    internal sealed class RemoteServerSettings : IApplicationSettingsWrapper
    {
        public RemoteServerSettings(string remoteServerAddress)
        {
            RemoteServerAddress = remoteServerAddress;
        }

        /// <summary>
        /// Every setting other than the address is off or null.
        /// </summary>
        public bool AuthenticationSupported => false;
        public bool DeviceBackupSupported => false;
        public string BouncerServerUrl => null;
        public bool MarkingDocumentVersionControl => false;
        public bool ReportErrors => false;
        public string ErrorServerUrl => null;
        public string PrinterServerUrl => null;
        public string RemoteServerAddress { get; }
    }
}
