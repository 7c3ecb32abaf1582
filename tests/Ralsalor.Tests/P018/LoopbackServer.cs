/*
 * Finds a free port by binding a TcpListener to port 0, reading the port it was given and stopping
 * it, then starts an HttpListener on that port. A task that is not awaited serves the replies,
 * taking one request for each reply. It records the request's path and query and its Authorization
 * header under a lock before writing the reply. Dispose closes the listener.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Ralsalor.Tests.P018
{
    /// <summary>
    /// HTTP listener on 127.0.0.1 (free port) that answers the given replies in order, one per
    /// request, then stops; records each request's path and query and its Authorization header.
    /// </summary>
    internal sealed class LoopbackServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        public LoopbackServer(params (HttpStatusCode Status, string Body)[] replies)
        {
            // Port 0 asks the system for any free port; the probe is stopped at once so the
            // HttpListener can bind the same port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint) probe.LocalEndpoint).Port;
            probe.Stop();

            BaseUri = new Uri($"http://127.0.0.1:{port}/");
            _listener.Prefixes.Add(BaseUri.ToString());
            _listener.Start();
            // The task is not awaited, so the constructor returns while the loop waits in
            // GetContextAsync for the test's first request.
            Task.Run(() => ServeAsync(replies));
        }

        public Uri BaseUri { get; }
        public List<string> Requests { get; } = new List<string>();
        public List<string> Authorizations { get; } = new List<string>();

        private async Task ServeAsync((HttpStatusCode Status, string Body)[] replies)
        {
            foreach (var reply in replies)
            {
                var context = await _listener.GetContextAsync();
                // Both lists are appended together under one lock, so index i in each refers to
                // the same request.
                lock (Requests)
                {
                    Requests.Add(context.Request.Url.PathAndQuery);
                    // The entry is null when the request carried no Authorization header.
                    Authorizations.Add(context.Request.Headers["Authorization"]);
                }

                // A null body is sent as an empty one.
                var body = Encoding.UTF8.GetBytes(reply.Body ?? string.Empty);
                context.Response.StatusCode = (int) reply.Status;
                context.Response.ContentType = "application/json";
                // The length is set before writing, so the reply goes out with a fixed
                // Content-Length.
                context.Response.ContentLength64 = body.Length;
                await context.Response.OutputStream.WriteAsync(body, 0, body.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            // Closing the listener stops it accepting requests and releases the port for later
            // tests.
            _listener.Close();
        }
    }
}
