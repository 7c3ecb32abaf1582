/*
 * Extends the barcode type view model with 1D options: checksum display and rendering, text
 * display, and whether checksum rendering may be disabled.
 */
using Norbeza.Core.Components.Models;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Interaction;
using Ralsalor.Printing.GridReliant.Navigator;

namespace Ralsalor.Printing.GridReliant.ViewModel
{
	public interface IBarcode1DEditorViewModel : IBarcodeTypeViewModel
	{
		bool ShowChecksum { get; set; }
		bool RenderChecksum { get; set; }
		bool ShowText { get; set; }
		bool CanDisableChecksumRendering { get; set; }
	}
}
