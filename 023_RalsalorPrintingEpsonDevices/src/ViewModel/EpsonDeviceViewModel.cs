using Ralsalor.Core;
using Ralsalor.Printing.Models;
using Ralsalor.Printing.Spooling.ViewModels;

namespace Ralsalor.Printing.EpsonDevices.ViewModel
{
    /// <summary>
    /// Describes available printer for Epson device
    /// </summary>
    public class EpsonDeviceViewModel : SpoolerDeviceViewModel, IEpsonDeviceViewModel
    {
        #region Constants

        /// <summary>
        /// Name of a driver used by Epson device
        /// </summary>
        private const string EpsonDeviceDriverName = "EPSON SC-V1000 Series Comm Driver";

        #endregion

        /// <summary>
        /// Gets data template name
        /// It's used in view, so bind this name in view
        /// </summary>
        public override string DataTemplateName => "EpsonDevicePrinterTemplate";

        /// <summary>
        /// Gets supported printer
        /// </summary>
        public override int DeviceId => PrintersCodes.Epson;

        /// <summary>
        /// Gets a value indicating whether force landscape orientation
        /// when rendering an indicator
        /// </summary>
        public override bool ForceLandscape => false;

        /// <summary>
        /// Initializes a new instance of the <see cref="EpsonDeviceViewModel"/> class.
        /// </summary>
        /// <param name="queue">Queue</param>
        public EpsonDeviceViewModel(IRalsalorPrintQueue queue)
            : base(queue)
        {
            // The match is exact and case-sensitive, so a queue using any other driver name, or a
            // null driver name, is marked invalid.
            IsValid = EpsonDeviceDriverName.Equals(queue.QueueDriverName);
            // Error is kept as the exact inverse of validity, so the list never shows a queue as
            // both valid and in error.
            IsError = !IsValid;
        }
    }
}
