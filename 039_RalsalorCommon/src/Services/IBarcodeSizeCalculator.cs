/*
 * Barcode size calculations for the settings it supports: module size from settings or from a
 * target width, and width from a module size, each taking the code value into account.
 */
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Common.Services
{
    public interface IBarcodeSizeCalculator
    {
        bool IsSupported(IBarcodeSettings settings);

        int CalculateModuleSize(IBarcodeSettings settings, string codeValue);

        int CalculateModuleSize(int barcodeWidth, bool doNotRenderChecksum, string codeValue);

        int CalculateWidth(int moduleSize, bool doNotRenderChecksum, string codeValue);
    }
}
