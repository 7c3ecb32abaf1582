/*
 * Pairs a selected barcode item with the editor view model that handles it, and supplies the name
 * of the data template used to display that editor.
 */
using Ralsalor.Core.TemplateSelectors;

namespace Ralsalor.Printing.GridReliant.ViewModel {
	public class BarcodeEditItemViewModel : IDataTemplateNameProvider {
		private readonly IBarcodeTypeViewModel _barcodeTypeViewModel;
		private readonly BarcodeItemViewModel _selectedBarcodeItem;

		public IBarcodeTypeViewModel BarcodeTypeViewModel => _barcodeTypeViewModel;

		public BarcodeEditItemViewModel(BarcodeItemViewModel selectedBarcodeItem, IBarcodeTypeViewModel barcodeTypeViewModel) {
			_barcodeTypeViewModel = barcodeTypeViewModel;
			_selectedBarcodeItem = selectedBarcodeItem;
		}

		/// <summary>
		/// Appends View to the item's template name, so X becomes XView.
		/// </summary>
		public string DataTemplateName => _selectedBarcodeItem.DataTemplateName + @"View";
	}
}
