/*
 * Adds an integer module size to the 1D barcode editor view model's options.
 */
using Norbeza.Core.Components.Models;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Interaction;
using Ralsalor.Printing.GridReliant.Navigator;

namespace Ralsalor.Printing.GridReliant.ViewModel
{
	public interface IBarcode1DImageEditorViewModel : IBarcode1DEditorViewModel
	{
		int ModuleSize { get; set; }
	}
}
