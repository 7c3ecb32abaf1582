/*
 * Hooks error reporting into an application domain: Init checks the ReportErrors setting once and,
 * if it is set, subscribes a handler that passes the domain and the exception to the error
 * processor. Instance wires in the default processor and settings, and the constructor lets other
 * implementations be passed in.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Ralsalor.Core.Wrappers;

namespace Ralsalor.ErrorReporter
{
    [SuppressMessage("Design", "CA1062:Validar argumentos de métodos públicos", Justification = "<Pendente>")]
    [CLSCompliant(false)]
    public class ErrorHandler
    {
        private readonly IErrorProcessor _errorProcessor;
        private readonly IApplicationSettingsWrapper _applicationSettingsWrapper;

        public static ErrorHandler Instance()
        {
            return new ErrorHandler(ErrorProcessor.Instance(), ApplicationSettingsWrapper.Instance);
        }

        public ErrorHandler(IErrorProcessor errorProcessor, IApplicationSettingsWrapper applicationSettingsWrapper)
        {
            _errorProcessor = errorProcessor;
            _applicationSettingsWrapper = applicationSettingsWrapper;
        }

        public void Init(_AppDomain appDomain)
        {

            if (_applicationSettingsWrapper.ReportErrors)
            {
                // Sender and ExceptionObject are cast with as, so either one reaches Process as
                // null when it is not of the expected type; each call to Init adds another
                // handler.
                appDomain.UnhandledException += (_, e) => _errorProcessor.Process(_ as _AppDomain, e.ExceptionObject as Exception);
            }
        }
    }
}
