/*
 * Extends the basic image converter with conversions between raw pixel bytes, GDI+ bitmaps and WPF
 * BitmapImage objects. Each raw-byte method takes the byte array with the image width and height,
 * and all but one also take a resolution.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Media.Imaging;
using Ralsalor.Common.Models;
using Ralsalor.Rendering.Drawing;

namespace Ralsalor.Printing.GridReliant.Services
{
	public interface IImageConverter : IBasicImageConverter
	{
		System.Drawing.Bitmap ColorsBitsToColorBitmap(byte[] imageData, int imageWidth, int imageHeight, IResolution resolution);
		/// <summary>
		/// The only conversion here that takes a foreground color; the two color variants take
		/// none.
		/// </summary>
		System.Windows.Media.Imaging.BitmapImage ColorsBitsToBitmapImage(byte[] imageData, int imageWidth, int imageHeight, System.Drawing.Color foregroundColor, IResolution resolution);
		System.Windows.Media.Imaging.BitmapImage ColorsBitsToColorBitmapImage(byte[] imageData, int imageWidth, int imageHeight, IResolution resolution);
		System.Windows.Media.Imaging.BitmapImage ByteArrayToBitmapImage(byte[] imageData);
		System.Windows.Media.Imaging.BitmapImage BitmapToBitmapImage(System.Drawing.Bitmap bitmap);
	}
}
