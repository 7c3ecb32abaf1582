using Norbeza.Core.Components.Models;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Core.Interaction;
using Ralsalor.Printing.MelsaRel.Navigator;

namespace Ralsalor.Printing.MelsaRel.ViewModel
{
	public interface IBarcodeDataMatrixEditorViewModel : IBarcodeTypeViewModel
	{
		/// <summary>
		/// The size of one DataMatrix dot.
		/// </summary>
		int SelectedDotSize { get; set; }
	}
}
