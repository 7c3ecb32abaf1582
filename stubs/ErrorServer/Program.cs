// Stand-in for the error-report server: listens on 127.0.0.1:<port> (first argument), takes the
// form that 021's ErrorProcessor posts (Basic credentials, form-encoded fields), checks the
// credential and prints each report's fields and appends them to error-reports.txt.
// With "-" in place of the credential it takes forms without one: so it also stands in for the
// bouncer (015 Bouncer) and the printer-report server (019/035 rejected-device reports).
// Usage: ErrorServer <port> [user password | -]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace ErrorServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1 || !int.TryParse(args[0], out var port))
            {
                Console.Error.WriteLine("Usage: ErrorServer <port> [user password | -]");
                return 1;
            }

            // The credential the client sends with every report (021 ErrorProcessor).
            var user = args.Length > 1 ? args[1] : "ErrorReport";
            var password = args.Length > 2 ? args[2] : "<error-server-password>";

            var anonymous = user == "-";
            using (var listener = new HttpListener { AuthenticationSchemes = anonymous ? AuthenticationSchemes.Anonymous : AuthenticationSchemes.Basic })
            {
                listener.Prefixes.Add($"http://127.0.0.1:{port}/");
                listener.Start();
                Console.WriteLine($"Error server stand-in on http://127.0.0.1:{port}/");

                while (true)
                {
                    var context = listener.GetContext();
                    Handle(context, anonymous ? null : user, password);
                }
            }
        }

        private static void Handle(HttpListenerContext context, string user, string password)
        {
            var response = context.Response;
            var identity = context.User?.Identity as HttpListenerBasicIdentity;
            if (user != null && (identity == null || identity.Name != user || identity.Password != password))
            {
                response.StatusCode = (int) HttpStatusCode.Unauthorized;
                response.AddHeader("WWW-Authenticate", "Basic realm=\"ErrorReport\"");
                response.Close();
                return;
            }

            if (context.Request.HttpMethod != "POST")
            {
                response.StatusCode = (int) HttpStatusCode.MethodNotAllowed;
                response.Close();
                return;
            }

            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }

            var report = new StringBuilder();
            report.AppendLine($"--- report {DateTime.Now:O} {context.Request.Url.AbsolutePath}");
            foreach (var field in ParseForm(body))
            {
                report.AppendLine($"{field.Key}: {field.Value}");
            }

            Console.Write(report);
            File.AppendAllText("error-reports.txt", report.ToString());

            response.StatusCode = (int) HttpStatusCode.OK;
            response.Close();
        }

        private static IEnumerable<KeyValuePair<string, string>> ParseForm(string body)
        {
            foreach (var pair in body.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var separator = pair.IndexOf('=');
                var name = separator < 0 ? pair : pair.Substring(0, separator);
                var value = separator < 0 ? string.Empty : pair.Substring(separator + 1);
                yield return new KeyValuePair<string, string>(WebUtility.UrlDecode(name), WebUtility.UrlDecode(value));
            }
        }
    }
}
