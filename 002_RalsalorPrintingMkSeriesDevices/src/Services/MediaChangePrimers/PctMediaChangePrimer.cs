/*
 * Builds media-change info for dimensions implementing IPctMediaDimension. GarnerInfo reads the
 * controller's component settings and finds the one frame setting. It fills only the front frame
 * info, using the base class's GetSourceFrameInfo with that frame's rows, columns and front
 * components.
 */
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Attached;
using Ralsalor.Core.Controller;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services.MediaChangeServices;
using Ralsalor.Domain.Entities.AppSettings;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;
using IDoubleSideFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IDoubleSideFrameSettings;

namespace Ralsalor.Printing.MkSeriesDevices.Services.MediaChangePrimers
{
    public class PctMediaChangePrimer : MediaChangePrimerBase, IMediaChangePrimer
    {
        public bool IsSupported(IMediaDimension dimension)
        {
            return dimension is IPctMediaDimension;
        }

        public MediaChangerInfo GarnerInfo(IMarkerController controller, IMedia source, IMedia target, int deviceId)
        {
            var info = new MediaChangerInfo();
            var components = controller.ViewModel.GetComponentsSettings();
            // SingleOrDefault yields null when no frame setting exists and throws if there is more
            // than one.
            var frame = components.OfType<IFrameSettings>().SingleOrDefault();
            if (frame == null)
            {
                // Without a frame the caller gets an empty MediaChangerInfo, not null.
                return info;
            }
            info.Front = GetSourceFrameInfo(MarkerArea.Front, frame.Rows, frame.Columns, components.Front().ToList());
            return info;
        }
    }
}
