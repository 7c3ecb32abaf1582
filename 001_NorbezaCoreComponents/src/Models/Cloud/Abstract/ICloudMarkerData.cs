/*
 * One marker data entry: a Guid key, a value and a metadata string.
 */
using System;

namespace Norbeza.Core.Components.Models.Cloud.Abstract
{
    public interface ICloudMarkerData
    {
        Guid Key { get; set; }
        string Value { get; set; }
        string MetaData { get; set; }
    }
}
