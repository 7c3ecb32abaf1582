namespace Ralsalor.Domain.Entities.AppSettings
{
    /// <summary>
    /// Adds only IsRotated. Inherited Segments stay null until assigned.
    /// </summary>
    public class SpdMediaDimension : ComplexMediaDimension, ISpdMediaDimension
    {
        /// <summary>
        ///     If media is rotated, then segments should not be checked otherwise should;
        /// </summary>
        public bool IsRotated { get; set; }
    }
}
