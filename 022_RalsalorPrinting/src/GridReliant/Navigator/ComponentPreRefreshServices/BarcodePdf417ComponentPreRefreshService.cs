/*
 * Specializes the 2D barcode pre-refresh service for PDF417 alone, passing every dependency
 * straight to its base class. Its only added behavior is copying the PDF417-specific parts of an
 * auto-size result back into the component's settings.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Models;
using Ralsalor.Common.Services;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels.MarkerComponents;
using Ralsalor.Printing.GridReliant.Services;
using BarcodeType = Norbeza.Core.Components.Enums.BarcodeType;
using IBarcodeSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IBarcodeSettings;
using IPdf417Settings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IPdf417Settings;

namespace Ralsalor.Printing.GridReliant.Navigator.ComponentPreRefreshServices
{
    public class BarcodePdf417ComponentPreRefreshService : Barcode2DComponentPreRefreshServiceBase
    {
        /// <summary>
        /// Returns the same one-element static array for every instance.
        /// </summary>
        protected override BarcodeType[] SupportedBarcodeTypes => _supportedTypes;

        public BarcodePdf417ComponentPreRefreshService(
            IBarcodeSizeCalculatorFacade barcodeSizeCalculatorFacade,
            ICellDimensionBuilder cellDimensionBuilder,
            IEnumerable<IBarcodeComponentAutoSizeCalculator> barcodeComponentAutoSizeCalculators,
            IBarcodeContentService barcodeContentService,
            IBarcodeDataBuilder barcodeDataBuilder)
            : base(barcodeSizeCalculatorFacade, cellDimensionBuilder, barcodeComponentAutoSizeCalculators, barcodeContentService, barcodeDataBuilder)
        {
        }

        /// <summary>
        /// Runs from InitCellDimension after RecalculateSize and before the new size is applied to
        /// the component. Both casts throw InvalidCastException if the settings or the size are not
        /// the PDF417 kinds, so RecalculateSize must return an IPdf417BarcodeSize for these
        /// settings.
        /// </summary>
        protected override void UpdateAutoSizeSettings(IBarcodeSettings barcodeSettings, IBarcodeSize barcodeSize)
        {
            var barcodeSettingsPdf417 = (IPdf417Settings)barcodeSettings;
            var barcodeSizePdf417 = (IPdf417BarcodeSize)barcodeSize;

            // The computed module size is stored as the settings' dot size.
            barcodeSettingsPdf417.DotSize = barcodeSizePdf417.ModuleSize;
            barcodeSettingsPdf417.BarcodeColumns = barcodeSizePdf417.ColumnsCount;
            barcodeSettingsPdf417.BarcodeRows = barcodeSizePdf417.RowsCount;
        }

        private static readonly BarcodeType[] _supportedTypes =
        {
            BarcodeType.Pdf417
        };
    }
}
