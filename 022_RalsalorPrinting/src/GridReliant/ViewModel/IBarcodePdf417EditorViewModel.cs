/*
 * Extends the barcode type view model with PDF417 options: the narrow element and the error
 * correction level as integers, plus ECI and UTF-8 switches.
 */
using Norbeza.Core.Components.Models;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Interaction;
using Ralsalor.Printing.GridReliant.Navigator;

namespace Ralsalor.Printing.GridReliant.ViewModel
{
	public interface IBarcodePdf417EditorViewModel : IBarcodeTypeViewModel
	{
		int NarrowElement { get; set; }
		int ErrorCorrectionLevel { get; set; }
		bool DisableEci { get; set; }
		bool UseUtf8 { get; set; }
	}
}
