/*
 * Media changer chosen by IsSupported for one dimension. It produces a default template, applies a
 * change from a MediaChangerInfo, and undoes it using the same controller, media and device id.
 */
using Ralsalor.Core.Controller;
using Ralsalor.Core.Views;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Core.Services.MediaChangeServices
{
    public interface IMediaChanger
    {
        bool IsSupported(IMediaDimension dimension);

        string GenerateDefaultTemplate(IMedia source, IMedia target, INavigatorViewModelCore navigatorViewModelCore);

        void Change(MediaChangerInfo info, IMarkerController controller, IMedia source, IMedia target, int deviceId);

        void Undo(IMarkerController controller, IMedia source, IMedia target, int deviceId);
    }
}
