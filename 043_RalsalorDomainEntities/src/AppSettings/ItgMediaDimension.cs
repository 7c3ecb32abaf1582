namespace Ralsalor.Domain.Entities.AppSettings
{
    public class ItgMediaDimension : MediaDimension, IItgMediaDimension
    {
        /// <summary>
        ///     Returns true if media is rotated
        /// </summary>
        public bool IsRotated { get; set; }

        public int HeaderHeight { get; set; }

        /// <summary>
        /// HeaderHeight is a whole number, while Offset allows fractions.
        /// </summary>
        public double Offset { get; set; }
    }
}
