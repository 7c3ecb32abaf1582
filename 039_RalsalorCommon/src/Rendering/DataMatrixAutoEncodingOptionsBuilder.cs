using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Services;
using ZXing.Common;
using ZXing.Datamatrix;

namespace Ralsalor.Common.Rendering
{
    /// <summary>
    /// Plain Data Matrix with an unset row or column version: the largest standard symbol that
    /// fits the barcode area is chosen.
    /// </summary>
    public class DataMatrixAutoEncodingOptionsBuilder : IEncodingOptionsBuilder
    {
        private readonly IDataMatrixStandardSizeCalculator _dataMatrixStandardSizeCalculator;

        public DataMatrixAutoEncodingOptionsBuilder(IDataMatrixStandardSizeCalculator dataMatrixStandardSizeCalculator)
        {
            _dataMatrixStandardSizeCalculator = dataMatrixStandardSizeCalculator;
        }

        public bool IsSupported(IComponentSettings settings)
        {
            return settings is IDataMatrixSettings dataMatrixSettings &&
                   dataMatrixSettings.CodeType == BarcodeType.DataMatrix &&
                   (dataMatrixSettings.VersionColumn == 0 || dataMatrixSettings.VersionRow == 0);
        }

        public EncodingOptions BuildFor(IComponentSettings settings)
        {
            var dmSettings = (IDataMatrixSettings)settings;
            // Two dots are removed from each side count before picking a standard symbol size.
            var dotsWidth = dmSettings.BarcodeWidth / dmSettings.DotSize - 2;
            var dotsHeight = dmSettings.BarcodeHeight / dmSettings.DotSize - 2;
            var dataMatrixStandardSize = _dataMatrixStandardSizeCalculator.CalculateFor(dotsWidth, dotsHeight);
            // X counts the rows and Y the columns of the chosen symbol.
            var height = dataMatrixStandardSize.X * dmSettings.DotSize;
            var width = dataMatrixStandardSize.Y * dmSettings.DotSize;

            return new DatamatrixEncodingOptions
            {
                Height = height,
                Width = width,
                // The symbol is fixed to the chosen size; ZXing.Net 0.16.11 fails on compact
                // encoding once a size is given.
                MaxSize = new ZXing.Dimension(dataMatrixStandardSize.Y, dataMatrixStandardSize.X),
                MinSize = new ZXing.Dimension(dataMatrixStandardSize.Y, dataMatrixStandardSize.X),
                Margin = 0
            };
        }
    }
}
