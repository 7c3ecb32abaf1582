/*
 * One keyed data value; MetaData starts as the string of an empty JSON array instead of null.
 */
using System;
namespace Norbeza.Core.Components.Models.Cloud.Concrete
{
    public class CloudMarkerData : Abstract.ICloudMarkerData
    {
        public Guid Key { get; set; }
        public string Value { get; set; }
        public string MetaData { get; set; } = "[]";
    }
}
