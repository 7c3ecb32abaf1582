/*
 * Binds the QR Code and Data Matrix types to the shared 2D pre-refresh flow. Every dependency goes
 * unchanged to the base class, and this class supplies only the list of code types that
 * IsSupported matches against.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Enums;
using Ralsalor.Common.Services;
using Ralsalor.Printing.GridReliant.Services;

namespace Ralsalor.Printing.GridReliant.Navigator.ComponentPreRefreshServices {
    public class Barcode2DComponentPreRefreshService : Barcode2DComponentPreRefreshServiceBase {
        private static readonly BarcodeType[] _defaultSupportedBarcodeTypes = new BarcodeType[] {
            BarcodeType.QrCode,
            BarcodeType.DataMatrix
        };

        public Barcode2DComponentPreRefreshService(IBarcodeSizeCalculatorFacade barcodeSizeCalculatorFacade,
            ICellDimensionBuilder cellDimensionBuilder,
            IEnumerable<IBarcodeComponentAutoSizeCalculator> barcodeComponentAutoSizeCalculators,
            IBarcodeContentService barcodeContentService,
            IBarcodeDataBuilder barcodeDataBuilder) : base(barcodeSizeCalculatorFacade, cellDimensionBuilder,
                barcodeComponentAutoSizeCalculators, barcodeContentService, barcodeDataBuilder) {}

        /// <summary>
        /// Returns the same static array on each call.
        /// </summary>
        protected override BarcodeType[] SupportedBarcodeTypes => _defaultSupportedBarcodeTypes;
    }
}
