using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;

namespace Ralsalor.Common.Services
{
    /// <summary>
    /// Shares its name with ZXing's generic IBarcodeRenderer, which IParametrizedBarcodeRenderer
    /// extends; the namespaces tell them apart. Call IsSupported before Render.
    /// </summary>
    public interface IBarcodeRenderer
    {
        /// <summary>
        /// Decides if barcode type is supported
        /// </summary>
        /// <param name="settings">Barcode types</param>
        /// <returns></returns>
        bool IsSupported(IBarcodeSettings settings);
        /// <summary>
        /// Renders barcode
        /// </summary>
        /// <param name="graphics">Wrapper for graphics primitives </param>
        /// <param name="settings">current settings</param>
        /// <param name="content">value of barcode</param>
        /// <param name="resolution">DPI resolution</param>
        void Render(IGraphicsWrapper graphics, IBarcodeSettings settings, string content, IResolution resolution);
    }
}
