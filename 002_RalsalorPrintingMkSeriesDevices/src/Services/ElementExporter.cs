/*
 * Renders a WPF element to PNG in memory and returns it as a GDI+ Bitmap marked at 300 DPI.
 */
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Media.Imaging;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public class ElementExporter : IElementExporter
    {
        public Bitmap ExportToPng(FrameworkElement code)
        {
            Bitmap bitmap;
            using (var pngStream = new MemoryStream())
            {
                code.ExportToImage(pngStream, new PngBitmapEncoder());

                // The stream stays open for the Bitmap's lifetime, as GDI+ requires.
                var memoryStream = new MemoryStream(pngStream.ToArray());
                bitmap = new Bitmap(memoryStream);
                // This changes only the DPI metadata, not the pixel size. The caller owns the
                // returned Bitmap and should dispose it.
                bitmap.SetResolution(300, 300);
            }
            return bitmap;
        }
    }
}
