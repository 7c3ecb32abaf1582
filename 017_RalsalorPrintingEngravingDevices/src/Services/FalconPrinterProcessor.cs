namespace Ralsalor.Printing.EngravingDevices.Services
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using Ralsalor.Core;
    using Ralsalor.Core.Printing;
    using Ralsalor.ErrorReporter;
    using Ralsalor.Printing.EngravingDevices.Extensions;
    using Ralsalor.Printing.Servers;
    using Ralsalor.Printing.Services;

    /// <summary>
    /// Represents Falcon Printer Processor.
    /// </summary>
    public class FalconPrinterProcessor : PrinterProcessorBase
    {
        /// <summary>
        /// <see cref="IPrintService"/> that controls PGL devices.
        /// </summary>
        private readonly IPrintService _printService;
        
        /// <summary>
        /// <see cref="IFalconPrinterProcessorNotificationService"/> that controls PGL notifications
        /// about change media and change page during print.
        /// </summary>
        private readonly IFalconPrinterProcessorNotificationService _falconPrinterProcessorNotificationService;
        
        /// <summary>
        /// Dictionary of locks (for each distinct device) to prevent multi-thread processing.
        /// </summary>
        private readonly ConcurrentDictionary<int, object> _deviceLocks = new ConcurrentDictionary<int, object>();
        
        /// <summary>
        /// Initializes a new instance of the <see cref="FalconPrinterProcessor" /> class.
        /// </summary>
        /// <param name="appDomain">App Domain.</param>
        /// <param name="printService">Print service instance.</param>
        /// <param name="errorProcessor">Error Processor.</param>
        /// <param name="falconPrinterProcessorNotificationService"><see cref="IFalconPrinterProcessorNotificationService"/> instance.</param>
        [System.CLSCompliant(false)]
        public FalconPrinterProcessor(System._AppDomain appDomain,
            IPrintService printService,
            IErrorProcessor errorProcessor,
            IFalconPrinterProcessorNotificationService falconPrinterProcessorNotificationService)
            : base(errorProcessor, appDomain)
        {
            _printService = printService;
            _falconPrinterProcessorNotificationService = falconPrinterProcessorNotificationService;
        }

        /// <summary>
        /// Checks whether the provided device is supported by printer processor.
        /// </summary>
        /// <param name="deviceViewModel">Device to check.</param>
        /// <returns>Returns true if provided device is supported, otherwise returns false.</returns>
        public override bool IsSupported(IDeviceViewModel deviceViewModel)
        {
            return PrintersCodes.Falcon == deviceViewModel.DeviceId;
        }

        /// <summary>
        /// Get specified device lock to prevent multi-thread processing.
        /// </summary>
        /// <param name="deviceViewModel">Destination device.</param>
        /// <returns>Returns specified device lock.</returns>
        private object GetDeviceLock(IDeviceViewModel deviceViewModel)
        {
            // Locks are keyed by UniqId, so two devices of the same type print in parallel while
            // calls for one device run serially.
            return _deviceLocks.GetOrAdd(deviceViewModel.UniqId, key => new object());
        }

        /// <summary>
        /// Process print available documents.
        /// </summary>
        /// <param name="deviceViewModel">Target device.</param>
        /// <param name="tasks">Printing tasks.</param>
        /// <param name="doneTimeout">Timeout for done documents.</param>
        /// <returns>Returns true if needs validate after processing, otherwise returns false.</returns>
        public override bool ProcessPrint(IDeviceViewModel deviceViewModel, IList<IPrintDocumentTask> tasks, int doneTimeout)
        {
            // Only one thread may pick and send a task for a given device at a time.
            lock (GetDeviceLock(deviceViewModel))
            {
                var doneTasks = new List<IPrintDocumentTask>();
                CleanUpDoneTasks(tasks, doneTimeout);

                if (tasks.IsEmpty())
                {
                    // Returning true asks the caller to validate once nothing is left after
                    // cleanup.
                    return true;
                }
                doneTasks.AddRange(tasks.Where(task => task.IsDone));
                var taskToPrint = tasks.FirstOrDefault(task => !task.IsDone);
                
                if (taskToPrint == null)
                {
                    return false;
                }

                // A task waits while any of its user actions is unfinished.
                if (taskToPrint.UserActions.Any(u => !u.IsDone))
                {
                    return false;
                }

                if (deviceViewModel.IsError)
                {
                    return false;
                }

                // Media and page change checks run before printing; if either reports pending,
                // nothing is sent this pass.
                if (_falconPrinterProcessorNotificationService.ProcessChangeMediaNotification(taskToPrint, doneTasks))
                {
                    return false;
                }

                if (_falconPrinterProcessorNotificationService.ProcessChangePageNotification(taskToPrint))
                {
                    return false;
                }

                try
                {
                    _printService.ProcessPrint(taskToPrint);
                }
                catch (ApiException apiException)
                {
                    // API failures are passed to the base error handling rather than thrown to the
                    // caller; other exception types propagate.
                    ProcessException(taskToPrint, apiException);
                }

                // After a send attempt the caller gets false, so no validation is requested.
                return false;
            }
        }

        /// <summary>
        /// Initialize print for supplied <see cref="IPrintDocumentTask"/>.
        /// This should send all documents and resources of print task to printers.
        /// </summary>
        /// <param name="task"><see cref="IPrintDocumentTask"/> to init.</param>
        public override void InitPrint(IPrintDocumentTask task)
        {
            _printService.InitPrint(task);
        }
    }
}
