using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Common.Models.Barcodes
{
    /// <summary>
    /// Parameters for barcodes
    /// </summary>
    public interface IBarcodeInfo
    {
        /// <summary>
        /// Type of barcode
        /// </summary>
        BarcodeType BarcodeType { get; }

        /// <summary>
        /// defaul value if barcode is empty
        /// </summary>
        string DefaultValue { get; }

        /// <summary>
        /// value for barcode in GA
        /// </summary>
        string PlaceholderValue { get; }

        /// <summary>
        /// Calculates if text length is correct
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        bool CheckLength(string text);

        /// <summary>
        /// Calculates if correct checksum was used, if not, provides a correct one
        /// </summary>
        /// <param name="text"></param>
        /// <param name="settings"></param>
        /// <returns></returns>
        bool CheckChecksum(string text, IBarcodeSettings settings);

        /// <summary>
        /// Checks the value if it's in accordance in required format
        /// </summary>
        /// <param name="text"></param>
        /// <param name="settings"></param>
        /// <returns></returns>
        IBarcodeValidationResult CheckValue(string text, IBarcodeSettings settings);
    }
}
