/*
 * Lays out a WPF element at the barcode's configured width and height, then passes it to the
 * element exporter to get a bitmap at the given resolution.
 */
using System.Windows;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using Ralsalor.Rendering.Drawing;

namespace Ralsalor.Printing.GridReliant.Services
{
	public class BarcodeRendererBase
	{
		private readonly IElementExporter elementExporter;

		public BarcodeRendererBase(IElementExporter elementExporter)
		{
			this.elementExporter = elementExporter;
		}

		protected System.Drawing.Bitmap ExportToPng(FrameworkElement barcode, IBarcodeSettings barcodeSettings, IResolution resolution)
		{
			// The BeginInit/EndInit pair completes initialisation of the element before its size
			// is set.
			barcode.BeginInit();
			barcode.EndInit();

			barcode.Width = (double)barcodeSettings.BarcodeWidth;
			barcode.Height = (double)barcodeSettings.BarcodeHeight;

			// Measure and then Arrange at the configured size give the element a layout, because
			// an element created in code has no rendered size until a layout pass runs.
			barcode.Measure(new Size((double)barcodeSettings.BarcodeWidth, (double)barcodeSettings.BarcodeHeight));
			barcode.Arrange(new Rect(new Size((double)barcodeSettings.BarcodeWidth, (double)barcodeSettings.BarcodeHeight)));

			return this.elementExporter.ExportToPng(barcode, resolution);
		}
	}
}
