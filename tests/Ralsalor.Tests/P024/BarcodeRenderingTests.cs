/*
 * Renders a Code 128, a QR and a Data Matrix code through the registered grid renderer into a
 * bitmap, then decodes the bitmap with ZXing to prove the modules came out readable. Each case
 * builds one auto-sized, centred barcode component filling a single 600 by 300 cell. The renderer
 * that claims the settings draws the marker data. The transparent canvas is then put onto white,
 * and the decoded text must equal the content exactly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Prism.Ioc;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Models;
using Ralsalor.Common.Rendering;
using Ralsalor.Domain.Entities;
using Xunit;
using ZXing;

namespace Ralsalor.Tests.P024
{
    public class BarcodeRenderingTests
    {
        // Wide enough for 4-dot modules of the auto-sized linear code: libgdiplus fills paths one
        // pixel wider than GDI+, which 2-dot modules would not survive.
        private const int CellWidth = 600;
        /// <summary>
        /// Height of the single cell, and of the canvas and white bitmap.
        /// </summary>
        private const int CellHeight = 300;

        [Theory]
        [InlineData(BarcodeType.Code128, "RAL-4711", BarcodeFormat.CODE_128)]
        [InlineData(BarcodeType.QrCode, "https://example.org/m/4711", BarcodeFormat.QR_CODE)]
        [InlineData(BarcodeType.DataMatrix, "Cabinet 12, row 4", BarcodeFormat.DATA_MATRIX)]
        public void RegisteredRenderers_DrawTheCodesModulesIntoTheBitmap(BarcodeType codeType, string content, BarcodeFormat format)
        {
            var container = RenderingContainer.Create();
            var settings = CreateSettings(codeType);
            var components = new List<IGridComponentSettings> { settings };
            // A one-cell grid at offset 0,0, with the same width and height as the canvas.
            var grid = new MarkerGridDimension(new[] { new ICellDimension[] { new CellDimension(CellWidth, CellHeight, 0, 0) } },
                new List<int> { CellWidth }, new List<int> { CellHeight }, 0);
            var markerData = new List<IMarkerData> { new MarkerData { Key = settings.Id, Value = content } };
            var factory = container.Resolve<IGraphicsFactory<Bitmap>>();
            // Single requires exactly one registered renderer to claim the barcode settings.
            var renderer = container.Resolve<IGridComponentRenderer[]>().Single(r => r.IsSupported(settings));

            // Canvas at 300 dpi, the same as the container's resolution.
            var canvas = factory.CreateCanvas(CellWidth, CellHeight, 300);
            using (var graphics = factory.CreateGraphics(canvas))
            {
                renderer.Render(graphics, settings, components, grid, markerData, new TestMediaSettings(), false);
            }

            // The canvas stays transparent where nothing was drawn; on white the code must read back.
            using (var onWhite = new Bitmap(CellWidth, CellHeight))
            {
                using (var g = Graphics.FromImage(onWhite))
                {
                    g.Clear(Color.White);
                    g.DrawImageUnscaled(canvas, 0, 0);
                }

                // Only the expected format is tried, so a code that decodes as another format
                // still fails. TryHarder makes ZXing search the image more thoroughly.
                var reader = new BarcodeReader { Options = { PossibleFormats = new[] { format }, TryHarder = true } };
                // The null-conditional turns a failed decode into null, which fails the assertion
                // with the expected content shown.
                Assert.Equal(content, reader.Decode(onWhite)?.Text);
            }
        }

        /// <summary>
        /// Sizes differ by symbology. The default branch covers Code 128 and any other type passed
        /// in.
        /// </summary>
        private static IBarcodeSettings CreateSettings(BarcodeType codeType)
        {
            BarcodeSettings settings;
            switch (codeType)
            {
                case BarcodeType.QrCode:
                    settings = new QrCodeSettings { ModuleSize = 6, ErrorCorrectionLevel = QrCodeErrorCorrectionLevel.M };
                    break;
                case BarcodeType.DataMatrix:
                    settings = new DataMatrixSettings { DotSize = 8, BarcodeWidth = 200, BarcodeHeight = 200 };
                    break;
                default:
                    settings = new Barcode1DSettings { ModuleSize = 2, BarcodeHeight = 150 };
                    break;
            }

            // The new Id is the key the marker data is bound to in the test.
            settings.Id = Guid.NewGuid();
            settings.CodeType = codeType;
            settings.RowSpan = 1;
            settings.ColSpan = 1;
            // AutoSize with centre alignment lets the renderer size the code to the cell.
            settings.AutoSize = true;
            settings.Alignment = Alignment.Center;
            settings.VAlignment = VAlignment.Center;
            return settings;
        }
    }
}
