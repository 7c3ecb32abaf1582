using System.Collections.Generic;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.MkSeriesDevices.Services;

namespace Ralsalor.Printing.MkSeriesDevices.Commands.MediaPrintCommands
{
    /// <summary>
    /// Content placement for media whose label holds several markers side by side (ladder sectors,
    /// CM rows, platform columns): one image field per slot, slot i showing the content stored under
    /// SlotImageName(imageName, i), and on double-sided labels the back of each slot too.
    /// </summary>
    public abstract class LadderMediaPrintCommandServiceBase<T> where T : IMediaDimension
    {
        private readonly IPrinterNativeCommandsService _printerNativeCommandsService;

        protected LadderMediaPrintCommandServiceBase(IPrinterNativeCommandsService printerNativeCommandsService)
        {
            _printerNativeCommandsService = printerNativeCommandsService;
        }

        protected abstract int GetSectorsCount(T dimension);

        /// <summary>
        /// frontSideOffset (the print dialog's front-side start delta) moves the front images only.
        /// </summary>
        public byte[] MarkerContentCommand(string imageName, PointDescription pointDescription, IMediaDimension mediaDimension,
            bool doubleSide, decimal frontSideOffset, decimal markerLengthAdjustment)
        {
            var result = new List<byte>();
            var frontPoint = new PointDescription(pointDescription.Top, pointDescription.TopOffset + frontSideOffset,
                pointDescription.Left, pointDescription.LeftOffset);
            var sectorsCount = GetSectorsCount((T)mediaDimension);
            for (var sector = 0; sector < sectorsCount; sector++)
            {
                var slotImageName = SlotImageName(imageName, sector);
                result.AddRange(_printerNativeCommandsService.MarkerContentCommand(slotImageName, frontPoint, mediaDimension,
                    doubleSide, sector, MarkerArea.Front, markerLengthAdjustment));
                if (doubleSide)
                {
                    result.AddRange(_printerNativeCommandsService.MarkerContentCommand(MkConstants.BackImageName(slotImageName),
                        pointDescription, mediaDimension, doubleSide, sector, MarkerArea.Back, markerLengthAdjustment));
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// "image1" in slot 2 gives "image1_2".
        /// </summary>
        public static string SlotImageName(string imageName, int slot)
        {
            return imageName + "_" + slot;
        }
    }
}
