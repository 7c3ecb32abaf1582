using System;

namespace Ralsalor.Domain.Entities
{
    /// <summary>
    /// MinimalValidVersion is 3.11 when MetaData is longer than two characters, otherwise 2.17. A
    /// null MetaData or a two-character value such as "[]" gives 2.17.
    /// </summary>
    public class MarkerData : IMarkerData
    {
        /// <summary>
        ///     Current content key according to version
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        ///     Content key
        /// </summary>
        public Guid Key { get; set; }

        /// <summary>
        ///     Marker template content value 
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        ///     Metadata for Value replacements with field formatting symbols
        /// </summary>
        public string MetaData { get; set; }

        /// <summary>
        ///     Marker reference
        /// </summary>
        public IMarker Marker { get; set; }

        /// <summary>
        ///     Minimal valid document version determined by data type 
        /// </summary>
        public Version MinimalValidVersion => MetaData?.Length > 2 ? new Version(3, 11) : new Version(2, 17);
    }
}
