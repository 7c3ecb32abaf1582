/*
 * Adds the list of segments, and each segment points back to this dimension.
 */
using System.Collections.Generic;

namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface ISegmentedMediaDimension: IMediaDimension
    {
        IList<IMediaSegment> Segments { get; set; }
    }
}
