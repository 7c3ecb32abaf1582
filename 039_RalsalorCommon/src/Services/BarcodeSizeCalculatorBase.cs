/*
 * Base class for one-dimensional bar-count calculators. Each subclass reports the total number of
 * modules for a content, including quiet zones. The base converts a target width into an integer
 * module size and a module size back into a width.
 */
using System;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Common.Services
{
    public abstract class BarcodeSizeCalculatorBase : IBarcodeSizeCalculator
    {
        protected const int QuietSpaceBarsCount = 10;

        private const int MinimalValidModuleSize = 1;

        protected abstract int GetBarsQuantity(string codeValue, bool doNotRenderChecksum);

        public virtual bool IsSupported(IBarcodeSettings settings)
        {
            return settings is IBarcode1DSettings;
        }

        public int CalculateModuleSize(IBarcodeSettings settings, string codeValue)
        {
            // The cast throws for settings that are not one-dimensional; IsSupported filters those
            // out beforehand.
            bool doNotRenderChecksum = ((IBarcode1DSettings) settings).DoNotRenderChecksum;

            return CalculateModuleSize(settings.BarcodeWidth, doNotRenderChecksum, codeValue);
        }

        public int CalculateModuleSize(int barcodeWidth, bool doNotRenderChecksum, string codeValue)
        {
            int barsQuantity = GetBarsQuantity(codeValue, doNotRenderChecksum);

            // Integer division floors the result, for example 250 / 120 = 2. A width narrower than
            // the bar count gives 0, which the next line raises to 1, so the barcode then comes
            // out wider than requested.
            int moduleSize = barcodeWidth / barsQuantity;

            return Math.Max(MinimalValidModuleSize, moduleSize);
        }

        public int CalculateWidth(int moduleSize, bool doNotRenderChecksum, string codeValue)
        {
            return GetBarsQuantity(codeValue, doNotRenderChecksum) * moduleSize;
        }
    }
}
