// Stand-in for the cloud server: listens on 127.0.0.1:<port> and keeps the cloud files, their
// versions, logs, shares and edit locks in a folder on this machine (CloudStore). It answers the
// requests of 007's CloudHttpClientService and CloudPingService (a {"content":..,"error":..}
// envelope) and of 027's CloudAccountInfoService (plain JSON):
//   GET    /Cloud/storage-size, /Cloud/files-list, /Cloud/company-users
//   GET    /Cloud/file?id=            safe download link and logs; the link is
//   GET    /Cloud/download?id=&key=   the stored GZip bytes, no token needed
//   POST   /Cloud/file                new file (multipart: formFile, fileName, compressedSize,
//                                     machineName, markingDocumentIds...)
//   PUT    /Cloud/file?id=            new version of the file (same multipart)
//   DELETE /Cloud/file?id=
//   GET    /Cloud/file-info?id=, /Cloud/file-access?id=
//   PUT    /Cloud/share (form fileId, userId, rights), DELETE /Cloud/share?fileId=&userId=
//   POST   /Cloud/lock (form fileId, versionId) takes the edit lock, PUT keeps it alive,
//   DELETE /Cloud/lock?id= releases it.
// The bearer token is accepted as given: the user is its "sub" claim when it is a JWT, else the
// token itself. The program calls the cloud over HTTPS; with "https" the listener takes an
// https prefix, which needs a certificate bound to the port (netsh http add sslcert ...).
// Usage: CloudServer <port> [folder] [https]
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace CloudServer
{
    public static class Program
    {
        private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver()
        };

        public static int Main(string[] args)
        {
            if (args.Length < 1 || !int.TryParse(args[0], out var port))
            {
                Console.Error.WriteLine("Usage: CloudServer <port> [folder] [https]");
                return 1;
            }

            var folder = args.Length > 1 ? args[1] : "cloud-data";
            var scheme = args.Length > 2 && args[2] == "https" ? "https" : "http";
            var store = new CloudStore(folder);

            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add($"{scheme}://127.0.0.1:{port}/");
                listener.Start();
                Console.WriteLine($"Cloud server stand-in on {scheme}://127.0.0.1:{port}/, files in {Path.GetFullPath(folder)}");

                while (true)
                {
                    var context = listener.GetContext();
                    try
                    {
                        Handle(context, store);
                    }
                    catch (Exception e)
                    {
                        Console.Error.WriteLine(e);
                        context.Response.StatusCode = (int) HttpStatusCode.InternalServerError;
                        context.Response.Close();
                    }
                }
            }
        }

        private static void Handle(HttpListenerContext context, CloudStore store)
        {
            var request = context.Request;
            var path = request.Url.AbsolutePath.TrimEnd('/');
            var query = request.QueryString;
            Console.WriteLine($"{request.HttpMethod} {request.RawUrl}");

            if (request.HttpMethod == "GET" && path == "/Cloud/download")
            {
                var bytes = store.Download(query["id"], query["key"]);
                if (bytes == null)
                {
                    Write(context.Response, HttpStatusCode.NotFound, "application/json", Encoding.UTF8.GetBytes("{}"));
                    return;
                }
                Write(context.Response, HttpStatusCode.OK, "application/octet-stream", bytes);
                return;
            }

            var user = GetUser(request);
            if (user == null)
            {
                Write(context.Response, HttpStatusCode.Unauthorized, "application/json", Encoding.UTF8.GetBytes("{}"));
                return;
            }
            store.AddUser(user);

            switch (request.HttpMethod + " " + path)
            {
                case "GET /Cloud/storage-size":
                    WriteJson(context.Response, HttpStatusCode.OK, store.GetStorageInfo(user.Id));
                    return;
                case "GET /Cloud/files-list":
                    WriteJson(context.Response, HttpStatusCode.OK, store.ListFiles(user.Id));
                    return;
                case "GET /Cloud/company-users":
                    WriteJson(context.Response, HttpStatusCode.OK, store.Users);
                    return;
                case "GET /Cloud/file":
                    var baseUrl = request.Url.GetLeftPart(UriPartial.Authority);
                    WriteReply(context.Response, store.OpenFile(user.Id, query["id"], baseUrl));
                    return;
                case "POST /Cloud/file":
                    WriteReply(context.Response, store.SaveFile(user.Id, null, ReadMultipart(request)));
                    return;
                case "PUT /Cloud/file":
                    WriteReply(context.Response, store.SaveFile(user.Id, query["id"], ReadMultipart(request)));
                    return;
                case "DELETE /Cloud/file":
                    WriteReply(context.Response, store.DeleteFile(user.Id, query["id"]));
                    return;
                case "GET /Cloud/file-info":
                    WriteReply(context.Response, store.GetFileInfo(user.Id, query["id"]));
                    return;
                case "GET /Cloud/file-access":
                    WriteReply(context.Response, store.GetFileAccess(user.Id, query["id"]));
                    return;
                case "PUT /Cloud/share":
                    var shareForm = ReadForm(request);
                    int.TryParse(shareForm["rights"], out var rights);
                    WriteReply(context.Response, store.Share(user.Id, shareForm["fileId"], shareForm["userId"], rights));
                    return;
                case "DELETE /Cloud/share":
                    WriteReply(context.Response, store.Unshare(user.Id, query["fileId"], query["userId"]));
                    return;
                case "POST /Cloud/lock":
                    var lockForm = ReadForm(request);
                    WriteReply(context.Response, store.CreateLock(user.Id, lockForm["fileId"], lockForm["versionId"]));
                    return;
                case "PUT /Cloud/lock":
                    WriteReply(context.Response, store.Ping(user.Id, ReadForm(request)["fileId"]));
                    return;
                case "DELETE /Cloud/lock":
                    WriteReply(context.Response, store.DeleteLock(user.Id, query["id"]));
                    return;
            }

            Write(context.Response, HttpStatusCode.NotFound, "application/json", Encoding.UTF8.GetBytes("{}"));
        }

        /// <summary>
        /// The user named by the bearer token: the "sub" claim of a JWT, otherwise the token itself.
        /// </summary>
        private static CloudUser GetUser(HttpListenerRequest request)
        {
            var header = request.Headers["Authorization"];
            if (header == null || !header.StartsWith("Bearer ", StringComparison.Ordinal) || header.Length == 7)
            {
                return null;
            }

            var token = header.Substring(7).Trim();
            var parts = token.Split('.');
            if (parts.Length == 3)
            {
                try
                {
                    var payload = parts[1].Replace('-', '+').Replace('_', '/');
                    payload = payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '=');
                    var claims = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(payload)));
                    var subject = (string) claims["sub"];
                    if (subject != null)
                    {
                        return new CloudUser { Id = subject, Email = (string) claims["email"] ?? string.Empty, FullName = (string) claims["name"] ?? subject };
                    }
                }
                catch (FormatException)
                {
                }
                catch (JsonException)
                {
                }
            }

            return new CloudUser { Id = token, Email = string.Empty, FullName = token };
        }

        private static NameValueCollection ReadForm(HttpListenerRequest request)
        {
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                return HttpUtility.ParseQueryString(reader.ReadToEnd());
            }
        }

        /// <summary>
        /// Splits a multipart/form-data body into its parts by field name (a name may repeat).
        /// </summary>
        private static Dictionary<string, List<byte[]>> ReadMultipart(HttpListenerRequest request)
        {
            var boundary = Regex.Match(request.ContentType ?? string.Empty, "boundary=\"?([^\";]+)\"?").Groups[1].Value;
            byte[] body;
            using (var memory = new MemoryStream())
            {
                memory.Write(new byte[] { 13, 10 }, 0, 2);
                request.InputStream.CopyTo(memory);
                body = memory.ToArray();
            }

            var fields = new Dictionary<string, List<byte[]>>();
            var delimiter = Encoding.ASCII.GetBytes("\r\n--" + boundary);
            var headerEnd = Encoding.ASCII.GetBytes("\r\n\r\n");
            var position = IndexOf(body, delimiter, 0);
            while (position >= 0)
            {
                var start = position + delimiter.Length;
                if (start + 1 >= body.Length || (body[start] == '-' && body[start + 1] == '-'))
                {
                    break;
                }
                var next = IndexOf(body, delimiter, start);
                var contentStart = IndexOf(body, headerEnd, start);
                if (next < 0 || contentStart < 0 || contentStart > next)
                {
                    break;
                }

                var headers = Encoding.UTF8.GetString(body, start, contentStart - start);
                var name = Regex.Match(headers, "(?<![\\w*])name=\"?([^\";\\r\\n]*)\"?").Groups[1].Value;
                contentStart += headerEnd.Length;
                var content = new byte[next - contentStart];
                Array.Copy(body, contentStart, content, 0, content.Length);
                if (!fields.TryGetValue(name, out var values))
                {
                    fields[name] = values = new List<byte[]>();
                }
                values.Add(content);
                position = next;
            }
            return fields;
        }

        private static int IndexOf(byte[] data, byte[] pattern, int start)
        {
            for (var i = start; i <= data.Length - pattern.Length; i++)
            {
                var j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j])
                {
                    j++;
                }
                if (j == pattern.Length)
                {
                    return i;
                }
            }
            return -1;
        }

        private static void WriteReply(HttpListenerResponse response, Reply reply)
        {
            WriteJson(response, reply.Status, new { content = reply.Content, error = reply.Error });
        }

        private static void WriteJson(HttpListenerResponse response, HttpStatusCode status, object value)
        {
            Write(response, status, "application/json", Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value, JsonSettings)));
        }

        private static void Write(HttpListenerResponse response, HttpStatusCode status, string contentType, byte[] body)
        {
            response.StatusCode = (int) status;
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }
    }
}
