/*
 * A value type pairing a device id and a media id with a description, compared on all three fields
 * so equal entries collapse into one in the HashSet.
 */
using System;

namespace Ralsalor.Ribbon.Models
{
    public struct MediaMapEntry : IEquatable<MediaMapEntry>
    {
        public int DeviceId { get; set; }
        public int MediaId { get; set; }
        public string Description { get; set; }
        public bool Equals(MediaMapEntry other) => DeviceId == other.DeviceId
            && MediaId == other.MediaId
            && Description == other.Description;

        public override bool Equals(object obj) => obj is MediaMapEntry other ? Equals(other) : false;

        /// <summary>
        /// Combines the fields using the multiplier 397; a null Description adds 0.
        /// </summary>
        public override int GetHashCode() => ((DeviceId * 397) ^ MediaId) * 397 ^ (Description != null ? Description.GetHashCode() : 0);
    }
}
