/*
 * Encodes content in a ZXing format, using the given options and info set, into a list of barcode
 * rectangles.
 */
using Ralsalor.Common.Models;
using System.Collections.Generic;
using ZXing;
using ZXing.Common;

namespace Ralsalor.Common.Rendering
{
    public interface IBarcodeRectangleWriter
    {
        IList<BarcodeRectangle> Write(BarcodeFormat barcodeFormat, string content, EncodingOptions options, BarcodeInfoSet barcodeInfoSet);
    }
}
