// Stand-in for the sign-in / domain-configuration / device-authority servers: listens on
// 127.0.0.1:<port> (first argument) and answers
//   GET  /Api/GetDomainsConfiguration?countryName=  with a domain configuration whose addresses
//        all point at this machine: cloudApiUrl is the cloud server's address (second argument,
//        host:port as the client takes it, e.g. 127.0.0.1:8476 for CloudServer 8476 <folder> https),
//        the others this server (no OIDC sign-in is served: the client requires an HTTPS issuer);
//   POST /Api/DeviceAuthorization/Token (family, model, device_id, installation_id, nonce) with a
//        decision token that is ALWAYS "DENY", signed with a throwaway key made at start. The
//        client accepts only tokens signed with its embedded key, so it refuses this one as well.
// Usage: SignInServer <port> <cloud address>
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace SignInServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2 || !int.TryParse(args[0], out var port))
            {
                Console.Error.WriteLine("Usage: SignInServer <port> <cloud address>");
                return 1;
            }

            using (var signingKey = new RSACryptoServiceProvider(3072))
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add($"http://127.0.0.1:{port}/");
                listener.Start();
                Console.WriteLine($"Sign-in / device authority stand-in on http://127.0.0.1:{port}/");

                while (true)
                {
                    var context = listener.GetContext();
                    try
                    {
                        Handle(context, port, args[1], signingKey);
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

        private static void Handle(HttpListenerContext context, int port, string cloudAddress, RSA signingKey)
        {
            var request = context.Request;
            var path = request.Url.AbsolutePath.TrimEnd('/');
            Console.WriteLine($"{request.HttpMethod} {request.RawUrl}");

            if (request.HttpMethod == "GET" && path.Equals("/Api/GetDomainsConfiguration", StringComparison.OrdinalIgnoreCase))
            {
                var host = $"127.0.0.1:{port}";
                Write(context.Response, "application/json",
                    $"{{\"authorityUrl\":\"{host}\",\"appUrl\":\"{host}\",\"cloudApiUrl\":\"{cloudAddress}\",\"accountAppUrl\":\"{host}\",\"wwwUrl\":\"{host}\"}}");
                return;
            }

            if (request.HttpMethod == "POST" && path.Equals("/Api/DeviceAuthorization/Token", StringComparison.OrdinalIgnoreCase))
            {
                NameValueCollection form;
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    form = HttpUtility.ParseQueryString(reader.ReadToEnd());
                }

                Write(context.Response, "application/jwt", CreateDenyToken(form, signingKey));
                return;
            }

            context.Response.StatusCode = (int) HttpStatusCode.NotFound;
            context.Response.Close();
        }

        /// <summary>
        /// RS256 token with the claims the client checks, decision DENY, valid for five minutes.
        /// </summary>
        private static string CreateDenyToken(NameValueCollection form, RSA signingKey)
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            var header = "{\"alg\":\"RS256\",\"typ\":\"JWT\",\"kid\":\"sign-in-stand-in\"}";
            var payload = "{" +
                          "\"iss\":\"ralsalor-device-authorization\",\"aud\":\"ralsalor-windows-client\"," +
                          "\"decision\":\"DENY\"," +
                          $"\"family\":{Json(form["family"])},\"model\":{Json(form["model"])}," +
                          $"\"device_id\":{Json(form["device_id"])},\"installation_id\":{Json(form["installation_id"])}," +
                          $"\"nonce\":{Json(form["nonce"])},\"policy_version\":\"stand-in\",\"ver\":\"1\"," +
                          $"\"nbf\":{now},\"iat\":{now},\"exp\":{now + 300}" +
                          "}";
            var unsigned = Base64Url(Encoding.UTF8.GetBytes(header)) + "." + Base64Url(Encoding.UTF8.GetBytes(payload));
            var signature = signingKey.SignData(Encoding.ASCII.GetBytes(unsigned), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            return unsigned + "." + Base64Url(signature);
        }

        private static string Json(string value)
        {
            return HttpUtility.JavaScriptStringEncode(value ?? string.Empty, true);
        }

        private static string Base64Url(byte[] data)
        {
            return Convert.ToBase64String(data).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        private static void Write(HttpListenerResponse response, string contentType, string body)
        {
            var buffer = Encoding.UTF8.GetBytes(body);
            response.StatusCode = (int) HttpStatusCode.OK;
            response.ContentType = contentType;
            response.ContentLength64 = buffer.Length;
            response.OutputStream.Write(buffer, 0, buffer.Length);
            response.Close();
        }
    }
}
