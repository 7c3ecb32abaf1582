/*
 * Marker template: an id and a Content list of ICloudComponentSettings, the type
 * CloudSettingsJsonConverter reads.
 */
using System.Collections.Generic;

namespace Norbeza.Core.Components.Models.Cloud.Abstract
{
    public interface ICloudMarkerTemplate
    {
        int Id { get; set; }
        IList<ICloudComponentSettings> Content { get; set; }
    }
}
