using Norbeza.Core.Components.Enums;
using Ralsalor.Common.Graphics;

namespace Ralsalor.Printing.GridReliant.Navigator.ComponentPreRefreshServices
{
    /// <summary>
    /// Draws a stand-in image where a barcode cannot be rendered.
    /// </summary>
    public interface IBarcodeFallbackBitmapImageBuilder
    {
        void Render(IGraphicsWrapper graphics, int width, int height, BarcodeType barcodeType);
    }
}
