/*
 * Resolves the text a barcode shows. The code type selects an IBarcodeInfo and the first reader
 * that supports the settings' data source reads the text. That text is checked against the barcode
 * info. Whenever no reader matches or the check fails, the info's default value is shown instead.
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

    public class BarcodeContentService : IBarcodeContentService
    {
        private readonly IBarcodeInfo[] barcodesInfo;
        private readonly IComponentDataSourceReader[] componentDataSourceReaders;

        public BarcodeContentService(IBarcodeInfo[] barcodesInfo, IComponentDataSourceReader[] componentDataSourceReaders)
        {
            this.barcodesInfo = barcodesInfo;
            this.componentDataSourceReaders = componentDataSourceReaders;
        }

        public ValueTuple<IBarcodeValidationResult, ITextViewModel> GetContentFor(IBarcodeViewModel component,
            IBarcodeSettings barcodeSettings)
        {
            // Runs before the reader lookup, so an unknown code type throws NotSupportedException
            // even when a reader exists.
            var barcodeInfo = GetBarcodeInfoFor(barcodeSettings);
            var componentDataSourceReader =
                componentDataSourceReaders.FirstOrDefault(e => e.IsSupported(barcodeSettings.DataSource));
            // With no reader, a failed validation result is paired with the default text.
            if (componentDataSourceReader == null)
            {
                return new ValueTuple<IBarcodeValidationResult, ITextViewModel>(new BarcodeValidationResult(false),
                    new TextViewModel(barcodeInfo.DefaultValue));
            }

            var textViewModel = componentDataSourceReader.Read(barcodeSettings.DataSource, component);

            var validationResult =
                barcodeInfo.CheckValue(textViewModel.JoinedValue, barcodeSettings);

            // Only a successful check keeps the read metadata; the fallback text carries none.
            var result = validationResult.Success
                ? new TextViewModel(textViewModel.JoinedValue, textViewModel.Metadata)
                : new TextViewModel(barcodeInfo.DefaultValue);

            return new ValueTuple<IBarcodeValidationResult, ITextViewModel>(validationResult, result);
        }

        public IBarcodeInfo GetBarcodeInfoFor(IBarcodeSettings settings)
        {
            // SingleOrDefault throws InvalidOperationException if two infos share a code type;
            // none found leads to NotSupportedException naming the type.
            var barcodeInfo = barcodesInfo.SingleOrDefault(e => e.BarcodeType == settings.CodeType);
            return barcodeInfo ?? throw new NotSupportedException(settings.CodeType.ToString());
        }
    }
}
