// Stand-in for the licence server: listens on 127.0.0.1:<port> (first argument) and answers the
// calls of 028's licence clients (LicenseHttpClientService, LicenseInfoService) with a refusal in
// the JSON form they read: {"Success":false,"ErrorMessage":...}. It issues no activation code,
// no licence holder and no licence of any kind.
//   POST /Api/License/Activate            (form: ralsalorId, serial, holder details)
//   POST /Api/License/ActivateForAccount  (form: ralsalorId, serial, reauthorize; bearer token)
//   GET  /Api/License/Holder?serial=  or  ?ralsalorId=&activationCode=
//   GET  /Api/License/ActivationCode?ralsalorId=
// Any other path gets 404.
// Usage: LicenseServer <port>
using System;
using System.IO;
using System.Net;
using System.Text;

namespace LicenseServer
{
    public static class Program
    {
        private const string Refusal = "{\"Success\":false,\"ErrorMessage\":\"The licence server stand-in refuses every request.\"}";

        public static int Main(string[] args)
        {
            if (args.Length < 1 || !int.TryParse(args[0], out var port))
            {
                Console.Error.WriteLine("Usage: LicenseServer <port>");
                return 1;
            }

            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add($"http://127.0.0.1:{port}/");
                listener.Start();
                Console.WriteLine($"Licence server stand-in on http://127.0.0.1:{port}/");

                while (true)
                {
                    Handle(listener.GetContext());
                }
            }
        }

        private static void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;

            // The request body is read and dropped: nothing in it changes the answer.
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                reader.ReadToEnd();
            }

            var route = request.HttpMethod + " " + request.Url.AbsolutePath;
            Console.WriteLine($"{DateTime.Now:O} {route}{request.Url.Query}: refused");

            switch (route)
            {
                case "POST /Api/License/Activate":
                case "POST /Api/License/ActivateForAccount":
                case "GET /Api/License/Holder":
                case "GET /Api/License/ActivationCode":
                    var body = Encoding.UTF8.GetBytes(Refusal);
                    response.StatusCode = (int) HttpStatusCode.OK;
                    response.ContentType = "application/json";
                    response.ContentLength64 = body.Length;
                    response.OutputStream.Write(body, 0, body.Length);
                    break;
                default:
                    response.StatusCode = (int) HttpStatusCode.NotFound;
                    break;
            }

            response.Close();
        }
    }
}
