using System;
using System.Globalization;
using Ralsalor.Core.Builders;
using Ralsalor.Core.Services;

namespace Ralsalor.ErrorReporter
{
    [CLSCompliant(false)]
    public class ErrorReportBuilder : IErrorReportBuilder
    {
        private readonly IMd5HashBuilder _hashBuilder;
        private readonly IRegistryReader _registryReader;
        private readonly IRalsalorVersionService _ralsalorVersionService;

        public ErrorReportBuilder(IMd5HashBuilder hashBuilder, IRegistryReader registryReader, IRalsalorVersionService ralsalorVersionService)
        {
            _hashBuilder = hashBuilder;
            _registryReader = registryReader;
            _ralsalorVersionService = ralsalorVersionService;
        }

        /// <summary>
        /// The id hashes the program version with the stack trace, so the same fault in the same
        /// version gets the same id. The domain or the exception may be null (see ErrorHandler).
        /// </summary>
        public ErrorReport BuildErrorReportFor(_AppDomain domain, Exception exception)
        {
            var report = new ErrorReport(
                CultureInfo.CurrentCulture.Name,
                CultureInfo.CurrentUICulture.Name,
                _registryReader.MachineGuid,
                exception?.Message,
                exception?.StackTrace,
                _hashBuilder.BuildFor(_ralsalorVersionService.Version + exception?.StackTrace),
                exception?.ToString());

            report.IncludeEnviromentData(
                domain?.BaseDirectory,
                Environment.OSVersion.ToString(),
                Environment.Is64BitOperatingSystem ? "64" : "32",
                Environment.Version.ToString(),
                Environment.CommandLine);

            return report;
        }
    }
}
