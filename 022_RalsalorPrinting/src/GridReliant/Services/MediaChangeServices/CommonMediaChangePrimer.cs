/*
 * Decides which media dimensions the common media-change path handles and collects the current
 * grid layout of a marker before a media change. Forced-layout media and segmented media with more
 * than one segment are excluded. The gathered info holds the front frame layout and, for
 * double-sided frames, the back layout.
 */
using System.Linq;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Attached;
using Ralsalor.Core.Controller;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Services.MediaChangeServices;
using Ralsalor.Domain.Entities.AppSettings;
using IDoubleSideFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IDoubleSideFrameSettings;
using IFrameSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IFrameSettings;

namespace Ralsalor.Printing.GridReliant.Services.MediaChangeServices
{
    public class CommonMediaChangePrimer : MediaChangePrimerBase, IMediaChangePrimer
    {
        public bool IsSupported(IMediaDimension dimension)
        {
            if (dimension is IForcedLayoutMediaDimension)
            {
                return false;
            }

            if (dimension is IComplexMediaDimension complexMediaDimension)
            {
                // Null Segments makes the comparison false, so such media counts as supported;
                // exactly one segment is also supported.
                return !(((ISegmentedMediaDimension) complexMediaDimension).Segments?.Count > 1);
            }

            return true;
        }

        public MediaChangerInfo GarnerInfo(IMarkerController controller, IMedia source, IMedia target, int deviceId)
        {
            var info = new MediaChangerInfo();
            var componentsSettings = controller.ViewModel.GetComponentsSettings();
            // A marker without frame settings yields an empty info object; SingleOrDefault throws
            // if there is more than one.
            var settingsParts = componentsSettings.OfType<IFrameSettings>().SingleOrDefault();
            if(settingsParts == null)
            {
                return info;
            }

            info.Front = GetSourceFrameInfo(MarkerArea.Front, settingsParts.Rows, settingsParts.Columns,
                componentsSettings.Front().ToList());

            // The back layout is gathered only for double-sided frames and stays unset otherwise.
            if (settingsParts is IDoubleSideFrameSettings doubleSideSetting)
            {
                info.Back = GetSourceFrameInfo(MarkerArea.Back, doubleSideSetting.BackRows, doubleSideSetting.BackColumns,
                    componentsSettings.Back().ToList());
            }

            return info;
        }
    }
}
