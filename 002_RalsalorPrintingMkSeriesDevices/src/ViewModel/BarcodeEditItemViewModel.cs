namespace Ralsalor.Printing.MkSeriesDevices.ViewModel
{
    using Ralsalor.Core.TemplateSelectors;
    using Ralsalor.Printing.MkSeriesDevices.Navigator;

    /// <summary>
    /// Represents a view model for concrete barcode type. <see cref="BarcodeItemViewModel" /> can be used
    /// together with this to determine what is the selected barcode type.
    /// This is a view module providing a concrete barcode specific containers (controls) to the views.
    /// </summary>
    public class BarcodeEditItemViewModel : IDataTemplateNameProvider
    {
        /// <summary>
        /// Kept only to build the template name; the barcode type view model itself is exposed
        /// separately.
        /// </summary>
        private readonly BarcodeItemViewModel _selectedBarcodeItem;

        /// <summary>
        /// Gets a view model for concrete barcode type, which can be switched by navigation service inside <see cref="IBarcodeEditDialogViewModel"/>.
        /// </summary>
        public IBarcodeTypeViewModel BarcodeTypeViewModel { get; }

        /// <summary>
        /// Sets barcode type viewmodel and BarcodeItemViewModel. Barcode type view model and <see cref="BarcodeItemViewModel"/> are used together
        /// to determine what is the barcode type to use.
        /// </summary>
        /// <param name="selectedBarcodeItem">Selection about barcode type determined by user later used by viewmodel.</param>
        /// <param name="barcodeTypeViewModel">Barcode type viewmodel that will be switched at runtime to get barcode specific edit controls</param>
        public BarcodeEditItemViewModel(BarcodeItemViewModel selectedBarcodeItem, IBarcodeTypeViewModel barcodeTypeViewModel)
        {
            
            // Neither argument is checked here; a null selected item fails later when
            // DataTemplateName is read.
            BarcodeTypeViewModel = barcodeTypeViewModel;
            _selectedBarcodeItem = selectedBarcodeItem;
        }

        /// <summary>
        /// DataTemplate name resolver
        /// </summary>
        public string DataTemplateName
        {
            // The "Edit" suffix picks the editing template for the same barcode name that the
            // selection list uses.
            get { return _selectedBarcodeItem.DataTemplateName + "Edit"; }
        }
    }
}
