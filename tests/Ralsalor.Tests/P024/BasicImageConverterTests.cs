/*
 * Checks black-and-white conversion of a three-pixel row: transparent, grey 100 and light grey
 * 200. At level 172 the grey 100 turns black, and at 90 it stays white. The transparent and 200
 * pixels stay white at both levels. The result must be 1-bit indexed at 300 dpi.
 */
using System.Drawing;
using System.Drawing.Imaging;
using Prism.Ioc;
using Ralsalor.Rendering.Drawing;
using Xunit;

namespace Ralsalor.Tests.P024
{
    public class BasicImageConverterTests
    {
        [Theory]
        [InlineData(172, true)]
        [InlineData(90, false)]
        public void BlackAndWhite_ThresholdsIntensityAndTakesTransparencyAsWhite(int blackSamplingLevel, bool greyIsBlack)
        {
            var converter = RenderingContainer.Create().Resolve<IBasicImageConverter>();
            var source = new Bitmap(3, 1, PixelFormat.Format32bppArgb);
            source.SetPixel(0, 0, Color.Transparent);
            source.SetPixel(1, 0, Color.FromArgb(100, 100, 100));
            source.SetPixel(2, 0, Color.FromArgb(200, 200, 200));

            // White is passed as the background, and the transparent pixel is expected to come out
            // white.
            var result = converter.ConvertStandardizedBitmapToBlackAndWhite(source, Color.White, blackSamplingLevel, RenderingContainer.Resolution);

            Assert.Equal(PixelFormat.Format1bppIndexed, result.PixelFormat);
            // 300 is the DotsPerInch of the shared RenderingContainer resolution.
            Assert.Equal(300, result.HorizontalResolution);
            Assert.Equal(Color.White.ToArgb(), result.GetPixel(0, 0).ToArgb());
            Assert.Equal(greyIsBlack ? Color.Black.ToArgb() : Color.White.ToArgb(), result.GetPixel(1, 0).ToArgb());
            Assert.Equal(Color.White.ToArgb(), result.GetPixel(2, 0).ToArgb());
        }
    }
}
