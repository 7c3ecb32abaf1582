/*
 * Builds ZXing options for GS1 DataMatrix when no explicit symbol size is set. It turns the
 * requested pixel area into a dot count, asks the size calculator for a standard symbol size, and
 * sizes the output and MaxSize from that result.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Common.Services;
using ZXing.Common;
using ZXing.Datamatrix;

namespace Ralsalor.Common.Rendering
{
    public class Gs1DataMatrixAutoEncodingOptionsBuilder : IEncodingOptionsBuilder
    {
        private readonly IDataMatrixStandardSizeCalculator _dataMatrixStandardSizeCalculator;

        public Gs1DataMatrixAutoEncodingOptionsBuilder(IDataMatrixStandardSizeCalculator dataMatrixStandardSizeCalculator)
        {
            _dataMatrixStandardSizeCalculator = dataMatrixStandardSizeCalculator;
        }

        public bool IsSupported(IComponentSettings settings)
        {
            // Applies when either version dimension is 0, the exact opposite of the specific
            // builder's test, so exactly one of the two accepts any GS1 DataMatrix settings.
            return settings is IDataMatrixSettings dataMatrixSettings &&
                   dataMatrixSettings.CodeType == BarcodeType.Gs1DataMatrix &&
                   (dataMatrixSettings.VersionColumn == 0 || dataMatrixSettings.VersionRow == 0);
        }

        public EncodingOptions BuildFor(IComponentSettings settings)
        {
            var dmSettings = (IDataMatrixSettings)settings;
            // Integer dot count minus 2; for example, width 100 with dot size 4 gives 25 - 2 = 23.
            var dotsWidth = dmSettings.BarcodeWidth / dmSettings.DotSize - 2;
            var dotsHeight = dmSettings.BarcodeHeight / dmSettings.DotSize - 2;
            var dataMatrixStandardSize = _dataMatrixStandardSizeCalculator.CalculateFor(dotsWidth, dotsHeight);
            var width = dataMatrixStandardSize.X * dmSettings.DotSize;
            var height = dataMatrixStandardSize.Y * dmSettings.DotSize;

            // No margin is added around the symbol, compact encoding is used, and the content is
            // encoded as GS1.
            return new DatamatrixEncodingOptions
            {
                Height = width,
                Width = height,
                MaxSize = new ZXing.Dimension(dataMatrixStandardSize.Y, dataMatrixStandardSize.X),
                Margin = 0,
                CompactEncoding = true,
                GS1Format = true
            };
        }
    }
}
