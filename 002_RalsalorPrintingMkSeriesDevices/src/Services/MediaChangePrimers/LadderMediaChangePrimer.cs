using Ralsalor.Core.Services.MediaChangeServices;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Printing.MkSeriesDevices.Services.MediaChangePrimers
{
    /// <summary>
    /// Primer for ladder media: records the front grid and, for double-sided frames, the back grid
    /// that the changer of the target media rearranges, as the segmented primer does.
    /// </summary>
    public class LadderMediaChangePrimer : SegmentedMediaChangePrimer, IMediaChangePrimer
    {
        public new bool IsSupported(IMediaDimension dimension)
        {
            return dimension is ILadderMediaDimension;
        }
    }
}
