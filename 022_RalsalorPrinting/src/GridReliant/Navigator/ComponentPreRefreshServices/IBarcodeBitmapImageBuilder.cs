using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.ViewModels.MarkerComponents;
using System.Windows.Media.Imaging;

namespace Ralsalor.Printing.GridReliant.Navigator.ComponentPreRefreshServices
{
	/// <summary>
	/// Abstract Factory for BarcodeBitmapImageBuilder.
	/// </summary>
	public interface IBarcodeBitmapImageBuilder
	{
		/// <summary>
		/// Build bitmapImage
		/// </summary>
		/// <param name="barcodeImageViewModel"></param>
		/// <param name="barcodeSettings"></param>
		/// <param name="barcodeWidth"></param>
		/// <param name="invalidSize"></param>
		/// <param name="defaultValue"></param>
		(bool isError, BitmapImage imageSource) BuildFor(
			IBarcodeImageViewModel barcodeImageViewModel,
			IBarcodeSettings barcodeSettings,
			int barcodeWidth,
			bool invalidSize,
			string defaultValue);
	}
}
