/*
 * Processes lists of barcode rectangles for the ZXing formats it supports: it repositions them for
 * a requested size and returns an int pair, inverts them within a width and height, and
 * standardizes them with module size and text height.
 */
using Ralsalor.Common.Models;
using System;
using System.Collections.Generic;
using ZXing;

namespace Ralsalor.Common.Rendering
{
    public interface IBarcodeInterchanger
    {
        bool IsSupported(BarcodeFormat format);

        ValueTuple<int, int> Reposition(IList<BarcodeRectangle> rectangles, int requestedWidth, int requestedHeight);

        IList<BarcodeRectangle> Invert(IList<BarcodeRectangle> rectangles, int width, int height);

        void Standardize(IList<BarcodeRectangle> rectangles, bool invertColors, int moduleSize, int textHeight, int requestedWidth);
    }
}
