using System;

namespace Ralsalor.Domain.Entities
{
    /// <summary>
    /// Represents the key value pair, that form the content of the marker. 
    /// Value contains documents data only. No special characters for varying colors.
    /// MetaData holds prepared json string to hold special characters.
    /// </summary>
    public interface IMarkerData
    {
        /// <summary>
        /// The Id is a long, unlike the int Id on the marker, because one marker can carry many
        /// data rows.
        /// </summary>
        long Id { get; set; }
        /// <summary>
        /// Key is a Guid, so data entries are matched by identity rather than by field name.
        /// </summary>
        Guid Key { get; set; }
        string Value { get; set; }
        string MetaData { get; set; }
        IMarker Marker { get; set; }
        /// <summary>
        /// This has a getter only; each implementation supplies the lowest version its data format
        /// is valid for.
        /// </summary>
        Version MinimalValidVersion { get; }
    }
}
