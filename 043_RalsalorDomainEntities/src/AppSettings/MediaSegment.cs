namespace Ralsalor.Domain.Entities.AppSettings
{
    public class MediaSegment : IMediaSegment
    {
        public int Id { get; set; }

        /// <summary>
        ///     Segment height / width (depends on orientation)
        /// </summary>
        public decimal Value { get; set; }

        /// <summary>
        ///     Y axis start offset from 0, measure on 4th channel
        /// </summary>
        public int MarkerArea { get; set; }

        /// <summary>
        ///     Segment enabled/disabled flag
        /// </summary>
        public bool IsDisabled { get; set; }

        /// <summary>
        ///     Segments ordering numbers
        /// </summary>
        public int OrderingNumber { get; set; }

        /// <summary>
        /// OrderingNumber is set independently, so nothing here keeps it unique or gap-free within
        /// a dimension.
        /// </summary>
        public ISegmentedMediaDimension MediaDimension { get; set; }
    }
}
