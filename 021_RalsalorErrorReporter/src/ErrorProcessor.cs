/*
 * Turns an exception into an error report, writes the report to the log and, unless told not to,
 * posts its fields as a form to the configured error server. Process gets the report from the
 * builder and serializes it for one log line. For the upload it creates a new WebClient through
 * the injected factory. Instance supplies the default builder, client factory and settings.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Reflection;
using log4net;
using Norbeza.Infrastructure.Serializers;
using Ralsalor.Core;
using Ralsalor.Core.Builders;
using Ralsalor.Core.Services;
using Ralsalor.Core.Wrappers;

namespace Ralsalor.ErrorReporter
{
    [SuppressMessage("Design", "CA1062:Validar argumentos de métodos públicos", Justification = "<Pendente>")]
    [CLSCompliant(false)]
    public class ErrorProcessor : IErrorProcessor
    {
        private readonly Func<WebClient> _createWebClient;
        private readonly IErrorReportBuilder _errorReportBuilder;
        private readonly IApplicationSettingsWrapper _applicationSettingsWrapper;

        public static ErrorProcessor Instance()
        {
            var errorReportBuilder = new ErrorReportBuilder(new Md5HashBuilder(), new RegistryReader(), new RalsalorVersionService());
            return new ErrorProcessor(() => new WebClient(), errorReportBuilder, ApplicationSettingsWrapper.Instance);
        }

        public ErrorProcessor(Func<WebClient> createWebClient, IErrorReportBuilder errorReportBuilder, IApplicationSettingsWrapper applicationSettingsWrapper)
        {
            _createWebClient = createWebClient;
            _errorReportBuilder = errorReportBuilder;
            _applicationSettingsWrapper = applicationSettingsWrapper;
        }

        public void Process(_AppDomain domain, Exception exception)
        {
            // The two-argument form always sends the report to the server.
            Process(domain, exception, true);
        }

        public void Process(_AppDomain domain, Exception exception, bool sendToServer)
        {
            var report = _errorReportBuilder.BuildErrorReportFor(domain, exception);

            var logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
            // The report is logged before the upload, so it is recorded even when the send is
            // skipped or fails.
            logger.Error(new Serializer(new SerializationMappings()).Serialize(report));

            if (!sendToServer)
            {
                return;
            }

            // A new client is created for each call and disposed after the upload; any exception
            // from UploadValues goes on to the caller.
            using (var webClient = _createWebClient())
            {
                webClient.Credentials = new NetworkCredential("ErrorReport", "<error-server-password>");

                // Each of the twelve form keys carries one report property, under the key name
                // exactly as written.
                var data = new NameValueCollection
                {
                    {"directorioCorrida", report.RunDirectory},
                    {"versionXP", report.OperatingSystemVersion},
                    {"bits", report.BitsNumber},
                    {"versionNET", report.NetVersion},
                    {"linhaComando", report.RunCommand},
                    {"culturaCorreta", report.Locale},
                    {"culturaInterface", report.UserInterfaceLocale},
                    {"machineID", report.MachineId},
                    {"mensagem", report.Message},
                    {"eIsf", report.StackTrace},
                    {"hash", report.Id},
                    {"exception", report.Exception},
                };

                // ErrorServerUrl is read at the moment of sending, not cached when the processor
                // is constructed.
                webClient.UploadValues(_applicationSettingsWrapper.ErrorServerUrl, "POST", data);
            }
        }
    }
}
