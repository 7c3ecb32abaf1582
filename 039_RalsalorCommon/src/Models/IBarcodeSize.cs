namespace Ralsalor.Common.Models
{
    /// <summary>
    /// Barcode size model
    /// </summary>
    public interface IBarcodeSize
    {
        /// <summary>
        /// Width in pixels
        /// </summary>
        int Width { get; }

        /// <summary>
        /// Height in pixels
        /// </summary>
        int Height { get; }

        /// <summary>
        /// Code modules size
        /// </summary>
        int ModuleSize { get; }
    }
}
