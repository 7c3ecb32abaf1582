/*
 * Builds ZXing options for GS1 DataMatrix when both version dimensions are set, sizing the output
 * directly from the requested rows and columns of dots.
 */
using Norbeza.Core.Components.Enums;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using ZXing.Common;

namespace Ralsalor.Common.Rendering
{
    public class Gs1DataMatrixSpecificEncodingOptionsBuilder : IEncodingOptionsBuilder
    {
        public bool IsSupported(IComponentSettings settings)
        {
            return settings is IDataMatrixSettings dataMatrixSettings &&
                   dataMatrixSettings.CodeType == BarcodeType.Gs1DataMatrix &&
                   dataMatrixSettings.VersionColumn != 0 && dataMatrixSettings.VersionRow != 0;
        }

        public EncodingOptions BuildFor(IComponentSettings settings)
        {
            var dmSettings = (IDataMatrixSettings)settings;
            var rows = dmSettings.VersionRow;
            var columns = dmSettings.VersionColumn;
            // For example, 16 rows by 48 columns with dot size 5 gives height 80 and width 240.
            var height = rows * dmSettings.DotSize;
            var width = columns * dmSettings.DotSize;

            // MaxSize is given as columns then rows, so ZXing is limited to the requested symbol
            // size, with no margin and GS1 encoding.
            return new ZXing.Datamatrix.DatamatrixEncodingOptions
            {
                Height = height,
                Width = width,
                MaxSize = new ZXing.Dimension(columns, rows),
                Margin = 0,
                CompactEncoding = true,
                GS1Format = true
            };
        }
    }
}
