/*
 * Declares a contract for moving a controller from a source medium to a target medium, with a
 * dimension-based support check and an Undo counterpart to Change.
 */
using Ralsalor.Core.Controller;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Printing.MkSeriesDevices.Services.MediaChangeServices
{
    public interface ILadderMediaChanger
    {
        bool IsSupported(IMediaDimension source, IMediaDimension target);

        void Change(IMarkerController controller, IMedia source, IMedia target, int deviceId);

        void Undo(IMarkerController controller, IMedia source, IMedia target, int printerId);
    }
}
