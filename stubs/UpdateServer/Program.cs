// Stand-in for the update server at RemoteServerAddress: listens on 127.0.0.1:<port> and serves
// from a folder on this machine (default "updates"):
//   GET /{branch}                          the update manifest, {folder}/{branch}.manifest: one line
//                                          per installer, "version<TAB>download url<TAB>version
//                                          text<TAB>culture", as 038's UpdateChecker reads it
//                                          (lines starting with # are left out);
//   GET /{branch}/release_notes.html       {folder}/{branch}/release_notes.html;
//   GET /Home/PublicationUpdateDescription/?Identifier={branch}
//                                          the release notes too (038's server connection check).
// The program calls other servers at the same address (domain configuration and device authority,
// licence): each request it has no file for is passed on to the forward addresses in turn
// (e.g. SignInServer, LicenseServer) and the first answer other than 404 is returned.
// Usage: UpdateServer <port> [folder] [forward address ...]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace UpdateServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1 || !int.TryParse(args[0], out var port))
            {
                Console.Error.WriteLine("Usage: UpdateServer <port> [folder] [forward address ...]");
                return 1;
            }

            var folder = args.Length > 1 ? args[1] : "updates";
            var forwardAddresses = args.Skip(2).Select(address => address.TrimEnd('/')).ToList();

            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add($"http://127.0.0.1:{port}/");
                listener.Start();
                Console.WriteLine($"Update server stand-in on http://127.0.0.1:{port}/ serving {Path.GetFullPath(folder)}");

                while (true)
                {
                    var context = listener.GetContext();
                    try
                    {
                        Handle(context, folder, forwardAddresses);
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

        private static void Handle(HttpListenerContext context, string folder, IList<string> forwardAddresses)
        {
            var request = context.Request;
            Console.WriteLine($"{request.HttpMethod} {request.RawUrl}");

            var file = request.HttpMethod == "GET" ? FileFor(request, folder) : null;
            if (file != null && File.Exists(file))
            {
                var content = file.EndsWith(".manifest")
                    ? Encoding.UTF8.GetBytes(string.Concat(File.ReadAllLines(file).Where(line => !line.StartsWith("#")).Select(line => line + "\n")))
                    : File.ReadAllBytes(file);
                Write(context.Response, (int) HttpStatusCode.OK, file.EndsWith(".html") ? "text/html" : "text/plain", content);
                return;
            }

            Forward(context, forwardAddresses);
        }

        private static string FileFor(HttpListenerRequest request, string folder)
        {
            var path = request.Url.AbsolutePath.Trim('/');
            if (path.Equals("Home/PublicationUpdateDescription", StringComparison.OrdinalIgnoreCase))
            {
                var branch = request.QueryString["Identifier"];
                return string.IsNullOrEmpty(branch) ? null : Path.Combine(folder, branch, "release_notes.html");
            }

            var parts = path.Split('/');
            if (parts.Length == 1 && parts[0].Length > 0)
            {
                return Path.Combine(folder, parts[0] + ".manifest");
            }

            return parts.Length == 2 && parts[1] == "release_notes.html" ? Path.Combine(folder, parts[0], parts[1]) : null;
        }

        private static void Forward(HttpListenerContext context, IList<string> forwardAddresses)
        {
            var request = context.Request;
            byte[] body;
            using (var buffer = new MemoryStream())
            {
                request.InputStream.CopyTo(buffer);
                body = buffer.ToArray();
            }

            foreach (var address in forwardAddresses)
            {
                var forwarded = (HttpWebRequest) WebRequest.Create(address + request.RawUrl);
                forwarded.Method = request.HttpMethod;
                forwarded.ContentType = request.ContentType;
                forwarded.UserAgent = request.UserAgent;
                if (request.Headers["Authorization"] != null)
                {
                    forwarded.Headers["Authorization"] = request.Headers["Authorization"];
                }

                if (body.Length > 0)
                {
                    using (var stream = forwarded.GetRequestStream())
                    {
                        stream.Write(body, 0, body.Length);
                    }
                }

                HttpWebResponse response;
                try
                {
                    response = (HttpWebResponse) forwarded.GetResponse();
                }
                catch (WebException e) when (e.Response is HttpWebResponse errorResponse)
                {
                    response = errorResponse;
                }
                catch (WebException e)
                {
                    Console.Error.WriteLine($"{address}: {e.Message}");
                    continue;
                }

                using (response)
                using (var content = new MemoryStream())
                {
                    if (response.StatusCode == HttpStatusCode.NotFound)
                    {
                        continue;
                    }

                    response.GetResponseStream()?.CopyTo(content);
                    Write(context.Response, (int) response.StatusCode, response.ContentType, content.ToArray());
                    return;
                }
            }

            Write(context.Response, (int) HttpStatusCode.NotFound, "text/plain", Encoding.UTF8.GetBytes("Not found"));
        }

        private static void Write(HttpListenerResponse response, int statusCode, string contentType, byte[] body)
        {
            response.StatusCode = statusCode;
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }
    }
}
