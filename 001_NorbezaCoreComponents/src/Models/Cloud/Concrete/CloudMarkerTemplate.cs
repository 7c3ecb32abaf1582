/*
 * A template id with its list of component settings; the list starts empty rather than null.
 */
using System.Collections.Generic;

namespace Norbeza.Core.Components.Models.Cloud.Concrete
{
    public class CloudMarkerTemplate : Abstract.ICloudMarkerTemplate
    {
        public int Id { get; set; }

        public IList<Abstract.ICloudComponentSettings> Content { get; set; } = new List<Abstract.ICloudComponentSettings>();
    }
}
