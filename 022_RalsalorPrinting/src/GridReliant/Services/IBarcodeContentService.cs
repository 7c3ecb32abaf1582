/*
 * Two lookups for barcodes: one pairs a validation result with a text view model for a barcode
 * component and its settings, the other returns the barcode info for the given settings.
 */
namespace Ralsalor.Printing.GridReliant.Services
{
    using System;
    using System.Linq;
    using Common.Models.Barcodes;
    using Core.MarkerComponents;
    using Core.Services;
    using Core.ViewModels.MarkerComponents;
    using Norbeza.Core.Components.Models.Ralsalor.Abstract;
    using IBarcodeSettings = Norbeza.Core.Components.Models.Ralsalor.Abstract.IBarcodeSettings;

    public interface IBarcodeContentService
    {
        ValueTuple<IBarcodeValidationResult, ITextViewModel> GetContentFor(IBarcodeViewModel component, IBarcodeSettings barcodeSettings);
        IBarcodeInfo GetBarcodeInfoFor(IBarcodeSettings settings);
    }
}
