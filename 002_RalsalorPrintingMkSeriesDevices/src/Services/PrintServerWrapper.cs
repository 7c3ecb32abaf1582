/*
 * Lists installed printer queues whose driver name contains one of the configured substrings,
 * mapping each queue's full name to its port name. Both local and connected queues on the local
 * print server are queried. Any failure while querying goes to the error processor together with
 * the app domain and yields an empty dictionary.
 */
namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Printing;
    using Ralsalor.ErrorReporter;
    
    [CLSCompliant(false)]
    public class PrintServerWrapper : IPrintServerWrapper
    {
        private readonly IErrorProcessor _errorProcessor;
        private readonly _AppDomain _appDomain;

        /// <summary>
        /// The driver filter matches substrings with string.Contains, which is ordinal and
        /// case-sensitive, so a lower-case driver name does not match.
        /// </summary>
        private readonly IList<string> _driverNameContains = new List<string> {"CAB", "THERMOMARK"};

        public PrintServerWrapper(IErrorProcessor errorProcessor, _AppDomain appDomain)
        {
            _errorProcessor = errorProcessor;
            _appDomain = appDomain;
        }

        public IDictionary<string, string> CreateCabPrintersList()
        {
            // ToDictionary runs outside the try block, so two queues with the same FullName throw
            // here instead of being reported and turned into an empty result.
            return CreateCabPrinterQueuesList()
                .ToDictionary(x => x.FullName, x => x.QueuePort.Name);
        }

        private IEnumerable<PrintQueue> CreateCabPrinterQueuesList()
        {          
            try
            {
                using(var localPrintServer = new PrintServer())
                {
                    // ToList enumerates the queues while the PrintServer is still open, so
                    // enumeration errors are caught below. Queues without a driver or driver name
                    // are skipped.
                    return localPrintServer.GetPrintQueues(new[] {EnumeratedPrintQueueTypes.Local, EnumeratedPrintQueueTypes.Connections})
                                           .Where(x => x.QueueDriver?.Name != null && _driverNameContains.Any(arg => x.QueueDriver.Name.Contains(arg)))
                                           .ToList();
                }
            }
            catch(Exception exception)
            {
                // The original exception is kept as the inner exception of the one passed to the
                // error processor.
                var exe = new Exception("System.Printing.PrintServer exception occured!", exception);
                _errorProcessor.Process(_appDomain, exe);

                return new List<PrintQueue>();
            }
        }
    }
}
