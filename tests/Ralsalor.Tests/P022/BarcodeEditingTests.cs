using System;
using System.Drawing;
using System.Linq;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Concrete;
using Prism.Ioc;
using Ralsalor.Common.Graphics;
using Ralsalor.Common.Services;
using Ralsalor.Core.Services;
using Ralsalor.Printing.GridReliant.Services;
using Ralsalor.Printing.Services;
using Ralsalor.Tests.P024;
using Xunit;
using ZXing;

namespace Ralsalor.Tests.P022
{
    public class BarcodeEditingTests
    {
        private const int Size = 240;

        /// <summary>
        /// The fixed text set by the editor goes through the content service; text the QR info
        /// refuses (a character above 255 without UTF-8) is replaced by the type's default value,
        /// so a readable code comes back either way.
        /// </summary>
        [Theory]
        [InlineData("Cabinet 12/4", true, "Cabinet 12/4")]
        [InlineData("\u03A9 12/4", false, "0000")]
        public void EditedQrContent_IsCheckedAndRenderedReadably(string text, bool valid, string rendered)
        {
            var container = RenderingContainer.Create();
            container.RegisterSingleton<IComponentDataSourceReader, ComponentTextDataSourceReader>("Text");
            container.Register<IBarcodeContentService, BarcodeContentService>();
            var settings = new QrCodeSettings
            {
                Id = Guid.NewGuid(), CodeType = BarcodeType.QrCode, ModuleSize = 6,
                ErrorCorrectionLevel = QrCodeErrorCorrectionLevel.M, BarcodeWidth = Size, BarcodeHeight = Size
            };
            new ComponentDataSourceService(new IComponentDataSourceReader[0]).SetFixed(settings, true, text, null);

            var (result, content) = container.Resolve<IBarcodeContentService>().GetContentFor(null, settings);

            Assert.Equal(valid, result.Success);
            Assert.Equal(rendered, content.JoinedValue);

            // Drawn the way the barcode data builder draws it: the one renderer that supports the
            // settings, black on a canvas of the barcode's size.
            var factory = container.Resolve<IGraphicsFactory<Bitmap>>();
            var renderer = container.Resolve<IBarcodeRenderer[]>().Single(r => r.IsSupported(settings));
            var canvas = factory.CreateCanvas(Size, Size, 300);
            using (var graphics = factory.CreateGraphics(canvas))
            {
                graphics.SetBrush(GraphicsBrush.Black);
                renderer.Render(graphics, settings, content.JoinedValue, RenderingContainer.Resolution);
            }

            using (var onWhite = new Bitmap(Size + 40, Size + 40))
            {
                using (var g = Graphics.FromImage(onWhite))
                {
                    g.Clear(Color.White);
                    g.DrawImageUnscaled(canvas, 20, 20);
                }

                var reader = new BarcodeReader { Options = { PossibleFormats = new[] { BarcodeFormat.QR_CODE }, TryHarder = true } };
                Assert.Equal(rendered, reader.Decode(onWhite)?.Text);
            }
        }
    }
}
