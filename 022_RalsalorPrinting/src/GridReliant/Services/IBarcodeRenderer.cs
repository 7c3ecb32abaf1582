/*
 * Reports whether barcode settings are supported and renders content to a Bitmap at a resolution,
 * optionally negative.
 */
using System.Drawing;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Models;

namespace Ralsalor.Printing.GridReliant.Services
{
    public interface IBarcodeRenderer
    {
        bool IsSupported(IBarcodeSettings settings);
        Bitmap Render(IBarcodeSettings settings, string content, bool isNegative, IResolution resolution);
    }
}
