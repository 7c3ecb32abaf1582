/*
 * Extends the shared media dimension with a list of segments.
 */
using System.Collections.Generic;

namespace Ralsalor.Domain.Entities.AppSettings
{
    public class SegmentedMediaDimension : MediaDimension, ISegmentedMediaDimension
    {
        /// <summary>
        /// Starts null, so callers must assign a list before adding segments.
        /// </summary>
        public IList<IMediaSegment> Segments { get; set; }
    }
}
