namespace Ralsalor.Printing.Services
{
    using System.Collections.Generic;
    using System.Linq;
    using Ralsalor.Core;
    using Ralsalor.Core.Printing;
    using Ralsalor.ErrorReporter;
    using Ralsalor.Printing.Servers;

    /// <summary>
    /// Prints on the thermal label printers (Mk10, Mk10Dh, T800, T1000, T2000, Zebra): one task of
    /// a device at a time, one step per pass, through the device manager of the document.
    /// </summary>
    public class PrinterProcessor : PrinterProcessorBase
    {
        private static readonly int[] SupportedDeviceIds =
        {
            PrintersCodes.Mk10,
            PrintersCodes.Mk10Dh,
            PrintersCodes.T800,
            PrintersCodes.T1000,
            PrintersCodes.T2000,
            PrintersCodes.Zebra
        };

        private readonly IPrintService _printService;
        private readonly IPrinterProcessorNotificationService _printerProcessorNotificationService;

        public PrinterProcessor(System._AppDomain appDomain,
            IPrintService printService,
            IErrorProcessor errorProcessor,
            IPrinterProcessorNotificationService printerProcessorNotificationService)
            : base(errorProcessor, appDomain)
        {
            _printService = printService;
            _printerProcessorNotificationService = printerProcessorNotificationService;
        }

        public override bool IsSupported(IDeviceViewModel deviceViewModel)
        {
            return SupportedDeviceIds.Contains(deviceViewModel.DeviceId);
        }

        /// <summary>
        /// True once the device has no tasks left, so the server drops it from the queue.
        /// </summary>
        public override bool ProcessPrint(IDeviceViewModel deviceViewModel, IList<IPrintDocumentTask> tasks, int doneTimeout)
        {
            CleanUpDoneTasks(tasks, doneTimeout);

            if (tasks.Count == 0)
            {
                return true;
            }

            var doneTasks = tasks.Where(task => task.IsDone).ToList();
            var taskToPrint = tasks.FirstOrDefault(task => !task.IsDone);

            if (taskToPrint == null)
            {
                return false;
            }

            // The task waits while the operator has not answered one of its actions, or while the
            // device reports an error.
            if (taskToPrint.UserActions.Any(u => !u.IsDone) || deviceViewModel.IsError)
            {
                return false;
            }

            if (_printerProcessorNotificationService.ProcessChangeMediaNotification(taskToPrint, doneTasks))
            {
                return false;
            }

            try
            {
                _printService.ProcessPrint(taskToPrint);
            }
            catch (ApiException apiException)
            {
                ProcessException(taskToPrint, apiException);
            }

            return false;
        }

        public override void InitPrint(IPrintDocumentTask task)
        {
            _printService.InitPrint(task);
        }
    }
}
