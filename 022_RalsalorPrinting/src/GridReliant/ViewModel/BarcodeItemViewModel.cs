/*
 * Describes one barcode type offered in an editor list. Its id, display name and data template
 * name all come from the BarcodeType value, and its checksum and selectability flags are fixed
 * when it is built.
 */
using MarkOnline.Core.Extensions;
using Norbeza.Core.Components.Enums;
using Ralsalor.Core.TemplateSelectors;

namespace Ralsalor.Printing.GridReliant.ViewModel
{
    public class BarcodeItemViewModel : IDataTemplateNameProvider
    {
        private string _barcodeName;
        private readonly bool _canDisableChecksumRendering;
        private readonly bool _isSelectable;
        private int _barcodeId;
        private readonly string _barcodeDataTemplateName;

        /// <summary>
        /// Items built this way are always selectable.
        /// </summary>
        public BarcodeItemViewModel(BarcodeType barcodeType, bool canDisableChecksumRendering) : this(barcodeType, canDisableChecksumRendering, true)
        {
        }

        public BarcodeItemViewModel(BarcodeType barcodeType, bool canDisableChecksumRendering, bool isSelectable)
        {
            // The id is the enum's integer value, and editors cast ids back to BarcodeType.
            BarcodeId = (int)barcodeType;
            BarcodeName = barcodeType.GetEnumDescription();
            // The template name is the enum member name, so BarcodeType.Pdf417 yields "Pdf417".
            _barcodeDataTemplateName = barcodeType.ToString();
            _canDisableChecksumRendering = canDisableChecksumRendering;
            _isSelectable = isSelectable;
        }

        public string BarcodeName
        {
            get { return _barcodeName; }
            set { _barcodeName = value; }
        }

        public bool IsSelectable => _isSelectable;

        public bool CanDisableChecksumRendering => _canDisableChecksumRendering;

        public int BarcodeId
        {
            get { return _barcodeId; }
            set { _barcodeId = value; }
        }

        public string DataTemplateName => _barcodeDataTemplateName;
    }
}
