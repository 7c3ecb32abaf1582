/*
 * Works on one media dimension during a media change. The MediaChangerInfo that GarnerInfo gathers
 * from a controller, source and target media and a device id is fed into Prepare, and Restore
 * takes the same inputs without the info.
 */
using Ralsalor.Core.Controller;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Core.Services.MediaChangeServices
{
    public interface IMediaChangePrimer
    {
        bool IsSupported(IMediaDimension dimension);

        MediaChangerInfo GarnerInfo(IMarkerController controller, IMedia source, IMedia target, int deviceId);

        void Prepare(MediaChangerInfo info, IMarkerController controller, IMedia source, IMedia target, int deviceId);

        void Restore(IMarkerController controller, IMedia source, IMedia target, int deviceId);
    }
}
