/*
 * Tests how ErrorProcessor reports errors. In the first test it posts a url-encoded report form
 * with Basic credentials to the configured error server. An HttpListener on a free loopback port
 * receives the post and turns the credentials and form fields into one dictionary. The report is
 * built from a fixed machine GUID, an exception thrown and caught in Thrown, and details of the
 * current process. The second test checks that a report passed false as the third argument to
 * Process creates no WebClient.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Ralsalor.Core.Builders;
using Ralsalor.Core.Services;
using Ralsalor.Core.Wrappers;
using Ralsalor.ErrorReporter;
using Xunit;

namespace Ralsalor.Tests.P021
{
    public class ErrorProcessorTests
    {
        /// <summary>
        /// Returns a fixed machine GUID, and each lookup gives back its default or an empty
        /// dictionary.
        /// </summary>
        private sealed class Registry : IRegistryReader
        {
            public string MachineGuid => "machine-guid-1";
            public string GetRegistryValue(string location, string name, string defaultValue) => defaultValue;
            public Dictionary<string, string> GetRegistryDeviceContainers() => new Dictionary<string, string>();
            public Dictionary<string, string> GetRegistryDeviceClasses() => new Dictionary<string, string>();
            public Dictionary<string, string> GetRegistryDeviceSerialPort() => new Dictionary<string, string>();
        }

        /// <summary>
        /// ReportErrors is on, and ErrorServerUrl is settable so each test points it at its own
        /// address.
        /// </summary>
        private sealed class Settings : IApplicationSettingsWrapper
        {
            public bool AuthenticationSupported => false;
            public bool DeviceBackupSupported => false;
            public string BouncerServerUrl => null;
            public bool MarkingDocumentVersionControl => false;
            public bool ReportErrors => true;
            public string ErrorServerUrl { get; set; }
            public string PrinterServerUrl => null;
            public string RemoteServerAddress => null;
        }

        /// <summary>
        /// Throwing and catching gives the exception a stack trace that names Thrown, which the
        /// eIsf field is checked against.
        /// </summary>
        private static Exception Thrown()
        {
            try
            {
                throw new InvalidOperationException("disk full");
            }
            catch (Exception e)
            {
                return e;
            }
        }

        /// <summary>
        /// Taking a WebClient factory lets one test supply real clients and the other count how
        /// many are created.
        /// </summary>
        private static ErrorProcessor Create(Func<WebClient> createWebClient, string serverUrl) =>
            new ErrorProcessor(createWebClient,
                new ErrorReportBuilder(new Md5HashBuilder(), new Registry(), new RalsalorVersionService()),
                new Settings { ErrorServerUrl = serverUrl });

        [Fact]
        public async Task SendsTheReportFormWithTheCredentialToTheErrorServer()
        {
            // A free port is found the same way LoopbackServer finds one, by binding a probe to
            // port 0.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint) probe.LocalEndpoint).Port;
            probe.Stop();

            // Basic authentication makes the listener expose the sent user name and password
            // through HttpListenerBasicIdentity.
            using (var listener = new HttpListener { AuthenticationSchemes = AuthenticationSchemes.Basic })
            {
                listener.Prefixes.Add($"http://127.0.0.1:{port}/report/");
                listener.Start();
                // The listener waits on a worker task, so Process can run on the test thread in
                // the meantime.
                var received = Task.Run(() =>
                {
                    var context = listener.GetContext();
                    var identity = (HttpListenerBasicIdentity) context.User.Identity;
                    string body;
                    using (var reader = new StreamReader(context.Request.InputStream))
                    {
                        body = reader.ReadToEnd();
                    }

                    context.Response.Close();
                    // The credentials share the dictionary with the form fields, under the keys
                    // user and password.
                    var fields = new Dictionary<string, string> { { "user", identity.Name }, { "password", identity.Password } };
                    // The body is url-encoded form data, so it splits into pairs at '&', and each
                    // pair splits at '=' with both halves decoded.
                    foreach (var pair in body.Split('&'))
                    {
                        var parts = pair.Split('=');
                        fields[WebUtility.UrlDecode(parts[0])] = WebUtility.UrlDecode(parts[1]);
                    }

                    return fields;
                });

                // Process is called without awaiting; the test then waits on the listener task for
                // the posted form.
                Create(() => new WebClient(), $"http://127.0.0.1:{port}/report/").Process(AppDomain.CurrentDomain, Thrown());

                var form = await received;
                Assert.Equal("ErrorReport", form["user"]);
                Assert.Equal("<error-server-password>", form["password"]);
                Assert.Equal("machine-guid-1", form["machineID"]);
                Assert.Equal("disk full", form["mensagem"]);
                Assert.Contains("InvalidOperationException", form["exception"]);
                Assert.Contains(nameof(Thrown), form["eIsf"]);
                // 32 upper-case hex digits is the length of a 128-bit MD5 digest.
                Assert.Matches("^[0-9A-F]{32}$", form["hash"]);
                Assert.Equal(AppDomain.CurrentDomain.BaseDirectory, form["directorioCorrida"]);
                Assert.Equal(Environment.CommandLine, form["linhaComando"]);
            }
        }

        [Fact]
        public void AReportNotForTheServerIsOnlyLogged()
        {
            var clientsCreated = 0;

            // Port 1 is never contacted: with false as the third argument, Process never calls the
            // factory, as the count of zero shows.
            Create(() => { clientsCreated++; return new WebClient(); }, "http://127.0.0.1:1/report/")
                .Process(AppDomain.CurrentDomain, Thrown(), false);

            Assert.Equal(0, clientsCreated);
        }
    }
}
