/*
 * Encodes content as a 2D barcode with ZXing, returned either as a bitmap for a print resolution
 * or as color bytes for a given barcode size. CenterBitmap takes an existing barcode bitmap with a
 * target width, height and resolution.
 */
using System.Drawing;
using ZXing;
using ZXing.Common;
using Ralsalor.Common.Models;

namespace Ralsalor.Printing.GridReliant.Services
{
    public interface I2DBarcodeExporter
    {
        Bitmap ExportToPng(BarcodeFormat barcodeFormat, EncodingOptions options, string content, bool isNegative, IResolution resolution);

        Bitmap CenterBitmap(
            Bitmap barcodeContent,
            int barcodeWidth,
            int barcodeHeight,
            bool isNegative,
            IResolution resolution);

        byte[] ExportToColorBytes(
            BarcodeFormat barcodeFormat,
            EncodingOptions options, 
            string content, 
            int barcodeWidth, 
            int barcodeHeight,
            bool isNegative);
    }
}
