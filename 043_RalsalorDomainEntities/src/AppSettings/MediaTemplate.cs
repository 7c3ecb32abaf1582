namespace Ralsalor.Domain.Entities.AppSettings
{
    /// <summary>
    /// Linked by plain keys rather than object references, so nothing here checks that the
    /// dimension or device exists. Template is JSON kept as unparsed text.
    /// </summary>
    public class MediaTemplate : IMediaTemplate
    {
        /// <summary>
        /// Primary key.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Foreign key to <see cref="MediaDimension"/>.
        /// </summary>
        public int MediaDimensionId { get; set; }

        /// <summary>
        /// Foreign key to <see cref="Device"/>.
        /// </summary>
        public int DeviceId { get; set; }

        /// <summary>
        /// MediaDimension name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// MediaTemplate JSON.
        /// </summary>
        public string Template { get; set; }
    }
}
