/*
 * A loopback HTTP server that plays the cloud's endpoints for the cloud tests. The constructor
 * picks a free port, starts the listener and launches ServeAsync in the background. ServeAsync
 * reads each request, logs it as "METHOD path" and passes it to Handle, whose reply becomes the
 * response. Handle updates Stored, Versions, Lock and Shares, which tests read directly. Tests set
 * LockedByOther, Refuse and SlowPing to shape later replies.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Ralsalor.Tests.P007
{
    /// <summary>
    /// HTTP listener on 127.0.0.1 (free port) standing in for the cloud: keeps one file (the
    /// uploaded project JSON, served GZip-compressed through a download link), its version count,
    /// one edit lock and the shares, and answers in the CloudResponse envelope. Its only log says
    /// user u1 ("Ann") saved document 1.
    /// </summary>
    internal sealed class CloudServerDouble : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        public CloudServerDouble()
        {
            // Port 0 lets the OS choose a free port. The probe is stopped at once, and the number
            // is reused for the HttpListener prefix.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Address = $"127.0.0.1:{((IPEndPoint) probe.LocalEndpoint).Port}";
            probe.Stop();
            _listener.Prefixes.Add($"http://{Address}/");
            _listener.Start();
            // Not awaited: the loop runs until Dispose closes the listener.
            Task.Run(ServeAsync);
        }

        /// <summary>Host and port without a scheme, as the domain configuration gives the cloud address.</summary>
        public string Address { get; }
        /// <summary>
        /// A random id per instance, returned for every upload, so a test's saves all target one
        /// file.
        /// </summary>
        public string FileId { get; } = Guid.NewGuid().ToString("N");
        public string Stored { get; private set; }
        /// <summary>
        /// Incremented on each upload. The version id sent back is "v" plus this count.
        /// </summary>
        public int Versions { get; private set; }
        public string Lock { get; private set; }
        public bool LockedByOther { get; set; }
        /// <summary>Lock pings and shares are refused as the server refuses: no content, an error.</summary>
        public bool Refuse { get; set; }
        /// <summary>Lock pings are answered a second late, as over a slow connection.</summary>
        public bool SlowPing { get; set; }
        public const string Refusal = "The file is not locked by this user.";
        public Dictionary<string, string> Shares { get; } = new Dictionary<string, string>();
        /// <summary>
        /// Guarded by a lock when written, because ServeAsync runs off the test thread.
        /// </summary>
        public List<string> Requests { get; } = new List<string>();

        private async Task ServeAsync()
        {
            // Serves one request at a time: the next context is awaited only after the reply is
            // sent. A slow ping therefore also holds back every request behind it.
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    // GetContextAsync throws once the listener is closed, which ends the loop.
                    return;
                }

                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                // The query string is left out of the key. Handlers that need it, such as DELETE
                // /Cloud/lock, get it separately.
                var request = context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath;
                lock (Requests)
                {
                    Requests.Add(request);
                }

                var reply = Handle(request, body, context.Request.QueryString);
                // The delay comes after Handle, so the state change is already made and only the
                // reply is late.
                if (SlowPing && request == "PUT /Cloud/lock")
                {
                    await Task.Delay(1000);
                }
                // Bytes, like the GZip download, are sent as they are. Any other reply is sent as
                // JSON, and a null reply is sent as "null" with a 404.
                var bytes = reply as byte[] ?? Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply));
                context.Response.StatusCode = reply == null ? 404 : 200;
                context.Response.ContentLength64 = bytes.Length;
                await context.Response.OutputStream.WriteAsync(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private object Handle(string request, string body, NameValueCollection query)
        {
            switch (request)
            {
                case "POST /Cloud/file":
                case "PUT /Cloud/file":
                    // Takes the multipart part named formFile. Its body starts after the first
                    // blank line (+4 skips the CRLF CRLF) and ends before the next "\r\n--"
                    // boundary.
                    var start = body.IndexOf("\r\n\r\n", body.IndexOf("name=formFile", StringComparison.Ordinal), StringComparison.Ordinal) + 4;
                    Stored = body.Substring(start, body.IndexOf("\r\n--", start, StringComparison.Ordinal) - start);
                    // Pre-increment, so the first upload answers v1 and the second v2.
                    return Envelope(new { fileId = FileId, versionId = "v" + ++Versions });
                case "POST /Cloud/lock":
                    // The lock id is "lock-" plus the posted versionId, e.g. "lock-v1".
                    // LockedByOther clears the lock and answers null content.
                    Lock = LockedByOther ? null : "lock-" + Form(body, "versionId");
                    return Envelope(Lock == null ? null : new { id = Lock, fileId = Form(body, "fileId") });
                case "PUT /Cloud/lock":
                    // The ping doesn't check which lock it names. Only Refuse changes the answer.
                    return Refuse ? Refused() : Envelope(true);
                case "DELETE /Cloud/lock":
                    // Clears the lock only when the query id matches it, yet still answers true
                    // when it doesn't.
                    Lock = query["id"] == Lock ? null : Lock;
                    return Envelope(true);
                case "GET /Cloud/file":
                    // A fixed log: user u1 on machine PC-1, document 1, action 1, with the
                    // creation time sent as ticks.
                    var log = new { userId = "u1", machineName = "PC-1", markingDocumentId = 1, creationDate = new DateTime(2024, 5, 1, 0, 0, 0, DateTimeKind.Utc).Ticks, action = 1 };
                    // The download link points back at this double, so the client's next request
                    // lands in the GET /download case.
                    return Envelope(new { safeUrl = $"http://{Address}/download", logs = new[] { log } });
                case "GET /download":
                    using (var output = new MemoryStream())
                    {
                        // The GZip stream is disposed before ToArray, so its final block is
                        // written into the memory stream first.
                        using (var gzip = new GZipStream(output, CompressionMode.Compress))
                        {
                            var raw = Encoding.UTF8.GetBytes(Stored);
                            gzip.Write(raw, 0, raw.Length);
                        }
                        return output.ToArray();
                    }
                case "GET /Cloud/company-users":
                    // Returned bare, without the content and error envelope that the other
                    // endpoints use.
                    return new[] { new { id = "u1", email = "ann@example.com", fullName = "Ann" } };
                // This guarded case has to come before the plain share case, or refusals would
                // never be reached.
                case "PUT /Cloud/share" when Refuse:
                    return Refused();
                case "PUT /Cloud/share":
                    // Keyed by user, so sharing with the same user again overwrites the earlier
                    // rights.
                    Shares[Form(body, "userId")] = Form(body, "rights");
                    return Envelope(true);
                case "GET /Cloud/file-access":
                    // Rights arrive as a form string and are parsed to int, so they serialize as a
                    // number.
                    return Envelope(Shares.Select(share => new { userName = share.Key, rights = int.Parse(share.Value) }));
            }
            return null;
        }

        private static object Envelope(object content) => new { content, error = (string) null };

        private static object Refused() => new { content = (object) null, error = Refusal };

        /// <summary>
        /// Splits a URL-encoded form body and unescapes the value. Single throws if the field is
        /// missing or sent twice.
        /// </summary>
        private static string Form(string body, string name) =>
            body.Split('&').Select(pair => pair.Split('=')).Where(pair => pair[0] == name).Select(pair => Uri.UnescapeDataString(pair[1])).Single();

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
