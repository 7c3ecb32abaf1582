using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Common.Rendering
{
    /// <summary>
    /// Calculates checksum for barcode.
    /// </summary>
    public interface IBarcodeChecksumCalculator
    {
        /// <summary>
        /// Decides if barcode supports checksum calculation.
        /// </summary>
        /// <param name="barcodeSettings">Barcode settings</param>
        /// <returns>true if barcode supports checksum calculation; otherwise false.</returns>
        bool IsSupported(IBarcodeSettings barcodeSettings);

        /// <summary>
        /// Calculates checksum for given text.
        /// </summary>
        /// <param name="content">text to calculate checksum from.</param>
        /// <returns>checksum calculated as string</returns>
        string Calculate(string content);
    }
}
