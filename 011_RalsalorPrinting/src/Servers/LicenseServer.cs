using System;
using System.Threading;
using Prism.Events;
using Ralsalor.Core.Events;
using Ralsalor.Core.Wrappers;
using Ralsalor.Printing.License;

namespace Ralsalor.Printing.Servers
{
    /// <summary>
    /// Checks in the background that a licence that was in force when the program started is
    /// still in force. Once it lapses, the print and status servers stop and the licence
    /// information is opened. A program started without a licence never started those servers,
    /// so there is nothing to watch.
    /// </summary>
    public class LicenseServer : ILicenseServer
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly ITaskFactoryWrapper _taskFactoryWrapper;
        private readonly IRelevancyValidator _relevancyValidator;
        private readonly Func<IPrintServer> _printServer;
        private readonly Func<IPrinterStatusMonitorServer> _printerStatusMonitorServer;
        private int _interval;

        public LicenseServer(IEventAggregator eventAggregator,
            ITaskFactoryWrapper taskFactoryWrapper,
            IRelevancyValidator relevancyValidator,
            Func<IPrintServer> printServer,
            Func<IPrinterStatusMonitorServer> printerStatusMonitorServer)
        {
            _eventAggregator = eventAggregator;
            _taskFactoryWrapper = taskFactoryWrapper;
            _relevancyValidator = relevancyValidator;
            _printServer = printServer;
            _printerStatusMonitorServer = printerStatusMonitorServer;
        }

        public void Run(int interval)
        {
            _interval = interval;

            if (!_relevancyValidator.IsRelevant())
            {
                return;
            }

            _taskFactoryWrapper.CreateTask(RunServer);
        }

        private void RunServer()
        {
            while (_relevancyValidator.IsRelevant())
            {
                Thread.Sleep(_interval);
            }

            _printServer().Shutdown();
            _printerStatusMonitorServer().Shutdown();
            _eventAggregator.GetEvent<OpenLicenseInfoEvent>()?.Publish(true);
        }
    }
}
