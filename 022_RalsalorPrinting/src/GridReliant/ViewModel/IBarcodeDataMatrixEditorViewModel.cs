/*
 * Extends the barcode type view model with a single Data Matrix option, the selected dot size as
 * an integer.
 */
using Norbeza.Core.Components.Models;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Interaction;
using Ralsalor.Printing.GridReliant.Navigator;

namespace Ralsalor.Printing.GridReliant.ViewModel
{
	public interface IBarcodeDataMatrixEditorViewModel : IBarcodeTypeViewModel
	{
		int SelectedDotSize { get; set; }
	}
}
