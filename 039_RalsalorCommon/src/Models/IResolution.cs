namespace Ralsalor.Common.Models
{
    /// <summary>
    /// Model of output resolution
    /// </summary>
    public interface IResolution
    {
        /// <summary>
        /// Count of dots per millimeter
        /// </summary>
        decimal DotsPerMillimeter { get; }

        /// <summary>
        /// Count of dots per inch
        /// </summary>
        decimal DotsPerInch {get; }

        /// <summary>
        /// Coefficient of conversion from millimeters to dpi
        /// </summary>
        decimal MillimetersToDpiFactor {get; }
    }
}
