using Ralsalor.Common.Models;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using Telerik.Windows.Media.Imaging;

namespace Ralsalor.Printing.GridReliant.Services
{
    public class ElementExporter : IElementExporter
    {
	    /// <summary>
	    /// Renders the element to PNG, then loads the PNG into a GDI+ bitmap.
	    /// </summary>
	    public Bitmap ExportToPng(FrameworkElement code, IResolution resolution)
	    {
			using (var stream = new MemoryStream())
		    {
			    ExportExtensions.ExportToImage(code, stream, new PngBitmapEncoder());

				// Reads from a copy of the encoded bytes, not from the stream the encoder wrote.
				// Left undisposed: the bitmap reads from this stream for its whole lifetime.
				var memoryStream = new MemoryStream(stream.ToArray());
				{
					var bitmap = new Bitmap(memoryStream);
					// Tags the bitmap with the printer DPI so that physical size follows the
					// resolution.
					bitmap.SetResolution((float) resolution.DotsPerInch, (float) resolution.DotsPerInch);

					return bitmap;
				}
			}
	    }
    }
}
