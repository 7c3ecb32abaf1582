/*
 * Extends the barcode type view model with QR options: ECI and UTF-8 switches, a quiet zone size,
 * and an error correction level typed as an enum rather than an integer.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Interaction;
using Ralsalor.Printing.GridReliant.Navigator;

namespace Ralsalor.Printing.GridReliant.ViewModel
{
	public interface IBarcodeQrEditorViewModel : IBarcodeTypeViewModel
	{
		bool DisableEci { get; set; }
		bool UseUtf8 { get; set; }
		int QuietZoneSize { get; set; }
		QrCodeErrorCorrectionLevel ErrorCorrectionLevel { get; set; }
	}
}
