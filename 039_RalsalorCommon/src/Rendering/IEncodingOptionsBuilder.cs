using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using ZXing.Common;

namespace Ralsalor.Common.Rendering
{
    /// <summary>
    /// Call BuildFor only for settings where IsSupported returned true. The result is a ZXing
    /// EncodingOptions object built from those component settings.
    /// </summary>
    public interface IEncodingOptionsBuilder
    {
        /// <summary>
        /// Decides if settings are supported by settings builder.
        /// </summary>
        /// <param name="settings">Barcode settings.</param>
        /// <returns>true if barcode supports checksum calculation; otherwise false.</returns>
        bool IsSupported(IComponentSettings settings);

        /// <summary>
        /// Builds EncodingOptions based on barcode settings.
        /// </summary>
        /// <param name="settings">Barcode settings.</param>
        /// <returns>EncodingOptions</returns>
        EncodingOptions BuildFor(IComponentSettings settings);
    }
}
