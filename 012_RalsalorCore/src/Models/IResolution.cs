/*
 * Read-only resolution values in dots per millimetre and dots per inch, plus a millimetre
 * conversion factor.
 */
namespace Ralsalor.Core.Models
{
    public interface IResolution
    {
        /// <summary>
        /// Dots per millimeter
        /// </summary>
        decimal DotsPerMillimeter { get; }

        decimal DotsPerInch { get; }

        decimal MillimetersToDpiFactor { get; }
    }
}
