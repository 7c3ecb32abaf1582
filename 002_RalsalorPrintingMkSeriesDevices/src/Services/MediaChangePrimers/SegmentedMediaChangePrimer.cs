/*
 * Builds media-change info for media split into several segments. GarnerInfo finds the one frame
 * setting and fills front info from its rows and columns. It adds back info only when that frame
 * is double-sided.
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
    public class SegmentedMediaChangePrimer : MediaChangePrimerBase, IMediaChangePrimer
    {
        public bool IsSupported(IMediaDimension dimension)
        {
            // This check comes first, so an IPpqMediaDimension is refused even when it has several
            // segments.
            if (dimension is IPpqMediaDimension)
            {
                return false;
            }
            var _complex = dimension as IComplexMediaDimension;
            // A non-complex dimension, a null segment list or a single segment all give 0 or 1, so
            // false; two segments give 2 and return true.
            return (_complex?.Segments?.Count ?? 0) > 1;
        }

        public MediaChangerInfo GarnerInfo(IMarkerController controller, IMedia source, IMedia target, int deviceId)
        {
            var info = new MediaChangerInfo();
            var components = controller.ViewModel.GetComponentsSettings();
            // SingleOrDefault throws if more than one frame setting is present.
            var frame = components.OfType<IFrameSettings>().SingleOrDefault();
            if (frame == null)
            {
                return info;
            }
            info.Front = GetSourceFrameInfo(MarkerArea.Front, frame.Rows, frame.Columns, components.Front().ToList());
            var doubleSideFrame = frame as IDoubleSideFrameSettings;
            // For a single-sided frame, Back stays unset and only front info is returned.
            if (doubleSideFrame != null)
            {
                info.Back = GetSourceFrameInfo(MarkerArea.Back, doubleSideFrame.BackRows, doubleSideFrame.BackColumns, components.Back().ToList());
            }
            return info;
        }
    }
}
