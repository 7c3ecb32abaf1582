using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Services;
using Ralsalor.Core.Wrappers;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;
using Ralsalor.Printing.Models;
using Ralsalor.Printing.Servers;
using Ralsalor.Printing.Spooling.Models;

namespace Ralsalor.Printing.Spooling.Services
{
    /// <summary>
    /// Printing through the Windows print spooler: the markers to print are composed for the media
    /// and the document is built and sent on an STA thread, since it holds WPF visuals. The
    /// subclass decides which print queues are its devices.
    /// </summary>
    public abstract class SpoolerPrintingService : ISpoolerPrintingService
    {
        private readonly IPrintSpoolerDocumentService _printSpoolerDocumentService;
        private readonly IMediaRepository _mediaRepository;
        private readonly ITaskFactoryWrapper _taskFactoryWrapper;
        private readonly IMarkerListComposer[] _markerListComposers;
        private readonly IPrintServerWrapper _printServerWrapper;

        protected SpoolerPrintingService(IPrintSpoolerDocumentService printSpoolerDocumentService,
            IMediaRepository mediaRepository,
            ITaskFactoryWrapper taskFactoryWrapper,
            IMarkerListComposer[] markerListComposers,
            IPrintServerWrapper printServerWrapper)
        {
            _printSpoolerDocumentService = printSpoolerDocumentService;
            _mediaRepository = mediaRepository;
            _taskFactoryWrapper = taskFactoryWrapper;
            _markerListComposers = markerListComposers;
            _printServerWrapper = printServerWrapper;
        }

        /// <summary>
        /// Hands the job to the spooler and returns at once; the task is preparing until the
        /// document is sent and done afterwards, failed when nothing was sent.
        /// </summary>
        public bool PrintDocument(IPrintDocumentTask task)
        {
            var markingDocument = task.Request.MarkingDocument;
            var settings = task.Request.Settings;
            var media = _mediaRepository.GetById(markingDocument.MediaId);

            // Changed dialog settings are stored for the device and media dimension.
            (settings.PrinterSettings as ISpoolerPrinterSettings)?.Finish(markingDocument.DeviceId, media.MediaDimension.Id);

            var markerList = GetMarkersListFromDocument(markingDocument, settings);
            // The first composer supporting the media dimension wins; no match is an error rather
            // than an empty print.
            var markerListComposer = _markerListComposers.FirstOrDefault(x => x.IsSupported(media.MediaDimension));
            if (markerListComposer == null)
            {
                throw new NotSupportedException();
            }
            var markers = markerListComposer.CreateMarkersListToPrint(markerList, markingDocument, media.MediaDimension,
                settings.FirstOnly, settings.Copies, settings.SortingMode, settings.PrinterSettings).ToList();

            // Preparing keeps the processor from picking the task again while the document is built.
            task.Response.Status = new SpoolerPrintStepStatus { IsPreparing = true };
            _taskFactoryWrapper.StartNewTaskStaApartment(() => SendDocument(markers, media, task));
            return true;
        }

        /// <summary>
        /// Opens the printer driver's settings dialog; devMode is replaced only when the user
        /// confirms it.
        /// </summary>
        public virtual void OpenPrinterProperties(string printerName, ref byte[] devMode)
        {
            if (!NativeMethods.OpenPrinter(printerName, out IntPtr printer, IntPtr.Zero))
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }

            IntPtr input = IntPtr.Zero;
            IntPtr output = IntPtr.Zero;
            try
            {
                var owner = Application.Current?.MainWindow == null ? IntPtr.Zero : new WindowInteropHelper(Application.Current.MainWindow).Handle;
                var size = NativeMethods.DocumentProperties(owner, printer, printerName, IntPtr.Zero, IntPtr.Zero, 0);
                output = Marshal.AllocHGlobal(size);
                input = Marshal.AllocHGlobal(devMode.Length);
                Marshal.Copy(devMode, 0, input, devMode.Length);

                var result = NativeMethods.DocumentProperties(owner, printer, printerName, output, input,
                    NativeMethods.DM_IN_BUFFER | NativeMethods.DM_OUT_BUFFER | NativeMethods.DM_IN_PROMPT);
                if (result == NativeMethods.IDOK)
                {
                    devMode = new byte[size];
                    Marshal.Copy(output, devMode, 0, size);
                }
            }
            finally
            {
                Marshal.FreeHGlobal(input);
                Marshal.FreeHGlobal(output);
                NativeMethods.ClosePrinter(printer);
            }
        }

        /// <summary>
        /// Queues the subclass does not take (null view model) are left out.
        /// </summary>
        public Task<IList<IDeviceViewModel>> FindDevices()
        {
            return _taskFactoryWrapper.CreateTaskWithReturnValue<IList<IDeviceViewModel>>(() =>
                _printServerWrapper.GetPrintersQueues()
                    .Select(CreateDeviceViewModel)
                    .Where(x => x != null)
                    .ToList());
        }

        /// <summary>
        /// Returns null for a queue that is not one of this service's printers.
        /// </summary>
        protected abstract IDeviceViewModel CreateDeviceViewModel(IRalsalorPrintQueue printQueue);

        /// <summary>
        /// Whatever the document service did, the task ends here, so the print server does not wait
        /// for it forever.
        /// </summary>
        private bool SendDocument(IList<IMarker> markers, IMedia media, IPrintDocumentTask task)
        {
            bool isSent = false;
            try
            {
                isSent = _printSpoolerDocumentService.CreateAndSendDocument(markers, media, task);
            }
            finally
            {
                task.Response.Status = new SpoolerPrintStepStatus { IsStarted = true, Finished = true, IsSucceeded = isSent };
                task.IsDone = true;
            }
            return isSent;
        }

        /// <summary>
        /// Ranges are appended in their order and the merged list is reversed when asked.
        /// </summary>
        private static IList<IMarker> GetMarkersListFromDocument(IMarkingDocument markingDocument, IPrintSettings printSettings)
        {
            var markerList = new List<IMarker>();
            foreach (var range in printSettings.Range)
            {
                markerList.AddRange(markingDocument.Markers.Skip(range.StartIndex).Take(range.Length));
            }
            if (printSettings.ReverseOrder)
            {
                markerList.Reverse();
            }
            return markerList;
        }
    }
}
