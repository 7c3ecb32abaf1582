/*
 * Turns barcode content into a list of BarcodeRectangle values by running a ZXing BarcodeWriter
 * whose output renderer is the injected parametrized renderer. That one renderer is shared and is
 * initialized with per-call information before each write, so the whole sequence runs under a lock
 * on it.
 */
using System.Collections.Generic;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using ZXing;
using ZXing.Common;

namespace Ralsalor.Common.Rendering
{
    public class BarcodeRectangleWriter : IBarcodeRectangleWriter
    {
        private readonly IParametrizedBarcodeRenderer _parametrizedRenderer;

        public BarcodeRectangleWriter(IParametrizedBarcodeRenderer parametrizedRenderer)
        {
            _parametrizedRenderer = parametrizedRenderer;
        }

        public IList<BarcodeRectangle> Write(BarcodeFormat barcodeFormat, string content, EncodingOptions options, BarcodeInfoSet barcodeInfoSet)
        {
            lock (_parametrizedRenderer)
            {
                // The text height is written back into the caller's info set before Initialize so
                // the renderer and later text drawing see the same value; the default keeps it
                // unchanged.
                barcodeInfoSet.TextHeight = CalculateTextHeight(barcodeInfoSet);

                _parametrizedRenderer.Initialize(barcodeInfoSet);

                var writer = new BarcodeWriter<IList<BarcodeRectangle>>
                {
                    Format = barcodeFormat,
                    Options = options,
                    Renderer = _parametrizedRenderer
                };

                // The renderer was initialized just above inside the same lock, so this write uses
                // this call's settings only.
                return writer.Write(content);
            }
        }

        protected virtual int CalculateTextHeight(BarcodeInfoSet barcodeInfoSet)
        {
            return barcodeInfoSet.TextHeight;
        }
    }
}
