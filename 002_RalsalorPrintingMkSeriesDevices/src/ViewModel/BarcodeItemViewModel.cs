using Ralsalor.Core.TemplateSelectors;

namespace Ralsalor.Printing.MkSeriesDevices.ViewModel
{
    /// <summary>
    /// Represents a view model for a binding barcode type selection in application UI.
    /// </summary>
    public class BarcodeItemViewModel : IDataTemplateNameProvider
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="barcodeId">Barcode type id</param>
        /// <param name="barcodeName">Barcode type name</param>
        public BarcodeItemViewModel(int barcodeId, string barcodeName)
        {
            // The id is cast back to BarcodeType on confirm, so it must be an enum value.
            BarcodeId = barcodeId;
            BarcodeName = barcodeName;
        }

        /// <summary>
        /// Barcode type name
        /// </summary>
        public string BarcodeName { get; set; }

        /// <summary>
        /// Barcode type id
        /// </summary>
        public int BarcodeId { get; set; }

        /// <summary>
        /// DataTemplate name resolver
        /// </summary>
        public string DataTemplateName
        {
            // The type name also serves as the template key; EditBarcodeDialogViewModel matches
            // saved settings by this name.
            get { return BarcodeName; }
        }
    }
}
