namespace Ralsalor.Domain.Entities.AppSettings
{
    public class PpqMediaDimension : ComplexMediaDimension, IPpqMediaDimension
    {
        /// <summary>
        ///     Flag is true if markers on the Media are oriented horizontally otherwise false.
        /// </summary>
        public bool IsHorizontal { get; set; }

        /// <summary>
        /// OffsetY is a decimal. Inherited Segments stay null until assigned.
        /// </summary>
        public decimal OffsetY { get; set; }
    }
}
