/*
 * Media dimension holding a list of segments and an overlay description; Segments stays null until
 * assigned.
 */
using System.Collections.Generic;

namespace Ralsalor.Domain.Entities.AppSettings
{
    public class ComplexMediaDimension : MediaDimension, IComplexMediaDimension
    {
        public string OverlayDescription { get; set; }

        public IList<IMediaSegment> Segments { get; set; }
    }
}
