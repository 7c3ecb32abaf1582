/*
 * Measures barcodes and their edit areas. For 1D settings it asks the one calculator that supports
 * them for module size and width. When no calculator applies it falls back to module size 1 or the
 * stored BarcodeWidth. Edit-area and location requests are forwarded unchanged to the edit-area
 * and image-size calculators.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Printing.GridReliant.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Common.Models;
    using Common.Models.Barcodes;
    using Common.Services;
    using IComponentViewModel = Core.MarkerComponents.IComponentViewModel;
    using Norbeza.Core.Components.Enums;

    public class BarcodeSizeCalculatorFacade : IBarcodeSizeCalculatorFacade
    {
        private readonly IEnumerable<IBarcodeSizeCalculator> barcodeSizeCalculators;
        private readonly IEnumerable<IBarcodeInfo> barcodeInfos;
        private readonly IEditComponentEditAreaCalculator editComponentAreaCalculator;
        private readonly IImageSizeCalculator imageSizeCalculator;

        public BarcodeSizeCalculatorFacade(IEnumerable<IBarcodeSizeCalculator> barcodeSizeCalculators,
            IEnumerable<IBarcodeInfo> barcodeInfos, IEditComponentEditAreaCalculator editComponentAreaCalculator,
            IImageSizeCalculator imageSizeCalculator)
        {
            this.barcodeSizeCalculators = barcodeSizeCalculators;
            this.barcodeInfos = barcodeInfos;
            this.editComponentAreaCalculator = editComponentAreaCalculator;
            this.imageSizeCalculator = imageSizeCalculator;
        }

        public int CalculateModuleSize(IBarcode1DSettings barcodeSettings, int barcodeWidth, string content)
        {
            // SingleOrDefault throws if more than one calculator supports these settings.
            var barcodeSizeCalculator =
                barcodeSizeCalculators.SingleOrDefault(e => e.IsSupported(barcodeSettings));

            if (barcodeSizeCalculator == null) return 1;
            return barcodeSizeCalculator.CalculateModuleSize(barcodeWidth, barcodeSettings.DoNotRenderChecksum,
                content);
        }

        public int CalculateWidth(IBarcodeSettings settings, string content)
        {
            var barcodeWidth = settings.BarcodeWidth;

            // Blank content, non-1D settings and a missing calculator all return
            // settings.BarcodeWidth unchanged; content "   " counts as blank.
            if (string.IsNullOrWhiteSpace(content))
                return barcodeWidth;

            if (!(settings is IBarcode1DSettings barcode1DSettings))
                return barcodeWidth;
            
            var barcodeSizeCalculator =
                barcodeSizeCalculators.SingleOrDefault(e => e.IsSupported(barcode1DSettings));

            if (barcodeSizeCalculator == null)
                return barcodeWidth;

            // The width here is computed from the 1D settings' module size and checksum flag, not
            // from BarcodeWidth.
            return barcodeSizeCalculator.CalculateWidth(barcode1DSettings.ModuleSize,
                barcode1DSettings.DoNotRenderChecksum, content);
        }

        public int CalculateDefaultWidth(IBarcodeSettings settings)
        {
            // Single throws when no info, or more than one, matches the code type. The placeholder
            // is then measured by CalculateWidth, so the same fallbacks apply.
            var info = barcodeInfos.Single(e => e.BarcodeType == settings.CodeType);
            return CalculateWidth(settings, info.PlaceholderValue);
        }

        /// <summary>
        /// This and the following methods add no logic of their own and pass their arguments
        /// straight through.
        /// </summary>
        public int CalculateEditAreaWidth(ICellDimension cellDimension, IComponentViewModel component,
            Orientation orientation, decimal scale)
        {
            return editComponentAreaCalculator.CalculateEditAreaWidth(cellDimension, component, orientation, scale);
        }

        public int CalculateEditAreaHeight(ICellDimension cellDimension, IComponentViewModel component,
            Orientation orientation, decimal scale)
        {
            return editComponentAreaCalculator.CalculateEditAreaHeight(cellDimension, component, orientation, scale);
        }

        public ItemLocation CalculateComponentEditLocation(ICellDimension cellDimension, IComponentViewModel component,
            Orientation orientation, decimal scale)
        {
            // Maps to the edit-area calculator's CalculateComponentLocation, whereas
            // CalculateComponentLocation below goes to the image-size calculator.
            return editComponentAreaCalculator.CalculateComponentLocation(cellDimension, component, orientation, scale);
        }

        public ItemLocation CalculateComponentLocation(ICellDimension cellDimension, int height, int width,
            IGridComponentSettings settings, Orientation orientation)
        {
            return imageSizeCalculator.CalculateItemLocation(cellDimension, height, width, settings, orientation);
        }

        public Orientation CalculateOrientation(Orientation orientation, bool rotate)
        {
            return imageSizeCalculator.CalculateOrientation(orientation, rotate);
        }
    }
}
