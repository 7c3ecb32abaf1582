/*
 * Carries the editor state that the barcode editor interfaces above all extend. It holds the
 * offered barcode types, size in millimetres with minimum and maximum bounds plus integer
 * counterparts, a preview image and an error message. Its methods create preview settings, set an
 * initial size from maximum millimetre values, validate, and confirm the barcode into a component
 * settings list at a grid row, column and area.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace Ralsalor.Printing.GridReliant.ViewModel
{
	public interface IBarcodeTypeViewModel
	{
		IList<BarcodeItemViewModel> BarcodeTypes { get; }
		decimal MinWidthMm { get; }
		decimal MinHeightMm { get; }
		decimal WidthMm { get; set; }
		decimal HeightMm { get; set; }
		bool InvertColors { get; set; }
		bool AutoSize { get; set; }
		decimal MaxWidthMm { get; }
		decimal MaxHeightMm { get; }
		int Width { get; }
		int Height { get; }
		int MaxWidth { get; }
		int MaxHeight { get; }
		BitmapImage Image { get; }
		IBarcodeSettings CreatePreviewSettings();
		void ConfirmBarcode(IList<IComponentSettings> componentSettings, decimal mediaHeight, int rowIndex, int colIndex, int area, int barcodeId);
		void SetInitialSize(decimal maxWidthMm, decimal maxHeightMm);
		bool Validate();
		string ErrorMessage { get; set; }
		int SelectedBarcodeId { get; set; }
	}
}
