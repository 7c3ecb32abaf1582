/*
 * Holds the twelve text fields of one error report as plain mutable properties. The constructor
 * fills the seven that describe the failure and the machine. IncludeEnviromentData fills the five
 * that describe the run, and those stay null until it is called. ErrorProcessor serializes the
 * report and posts all twelve values.
 */
using System.Diagnostics.CodeAnalysis;

namespace Ralsalor.ErrorReporter
{
    [SuppressMessage("Design", "CA1062:Validar argumentos de métodos públicos", Justification = "<Pendente>")]
    public class ErrorReport
    {
        /// <summary>
        /// Backing fields for the properties below; none has an initializer, so any field not
        /// assigned stays null.
        /// </summary>
        private string _runDirectory;
        private string _operatingSystemVersion;
        private string _bitsNumber;
        private string _netVersion;
        private string _runCommand;
        private string _locale;
        private string _userInterfaceLocale;
        private string _machineId;
        private string _message;
        private string _stackTrace;
        private string _id;
        private string _exception;

        /// <summary>
        /// Assigns through the setters with no validation, so null or empty arguments are stored as
        /// given.
        /// </summary>
        public ErrorReport(string locale, string userInterfaceLocale, string machineId, string message, string stackTrace, string id, string exception)
        {
            Locale = locale;
            UserInterfaceLocale = userInterfaceLocale;
            MachineId = machineId;
            Message = message;
            StackTrace = stackTrace;
            Id = id;
            Exception = exception;
        }

        /// <summary>
        /// Kept apart from the constructor so environment data can be added after the report
        /// exists; calling it again overwrites all five values.
        /// </summary>
        public void IncludeEnviromentData(string runDirectory, string operatingSystemVersion, string bitsNumber, string netVersion, string runCommand)
        {
            RunDirectory = runDirectory;
            OperatingSystemVersion = operatingSystemVersion;
            BitsNumber = bitsNumber;
            NetVersion = netVersion;
            RunCommand = runCommand;
        }

        /// <summary>
        /// Each property is a plain get/set over its field with no checks, so any caller can change
        /// a report after it is built.
        /// </summary>
        public string RunDirectory
        {
            get => _runDirectory;
            set => _runDirectory = value;
        }

        public string OperatingSystemVersion
        {
            get => _operatingSystemVersion;
            set => _operatingSystemVersion = value;
        }

        public string BitsNumber
        {
            get => _bitsNumber;
            set => _bitsNumber = value;
        }

        public string NetVersion
        {
            get => _netVersion;
            set => _netVersion = value;
        }

        public string RunCommand
        {
            get => _runCommand;
            set => _runCommand = value;
        }

        public string Locale
        {
            get => _locale;
            set => _locale = value;
        }

        public string UserInterfaceLocale
        {
            get => _userInterfaceLocale;
            set => _userInterfaceLocale = value;
        }

        public string MachineId
        {
            get => _machineId;
            set => _machineId = value;
        }

        public string Message
        {
            get => _message;
            set => _message = value;
        }

        public string StackTrace
        {
            get => _stackTrace;
            set => _stackTrace = value;
        }

        public string Id
        {
            get => _id;
            set => _id = value;
        }

        public string Exception
        {
            get => _exception;
            set => _exception = value;
        }
    }
}
