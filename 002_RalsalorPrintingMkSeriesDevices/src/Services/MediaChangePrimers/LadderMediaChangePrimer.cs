using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Attached;
using Ralsalor.Core.Controller;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services.MediaChangeServices;
using Ralsalor.Domain.Entities.AppSettings;
using IDoubleSideFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IDoubleSideFrameSettings;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;

namespace Ralsalor.Printing.MkSeriesDevices.Services.MediaChangePrimers
{
    /// <summary>
    /// Primer for ladder media: records the front grid and, for double-sided frames, the back grid
    /// that the changer of the target media rearranges.
    /// </summary>
    public class LadderMediaChangePrimer : MediaChangePrimerBase, IMediaChangePrimer
    {
        public bool IsSupported(IMediaDimension dimension)
        {
            return dimension is ILadderMediaDimension;
        }

        public MediaChangerInfo GarnerInfo(IMarkerController controller, IMedia source, IMedia target, int deviceId)
        {
            var info = new MediaChangerInfo();
            var components = controller.ViewModel.GetComponentsSettings();
            var frame = components.OfType<IFrameSettings>().SingleOrDefault();
            if (frame == null)
            {
                return info;
            }

            info.Front = GetSourceFrameInfo(MarkerArea.Front, frame.Rows, frame.Columns, components.Front().ToList());
            if (frame is IDoubleSideFrameSettings doubleSideFrame)
            {
                info.Back = GetSourceFrameInfo(MarkerArea.Back, doubleSideFrame.BackRows, doubleSideFrame.BackColumns, components.Back().ToList());
            }

            return info;
        }
    }
}
