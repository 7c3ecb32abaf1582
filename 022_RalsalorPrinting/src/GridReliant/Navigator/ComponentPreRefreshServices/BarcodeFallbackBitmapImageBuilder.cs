/*
 * Draws a fixed outline for DataMatrix or PDF417 barcodes from the FallbackBarcode point tables,
 * stretched to a requested size. Each inner point list becomes one path of joined line segments,
 * drawn after a scale transform.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Ralsalor.Common.Graphics;

namespace Ralsalor.Printing.GridReliant.Navigator.ComponentPreRefreshServices
{
    public class BarcodeFallbackBitmapImageBuilder : IBarcodeFallbackBitmapImageBuilder
    {
        /// <summary>
        /// Stores the same list instances as FallbackBarcode, so changes to those lists change what
        /// is drawn here.
        /// </summary>
        private readonly IDictionary<BarcodeType, List<List<Point>>> _fallbackBarcodesImages = new Dictionary<BarcodeType, List<List<Point>>>
        {
            { BarcodeType.DataMatrix, FallbackBarcode.DataMatrix },
            { BarcodeType.Pdf417, FallbackBarcode.Pdf417 }
        };

        public void Render(IGraphicsWrapper graphics, int width, int height, BarcodeType barcodeType)
        {
            if (!_fallbackBarcodesImages.TryGetValue(barcodeType, out var points))
            {
                throw new NotSupportedException(string.Format(Localization.Resources.Services__BarcodeFallbackBitmapImageBuilder__UnsupportedBarcodeFormatForFallBackError, barcodeType));
            }

            // Enumerable.Max throws on an empty list, so every point list needs at least one
            // point.
            var maxHeight = points.Max(list => list.Max(e => e.Y));
            var maxWidth = points.Max(list => list.Max(e => e.X));

            // Axes scale separately: a 96 by 48 target on the 48 by 48 DataMatrix table gives
            // scaleX 2 and scaleY 1.
            var scaleX = (double)width / maxWidth;
            var scaleY = (double)height / maxHeight;

            graphics.ScaleTransform(scaleX, scaleY);
            foreach (var pointsList in points)
            {
                var path = graphics.CreatePath();
                var firstPoint = pointsList[0];
                foreach (var point in pointsList.Skip(1))
                {
                    path.AddLine(
                        x1: firstPoint.X,
                        y1: firstPoint.Y,
                        x2: point.X,
                        y2: point.Y
                    );
                    // The loop adds no segment from the last point back to the first.
                    firstPoint = point;
                }

                graphics.DrawPath(path);
            }
        }
    }
}
