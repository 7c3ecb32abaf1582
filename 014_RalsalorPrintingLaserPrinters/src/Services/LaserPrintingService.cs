/*
 * Adds laser-specific device handling to the spooler printing service. AdjustDevMode rewrites a
 * raw device mode byte buffer so that its paper size fields match a paper sheet dimension, and
 * returns the buffer unchanged when no change is needed. CreateDeviceViewModel wraps a print queue
 * in a laser device view model and returns null when that view model is invalid.
 */
using System;
using Ralsalor.Core;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Services;
using Ralsalor.Core.Wrappers;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;
using Ralsalor.Printing.Models;
using Ralsalor.Printing.Spooling.Models;
using Ralsalor.Printing.Spooling.Services;
using Ralsalor.Printing.Spooling.ViewModels;
using Ralsalor.Printing.LaserPrinters.ViewModel;

namespace Ralsalor.Printing.LaserPrinters.Services
{
    /// <inheritdoc />
    /// <summary>
    /// Defines methods used to support printing over laser printer.
    /// </summary>
    public class LaserPrintingService : SpoolerPrintingService, ILaserPrintingService
    {
        #region Private fields

        /// <summary>
        /// These masks are applied to byte 72: AND with 253 clears only the bit of value 2, and OR
        /// with 12 sets the bits of values 4 and 8.
        /// </summary>
        private const byte BitFieldSO = 253; // 0xfd 
        private const byte SYMBOLSET = 12;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates an instance of <see cref="LaserPrintingService"/>.
        /// </summary>
        /// <param name="printSpoolerDocumentService">Implementation of <see cref="IPrintSpoolerDocumentService"/>.</param>
        /// <param name="mediaRepository">Media repository.</param>
        /// <param name="taskFactoryWrapper">Task factory wrapper.</param>
        /// <param name="markerListComposers">Marker list composers.</param>
        /// <param name="printServerWrapper">Spooler wrapper.</param>
        public LaserPrintingService(IPrintSpoolerDocumentService printSpoolerDocumentService,
            IMediaRepository mediaRepository,
            ITaskFactoryWrapper taskFactoryWrapper,
            IMarkerListComposer[] markerListComposers,
            IPrintServerWrapper printServerWrapper) :
            base(
                printSpoolerDocumentService,
                mediaRepository,
                taskFactoryWrapper,
                markerListComposers,
                printServerWrapper)
        {
        }

        #endregion

        #region Public methods

        /// <inheritdoc />
        public byte[] AdjustDevMode(IMediaDimension mediaDimension, byte[] devMode)
        {
            // same size - no adjustment needed
            var sheet = mediaDimension as IPaperSheetMediaDimension;
            // Media that are not sheets, and buffers whose stored size already matches, are
            // returned as they are, with no copy made.
            if (sheet == null || CompareSizes((short)sheet.SheetWidth, (short)sheet.SheetHeight, devMode))
            {
                return devMode;
            }

            // copy the devMode so the original one stays the same
            var newDevMode = new byte[devMode.Length];
            Array.Copy(devMode, newDevMode, devMode.Length);

            var paperFormat = GetPaperFormat(sheet);
            // The sizes are truncated to 16-bit values and converted to two bytes each in the
            // machine's byte order.
            var width = BitConverter.GetBytes((short)sheet.SheetWidth);
            var height = BitConverter.GetBytes((short)sheet.SheetHeight);

            // The format code goes at offset 78, the height at 80 and the width at 82.
            // CompareSizes reads the same offsets, so a buffer adjusted once matches on the next
            // call.
            Array.Copy(paperFormat, 0, newDevMode, 78, paperFormat.Length);
            Array.Copy(height, 0, newDevMode, 80, height.Length);
            Array.Copy(width, 0, newDevMode, 82, width.Length);

            // Runs only when GetPaperFormat found no match; a recognised format leaves byte 72 as
            // it was.
            if (paperFormat[0] == 0 && paperFormat[1] == 0)
            {
                // clear the paper size flag and set the paper length and width flags
                newDevMode[72] = (byte)(newDevMode[72] & BitFieldSO);
                newDevMode[72] = (byte)(newDevMode[72] | SYMBOLSET);
            }

            return newDevMode;
        }

        #endregion


        #region Private methods

        /// <summary>
        /// Only a sheet of exactly 2100 by 2970 gets a non-zero code; every other size gets zeros,
        /// including the swapped 2970 by 2100.
        /// </summary>
        private static byte[] GetPaperFormat(IPaperSheetMediaDimension sheet)
        {
            // handles 210 x 297 mm paper
            if (sheet.SheetWidth.Equals(2100))
            {
                if (sheet.SheetHeight.Equals(2970))
                {
                    return new byte[] { 0x09, 0x00 };
                }
            }

            return new byte[] { 0x00, 0x00 };
        }

        private static bool CompareSizes(short width, short height, byte[] devMode)
        {
            var devModeWidth = BitConverter.ToInt16(devMode, 80);
            var devModeHeight = BitConverter.ToInt16(devMode, 82);

            // Height is compared with the value at offset 80 and width with the value at offset
            // 82, which mirrors how AdjustDevMode writes them.
            return height == devModeWidth && width == devModeHeight;
        }

        #endregion


        #region Overriden methods

        protected override IDeviceViewModel CreateDeviceViewModel(IRalsalorPrintQueue printQueue)
        {
            var viewModel = new LaserDeviceViewModel(printQueue);
            // An invalid queue yields null instead of a view model.
            if (!viewModel.IsValid)
            {
                return null;
            }

            return viewModel;
        }

        #endregion
    }
}
